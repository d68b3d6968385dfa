// Stand-in for Silverlight's DispatcherTimer on Windows Phone 8: it runs on the host's virtual clock
// (WindowsPhone.Host.Clock) instead of the UI thread's dispatcher.
using WindowsPhone.Host;

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        internal TimeSpan Due;
        private bool enabled;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        /// <summary>Starting a running timer leaves it as it is.</summary>
        public void Start()
        {
            if (!enabled)
            {
                enabled = true;
                Due = Clock.Now + Interval;
                Clock.Timers.Add(this);
            }
        }

        public void Stop()
        {
            enabled = false;
            Clock.Timers.Remove(this);
        }

        internal void RaiseTick()
        {
            Due += Interval;
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
