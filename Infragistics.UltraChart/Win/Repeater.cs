using System;

namespace Infragistics.Win.UltraWinChart
{
    using System.Windows.Forms;

	/// <summary>
	/// Summary description for Repeater.
	/// </summary>
	public class Repeater : IRepeat, IDisposable
	{
        // Define a timer that controls the function repeat
        System.Windows.Forms.Timer timer;

        // delay class to control repeat intervals
        ICalculateDelay delay;

        // variable for holding last "go" time (used by delay class)
        DateTime then;

        // function to repeat
        Delegate function;

        // function parameters (if any)
        Object[] param = null;

		/// <summary>
		/// The timer is created stopped; it only starts when Repeating is set to true with a delay
		/// object present.
		/// </summary>
		public Repeater()
		{
            // initialize the timer
            timer = new System.Windows.Forms.Timer();
            // This placeholder interval is replaced by the delay object's first value before the
            // timer is ever started.
            timer.Interval = Int32.MaxValue;

            // add an event handler for the timer
            timer.Tick += new EventHandler(RepeatingHandler);
        }

		public void Dispose()
		{
            // make sure the func is deleted
            function = null;
            // kill the timer
            if (timer != null) timer.Dispose();
        }

        // This method is called each time the timer event is triggered
        private void RepeatingHandler(object sender, EventArgs e)
        {
            // Get the time that has elapsed
            TimeSpan span = DateTime.Now.Subtract(then);

            // Call the calculate delay function if we have a delay object
            if (delay != null) timer.Interval = delay.GetDelay(span.TotalMilliseconds);

            // Call the repeat function if we have one
            if (function != null) function.DynamicInvoke(param);
        }

        // IRepeat interface methods
        /// <summary>
        /// Determines if the repeat function is being called
        /// </summary>
        public bool Repeating
        {
            get
            {
                // Repeating reports the timer state, so it turns false after Dispose or a stop.
                return timer.Enabled;
            }
            set
            {
                // To start repeating, there must be a delay class setup already
                if (value == true)
                {
                    // Without a delay object, setting true does nothing, so the timer stays
                    // stopped and Repeating still reads false.
                    if (delay != null)
                    {
                        // Initialize the interval
                        timer.Interval = delay.GetDelay(0);

                        // Save the start time
                        then = DateTime.Now;
                        // The start time is saved before Start and never updated by the tick
                        // handler, so each tick passes the time since repeating began: a tick 1500
                        // ms after start asks the delay object for GetDelay(1500).
                        timer.Start();
                    }
                }

                else timer.Stop();
            }
        }

        /// <summary>
        /// The function to repeat
        /// </summary>
        public Delegate Function
        {
            get
            {
                return this.function;
            }
            set
            {
                this.function = value;
            }
        }

        /// <summary>
        /// An object array of parameters to the repeat function
        /// </summary>
        public Object[] Parameters
        {
            get
            {
                return param;
            }
            set
            {
                param = value;
            }
        }

        /// <summary>
        /// The object used to calculate the delay between each invocation of the repeated function
        /// </summary>
        public ICalculateDelay DelayClass
        {
            get
            {
                return delay;
            }
            set
            {
                delay = value;
            }
        }
	}
}
