/*
 * Holds one list entry's id, played, artist, song and duration, plus the string sorts, as public
 * auto-properties with no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace MusicPlayer
{
    public class pList
    {
        public string sorts { get; set; }
        public int id { get; set; }
        public string played { get; set; }
        public string artist { get; set; }
        public string song { get; set; }
        public double duration { get; set; }

    }
}
