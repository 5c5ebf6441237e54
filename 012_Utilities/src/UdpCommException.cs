/*
 * Derives from ApplicationException, and each of its three constructors passes message and inner
 * exception unchanged to the base, adding no state of its own.
 */
using System;


namespace Utilities
{
    //simple wrapper around an ApplicationException
    public class UdpCommException : ApplicationException
    {
        public UdpCommException() : base()
        {
        }

        public UdpCommException(string message) : base(message)
        {
        }

        public UdpCommException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
