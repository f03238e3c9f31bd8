/*
 * Event data carrying one text message, set once by the constructor and exposed read-only.
 */
using System;

namespace AlsaTec
{
    public class PrintEventArgs: EventArgs
    {
        private string message;

        public PrintEventArgs(string message)
        {
            this.message = message;
        }

        public string Message
        {
            get { return message; }
        }
    }
}
