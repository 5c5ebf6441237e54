/*
 * Exception type that only passes a message to ApplicationException.
 */
using System;

namespace Utilities
{
    public class TimerStartException : ApplicationException
    {
        public TimerStartException(string message)
            : base(message)
        {
        }
    }
}
