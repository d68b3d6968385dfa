/*
 * Holds one list entry as public auto-properties with no logic; it has pList's members except
 * sorts.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace MusicPlayer
{
    public class mpList
    {
        public int id { get; set; }
        public string played { get; set; }
        public string artist { get; set; }
        public string song { get; set; }
        /// <summary>
        /// A double, 0.0 until set.
        /// </summary>
        public double duration { get; set; }
    }
}
