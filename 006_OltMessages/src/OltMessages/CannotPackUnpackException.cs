using System;
using Utilities;
using AutoPacker;
using OltCommunicationLib;



namespace OltMessages
{
    /// <summary>
    /// Thrown when something goes wrong
    /// </summary>
    public class CannotPackUnpackException : Exception
    {
        /// <summary>
        /// Constructor for exception has same rules as base exception
        /// </summary>
        /// <param name="s">String explaining why the exception was thrown</param>
        public CannotPackUnpackException(String s)
            : base(s)
        {
        }
    }
}
