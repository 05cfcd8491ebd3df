using System;

namespace Zaltenor.SmartFormats.Mergers
{
    /// <summary>
    /// Thrown by HangGuardTime.HangAssert once its time budget is spent; RemoveMarkup catches it to
    /// stop scanning.
    /// </summary>
    internal class HangGuardException : Exception
    {
        public HangGuardException()
        {
        }
    }
}
