using System;

namespace MyStopWatch
{
    /// <summary>
    /// One countdown of Form1's Timers array. A value type, so Form1 sets its fields in place.
    /// </summary>
    public struct TimerSingolo
    {
        /// <summary>
        /// Time left.
        /// </summary>
        public TimeSpan Timer;

        /// <summary>
        /// Seconds the timer was set to in the editor.
        /// </summary>
        public double TimerBase;

        public bool TimerAttivo;

        public bool AllarmeAttivo;
    }
}
