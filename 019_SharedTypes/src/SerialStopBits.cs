/*
 * Offers the serial stop bit choices as text, building a fresh list of 1, 1.5 and 2 on each call.
 */
using System.Collections.Generic;

namespace SharedTypes
{
    public static class SerialStopBits
    {
        public static List<string> StopBits()
        {
            List<string> collection = new List<string> { "1", "1.5", "2" };
            return collection;
        }
    }
}
