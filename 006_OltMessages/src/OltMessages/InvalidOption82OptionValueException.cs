/*
 * ApplicationException subclass that only passes its message string to the base.
 */
using System;

namespace OltMessages
{
    public class InvalidOption82OptionValueException : System.ApplicationException
    {
        public InvalidOption82OptionValueException(string s) : base(s) { }
    }
}
