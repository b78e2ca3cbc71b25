/*
 * Keeps a flag true for 200 ms after the most recent Set call, after which a timer clears it.
 */
using System.Timers;

namespace DrawControl3dWrapper
{
    public class TempValue
    {
        private Timer _timer;
        private bool _Value;

        public void Set()
        {
            _Value = true;
            // Stopping first restarts the interval when the timer is already running.
            _timer.Stop();
            _timer.Start();
        }

        public bool isSetted 
        {
            get
            { 
                return _Value; 
            }
            
        }

        /// <summary>
        /// The timer is created stopped, and only Set starts it.
        /// </summary>
        public TempValue()
        {
            _timer = new Timer();
            _timer.Interval = 200;
            _timer.Stop();
            _timer.Elapsed += this.KillValue;
        }

        /// <summary>
        /// Stopping the timer makes the clear a one-shot event per Set.
        /// </summary>
        private void KillValue(object sender, ElapsedEventArgs e)
        {
            _timer.Stop();
            _Value = false;
        }
    }
}
