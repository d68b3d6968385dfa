/*
 * Has the same members as SinglePod plus a string named played, all as public auto-properties with
 * no logic of their own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace MusicPlayer
{
    public class SingleSong
    {
        public string sorts { get; set; }
        public string key { get; set; }
        public int id { get; set; }
        public double Secs { get; set; }
        public string Artist { get; set; }
        public string Album { get; set; }
        public string TN { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A string, null until set.
        /// </summary>
        public string played { get; set; }
    }
}
