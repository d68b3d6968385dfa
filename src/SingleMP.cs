/*
 * A plain holder of one entry's values as public auto-properties with no logic; beyond SinglePod's
 * members it adds the integer MP.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace MusicPlayer
{
    public class SingleMP
    {
        /// <summary>
        /// Defaults to 0 until set.
        /// </summary>
        public int MP { get; set; }
        public string sorts { get; set; }
        public string key { get; set; }
        public int id { get; set; }
        public double Secs { get; set; }
        public string Artist { get; set; }
        public string Album { get; set; }
        public string TN { get; set; }
        public string Name { get; set; }
    }
}
