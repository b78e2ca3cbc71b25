/*
 * Collects mouse-down and menu-closed signals within a 200 ms window, then on the UI dispatcher
 * replays the stored mouse-down through Action, unless the menu also closed in that window.
 */
namespace DrawControl3dWrapper
{
    using System.Timers;
    using System.Windows.Input;
    using System.Windows.Threading;

    public class RemainedAction
    {
        private Timer timer;
        private bool timerStarted;
        private bool _RemainedMouseDown;
        /// <summary>
        /// Elapsed fires on a thread-pool thread because no SynchronizingObject is set, so Action
        /// is marshalled through this dispatcher.
        /// </summary>
        private Dispatcher ui;
	    private bool _RemainedMenuClosed;
        public MouseDownHandler Action { set; get; }

        /// <summary>
        /// sender and e must be assigned by the caller before the window ends, or nothing is
        /// replayed.
        /// </summary>
        public object sender;
        public MouseButtonEventArgs e;


        public void RemainedMouseDown()
        {
            _RemainedMouseDown = true;
            // Only the first signal starts the timer; later ones join the same window without
            // extending it.
            if(!timerStarted)
            {
                timer.Start();
                timerStarted = true;
            }
        }

        public void RemainedMenuClosed()
        {
            _RemainedMenuClosed = true;
            if (!timerStarted)
            {
                timer.Start();
                timerStarted = true;
            }
        }

        public void Reset()
        {
            _RemainedMouseDown = false;
            _RemainedMenuClosed = false;
            timerStarted = false;
            timer.Stop();
        }

        public RemainedAction(Dispatcher ui)
        {
            this.ui = ui;
            timer = new Timer();
            // Setting Enabled starts the timer, so the Stop below keeps it idle until the first
            // signal.
            timer.Enabled = true;
            timer.Interval = 200;
            timer.Elapsed += this.doAction;
            timer.Stop();
        }

        public void doAction(object sender, ElapsedEventArgs e)
        {
            timerStarted = false;
            timer.Stop();
            // A mouse-down paired with a menu closing is discarded, not replayed.
            if (_RemainedMenuClosed && _RemainedMouseDown)
            {
                _RemainedMouseDown = false;
                _RemainedMenuClosed = false;
                return;
            }
            // Only a mouse-down stored in this window is replayed.
            if (_RemainedMouseDown && this.sender != null && this.e != null)
            {
                this.ui.Invoke(Action, this.sender, this.e);
            }
            _RemainedMouseDown = false;
            _RemainedMenuClosed = false;
        }
    }
}
