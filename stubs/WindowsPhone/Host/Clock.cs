// The host's one virtual clock, for every DispatcherTimer and the media player (the phone's part).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Microsoft.Xna.Framework.Media;

namespace WindowsPhone.Host
{
    internal static class Clock
    {
        internal static TimeSpan Now;
        internal static readonly List<DispatcherTimer> Timers = new List<DispatcherTimer>();

        /// <summary>Fires the timers that fall due in time order, moving the player along with the clock.</summary>
        internal static void Advance(TimeSpan span)
        {
            TimeSpan end = Now + span;
            DispatcherTimer next;
            while ((next = Timers.OrderBy(t => t.Due).FirstOrDefault()) != null && next.Due <= end)
            {
                MediaPlayer.Advance(next.Due - Now);
                Now = next.Due;
                next.RaiseTick();
            }
            MediaPlayer.Advance(end - Now);
            Now = end;
        }
    }
}
