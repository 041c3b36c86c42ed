/*
 * Converts between a Days flag set and a string of day digits, where digit 1 maps to bit 0
 * (Monday) and digit 7 to bit 6 (Sunday); ToDigits always writes the digits in ascending order.
 */
using System;
using System.Linq;
using System.Text;

namespace SharedTypes
{
    public static class DaysHelper
    {
        public static Days FromDigits(string digits)
        {
            int iDay = 0;
            foreach (char c in digits)
            {
                // For example, '3' minus '1' is 2, so bit 4 (Wednesday) is set, and a repeated
                // digit sets the same bit again.
                int iVal = Convert.ToByte(c) - Convert.ToByte('1');
                iDay |= (1 << iVal);
            }
            return (Days)iDay;
        }

        public static string ToDigits(Days days)
        {
            StringBuilder str = new StringBuilder();
            for (int i = 1; i <= 7; i++)
            {
                int m = 1 << (i - 1);
                if ((days & (Days)m) == (Days)m)
                {
                    str.Append(i.ToString());
                }
            }
            return str.ToString();
        }
    }
}
