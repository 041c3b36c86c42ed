/*
 * Supplies the stop-bit choices as display strings. Each call builds a new list, so a caller that
 * changes its list does not affect other callers.
 */
using System.Collections.Generic;

namespace SharedTypes
{
    public static class SerialStopBits
    {
        /// <summary>
        /// Returns the supported stop bits.
        /// </summary>
        public static List<string> StopBits()
        {
            return new List<string>()
            { 
              "1",
              "1.5",
              "2"
            };
        }
    }
}
