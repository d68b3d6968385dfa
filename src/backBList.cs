/*
 * A plain holder of three values, an integer id and two strings, artist and song, with no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace MusicPlayer
{
    public class backBList
    {
        public int id { get; set; }
        public string artist { get; set; }
        public string song { get; set; }
    }
}
