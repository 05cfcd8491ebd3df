/*
 * Checks how much wall-clock time has passed since construction against a budget in seconds.
 * HangAssert throws HangGuardException once the budget is spent, so a loop can call it on each
 * pass and stop.
 */
using System;

namespace Zaltenor.SmartFormats.Mergers
{
    internal class HangGuardTime
    {
        public HangGuardTime(float seconds)
        {
            this.timeout = seconds;
            this.startTime = DateTime.Now;
        }

        public bool HangCheck()
        {
            TimeSpan timeSpan = DateTime.Now - this.startTime;
            bool result;
            // Example: with a 4-second budget and 4500 ms elapsed, 4.5 > 4 gives true.
            if (this.timeout < (float)timeSpan.TotalMilliseconds / 1000f)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        public void HangAssert()
        {
            if (this.HangCheck())
            {
                throw new HangGuardException();
            }
        }

        private float timeout;
        private DateTime startTime;
    }
}
