/*
 * Integer helpers on UInt32 values (highest common factor and lowest common multiple), plus a
 * Fraction struct that approximates a double with continued-fraction convergents whose denominator
 * stays within a given maximum.
 */
using System;

namespace CALLABEX.IS.Libraries
{
    public class CFractions
    {
        // Highest common factor
        public static UInt32 HCF(UInt32 a, UInt32 b)
        {
            // If one argument is zero, the other is returned, so HCF(0, 7) is 7 and HCF(0, 0) is
            // 0.
            if (a == 0 || b == 0)
                return a + b;

            // Removes factors of two from each argument and counts them. The smaller count is
            // restored at the end.
            int HCF2_a2 = 0; while ((a & 1) == 0) { a >>= 1; HCF2_a2++; }
            int HCF2_b2 = 0; while ((b & 1) == 0) { b >>= 1; HCF2_b2++; }

            int HCF2_PowerOfTwo_Maximum = HCF2_a2 > HCF2_b2 ? HCF2_b2 : HCF2_a2;

            // Binary method: subtracting two odd numbers gives an even result, which is shifted
            // until it is odd. For example, HCF(12, 18) reduces to 3 and 9 with one shared factor
            // of two; 9 - 3 = 6 becomes 3, the values are equal, and shifting once gives 6.
            while (a != b)
            {
                if (a > b)
                {
                    a -= b;
                    do { a >>= 1; } while ((a & 1) == 0);
                }
                else
                {
                    b -= a;
                    do { b >>= 1; } while ((b & 1) == 0);
                }
            }
            for (; HCF2_PowerOfTwo_Maximum != 0; HCF2_PowerOfTwo_Maximum--)
                a <<= 1;

            return a;
        }

        // Lowest common multiple
        public static UInt32 LCM(UInt32 a, UInt32 b)
        {
            UInt32 Larger, Smaller;

            if (a > b)
            {
                Larger = a;
                Smaller = b;
            }
            else
            {
                Larger = b;
                Smaller = a;
            }

            // Both arguments must be non-zero, or this modulo divides by zero. If the larger value
            // is a multiple of the smaller, it is returned at once.
            if ((Larger % Smaller) == 0)
                return Larger;

            // A result of 0 means the next multiple would exceed UInt32.MaxValue.
            UInt32 uTest = UInt32.MaxValue - Larger;

            if (Larger > uTest)
                return 0;

            UInt32 Candidate = Larger << 1;

            // Tries successive multiples of the larger value. For example, LCM(4, 6) starts at 12,
            // which both divide, so it returns 12.
            while (((Candidate % a) != 0) || ((Candidate % b) != 0))
            {
                if (Candidate > uTest)
                    return 0;

                Candidate += Larger;
            }
            return Candidate;
        }

        public struct Fraction
        {
            private long m_Numerator;
            private long m_Denominator;
            private double m_Error;

            public long Numerator { get { return m_Numerator; } }
            public long Denominator { get { return m_Denominator; } }
            public double Error { get { return m_Error; } }
            /// <summary>
            /// A zero denominator yields 0.0 rather than a division by zero.
            /// </summary>
            public double Decimal { get { return m_Denominator == 0 ?  0.0 : (double) m_Numerator / (double) m_Denominator; } }
            public bool IsUnit { get { return m_Numerator == 1; } }
            public Fraction(long inNumerator, long inDenominator) : this(inNumerator, inDenominator, 0.0) { }
            public Fraction(long inNumerator, long inDenominator, double inError) { m_Numerator = inNumerator; m_Denominator = inDenominator; m_Error = inError; }

            /// <summary>
            /// Also returns, in outNextBest, the fraction formed by adding the largest multiple of
            /// the last convergent to the one before it that keeps the denominator within
            /// inMaxDenominator.
            /// </summary>
            public static Fraction BuildFraction(double inDecimal, long inMaxDenominator, out Fraction outNextBest)
            {
                long[,] fraction;
                long uMultiple;
                BuildFractionCore(inDecimal, inMaxDenominator, out fraction, out uMultiple);
                Fraction BuildReturnStructure = BuildReturnFractionStructure(inDecimal, fraction);
                uMultiple = (inMaxDenominator - fraction[1, 1]) / fraction[1, 0];
                fraction[0, 0] = (fraction[0, 0] * uMultiple) + fraction[0, 1];
                fraction[1, 0] = (fraction[1, 0] * uMultiple) + fraction[1, 1];
                outNextBest = BuildReturnFractionStructure(inDecimal, fraction);

                return BuildReturnStructure;
            }

            public static Fraction BuildFraction(double inDecimal, long inMaxDenominator)
            {
                long[,] fraction;
                long uMultiple;
                BuildFractionCore(inDecimal, inMaxDenominator, out fraction, out uMultiple);
                return BuildReturnFractionStructure(inDecimal, fraction);
            }

            static Fraction BuildReturnFractionStructure(double inDecimal, long[,] fraction)
            { return new Fraction(fraction[0, 0], fraction[1, 0], inDecimal - ((double)fraction[0, 0] / fraction[1, 0])); }

            static void BuildFractionCore(double inDecimal, long inMaxDenominator, out long[,] outFractionMatrix, out long outMultiple)
            {
                outFractionMatrix = new long[2, 2];
                double bb = inDecimal;
                outFractionMatrix[0, 0] = outFractionMatrix[1, 1] = 1;
                outFractionMatrix[0, 1] = outFractionMatrix[1, 0] = 0;
                // Row 0 holds numerators and row 1 holds denominators, with the current convergent
                // in column 0 and the previous one in column 1. Each pass takes the integer part
                // as the next term while the new denominator stays within the maximum. For
                // example, 0.5 gives term 0 (0/1), then 2 (1/2), and stops because the remainder
                // is exact.
                while (outFractionMatrix[1, 0] * (outMultiple = (long)bb) + outFractionMatrix[1, 1] <= inMaxDenominator)
                {
                    long HoldTemp = outFractionMatrix[0, 0] * outMultiple + outFractionMatrix[0, 1];
                    outFractionMatrix[0, 1] = outFractionMatrix[0, 0];
                    outFractionMatrix[0, 0] = HoldTemp;
                    HoldTemp = outFractionMatrix[1, 0] * outMultiple + outFractionMatrix[1, 1];
                    outFractionMatrix[1, 1] = outFractionMatrix[1, 0];
                    outFractionMatrix[1, 0] = HoldTemp;
                    if (bb == outMultiple)
                        break;
                    bb = 1.0 / (bb - outMultiple);
                    // Stops when the next term would exceed the int range, which happens when the
                    // remainder is nearly zero.
                    if (bb > int.MaxValue)
                        break;
                }
            }

            public override string ToString()
            {
                 // Prints numerator/denominator, followed by the decimal value to four places, for
                 // example 1/2 (0.5000).
                 return string.Format("{0}/{1} ({2:N4})",m_Numerator,m_Denominator,Decimal);
            }
        }
    }
}
