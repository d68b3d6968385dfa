/*
 * Holds one list entry as public auto-properties with no logic; it matches pList member for
 * member, including sorts and the double duration.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace MusicPlayer
{
    public class favList
    {
        public string sorts { get; set; }
        public int id { get; set; }
        public string played { get; set; }
        public string artist { get; set; }
        public string song { get; set; }
        public double duration { get; set; }
    }
}
