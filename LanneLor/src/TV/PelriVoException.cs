/*
 * Exception type that passes a message, and optionally a causing exception, straight to the base
 * Exception.
 */
using System;

namespace LanneLor.TV
{
    public class PelriVoException : Exception
    {
        public PelriVoException(string message)
            :
                base(message)
        {

        }

        /// <summary>
        /// The causing exception is kept as InnerException, so its details stay with the wrapping
        /// error.
        /// </summary>
        public PelriVoException(string message, Exception innerException)
            : 
                base(message, innerException)
        {

        }
    }
}
