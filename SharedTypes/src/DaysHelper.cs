/*
 * Days gives each weekday one bit, Monday at bit 0 through Sunday at bit 6. DaysHelper converts
 * between these flags and strings in which digit n stands for bit n - 1.
 */
using System;
using System.Linq;
using System.Text;

namespace SharedTypes
{
    [Flags]
    public enum Days
    {
        None = 0,
        Monday = 1<<0,
        Tuesday = 1<<1,
        Wednesday = 1<<2,
        Thursday = 1<<3,
        Friday = 1<<4,
        Saturday = 1<<5,
        Sunday = 1 << 6
    }

    public static class DaysHelper
    {
        /// <summary>
        /// Converts a string of day digits ('1' = Monday ... '7' = Sunday) to the Days flags.
        /// </summary>
        public static Days FromDigits(string digits)
        {
            int value = 0;

            foreach (char digit in digits)
            {
                int c = Convert.ToByte(digit);
                // Subtracting the code of '1' gives the bit index, so "135" sets bits 0, 2 and 4.
                // A repeated digit sets the same bit again, and an empty string returns None.
                int i = c - Convert.ToByte('1');

                value |= 1 << i;
            }
            
            return (Days)value;
        }

        public static string ToDigits(Days days)
        {
            StringBuilder sb = new StringBuilder();

            // Bits are tested in ascending order, so Friday|Monday gives "15", and bits above 6
            // are ignored.
            for (int i = 1; i <= 7; i++)
            {
                int bit = (1 << (i-1));

                if ((days & (Days)bit) == (Days)bit)
                {
                    sb.Append(i.ToString());
                }
            }

            return sb.ToString();
        }
    }
}
