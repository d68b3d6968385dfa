/*
 * A plain holder of one entry's values as public auto-properties with no logic; string members
 * start null and numeric ones at zero until assigned.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace MusicPlayer
{
    public class SinglePod
    {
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
