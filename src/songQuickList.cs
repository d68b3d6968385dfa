/*
 * Holds one list entry as public auto-properties with no logic; its members match mpList's
 * exactly, with id starting at 0 until set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace MusicPlayer
{
    public class songQuickList
    {
        public int id { get; set; }
        public string played { get; set; }
        public string artist { get; set; }
        public string song { get; set; }
        public double duration { get; set; }
    }
}
