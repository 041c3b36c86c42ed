namespace CALLABEX.IS.Libraries
{
  using System;

  /// <summary>
  /// Integer helpers and the best rational approximation of a decimal value.
  /// </summary>
  public class CFractions
  {
    #region Methods

    /// <summary>
    /// Find the highest common factor of two numbers
    /// Uses the binary GCD algorithm
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static uint HCF(uint a, uint b)
    {
        // gcd(x, 0) = x, and this also avoids an endless loop when shifting zero.
        if (a == 0 || b == 0)
            return a + b;

        int a2s = 0, b2s = 0;

        while ((a & 1) == 0)
        {
            a >>= 1;
            a2s++;
        }
        while ((b & 1) == 0)
        {
            b >>= 1;
            b2s++;
        }

        // The shared power of two is set aside and restored at the end. For example, HCF(12, 18)
        // gives 3 << 1 = 6.
        int comshift = a2s > b2s ? b2s : a2s;

        while (a != b)
        {
            if (a > b)
            {
                // Both values are odd here, so the difference is even and at least one shift is
                // always possible.
                a -= b;

                do
                {
                    a >>= 1;
                }
                while ((a & 1) == 0);
            }
            else
            {
                b -= a;
                do
                {
                    b >>= 1;
                }
                while ((b & 1) == 0);
            }
        }

        while (comshift != 0)
        {
            a <<= 1;
            comshift--;
        }

        return a;
    }

    /// <summary>
    /// Find the lowest common multiple of two numbers
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static uint LCM(uint a, uint b)
    {
        uint hold, divisor;
        
        // A zero argument makes the modulo below throw DivideByZeroException.
        if (a > b)
        {
            hold = a;
            divisor = b;
        }
        else
        {
            hold = b;
            divisor = a;
        }
        
        // Shortcut 1: if the larger number is a multiple of the smaller, that is the LCM
        if (hold % divisor == 0)
            return hold;
       
        // Shortcut 2: since we need the product of two numbers as the LCM, if one of the numbers is massive and the product can't fit into a uint, exit now
        uint holdmax = uint.MaxValue - hold;
        // Returns 0 as an overflow marker when 2 x hold would exceed uint.MaxValue.
        if (hold > holdmax)
            return 0;
        
        // The answer is a multiple of the larger value. Steps begin at twice that value because
        // the larger value itself was already ruled out.
        uint value = hold << 1;
        
        while (value % a != 0 || value % b != 0)
        {
            // Checks before adding so that value + hold never wraps around.
            if (value > holdmax)
                return 0;
          
            value += hold;
        }
        
        return value;
    }

    #endregion

    #region Structures

    /// <summary>
    /// Store and manipulate a fractional number
    /// </summary>
    public struct Fraction
    {
        #region Constructors

        /// <summary>
        /// Build a fraction from a defined numerator and denominator
        /// </summary>
        /// <param name="inNumerator"></param>
        /// <param name="inDenominator"></param>
        public Fraction(long inNumerator, long inDenominator)
            : this(inNumerator, inDenominator, 0.0)
        {
        }

        /// <summary>
        /// Build a fraction from a defined numerator and denominator
        /// </summary>
        /// <param name="inNumerator"></param>
        /// <param name="inDenominator"></param>
        /// <param name="inError"></param>
        public Fraction(long inNumerator, long inDenominator, double inError)
        {
            m_Numerator = inNumerator;
            m_Denominator = inDenominator;
            m_Error = inError;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The numerator value
        /// </summary>
        public long Numerator
        {
            get
            {
                return m_Numerator;
            }
        }

        /// <summary>
        /// The denominator value
        /// </summary>
        public long Denominator
        {
            get
            {
                return m_Denominator;
            }
        }

        /// <summary>
        /// The decimal difference between the original number passed through to the constructor and the best-fitting fraction calculated
        /// Lower values are better; for example, the fraction built from 0.56789 with a maximum denominator of 10000 would yield a
        /// fraction of 4998/8800, which has a decimal of 0.5679. The larger the maximum denominator parameter, the better the fit.
        /// </summary>
        public double Error
        {
            get
            {
                return m_Error;
            }
        }

        /// <summary>
        /// The decimal representation of this fraction
        /// </summary>
        public double Decimal
        {
            get
            {
                if (m_Denominator == 0)
                    return 0.0;
                else
                    return (double)m_Numerator / (double)m_Denominator;
            }
        }

        /// <summary>
        /// Determine whether numerator is 1
        /// </summary>
        public bool IsUnit
        {
            get
            {
                return m_Numerator == 1;
            }
        }

        #endregion

        /// <summary>
        /// Build a fraction from a decimal number using a maximum allowable denominator
        /// </summary>
        /// <param name="inDecimal"></param>
        /// <param name="inMaxDenominator"></param>
        /// <returns></returns>
        public static Fraction BuildFraction(double inDecimal, long inMaxDenominator, out Fraction outNextBest)
        {
            long[,] m;
            long ai;

            BuildFractionCore(inDecimal, inMaxDenominator, out m, out ai);

            Fraction returnFraction = BuildReturnFractionStructure(inDecimal, m);

            // Extends the last convergent with the largest term that still fits the denominator
            // limit, which gives a semiconvergent as the next-best candidate.
            ai = (inMaxDenominator - m[1, 1]) / m[1, 0];
            m[0, 0] = m[0, 0] * ai + m[0, 1];
            m[1, 0] = m[1, 0] * ai + m[1, 1];

            outNextBest = BuildReturnFractionStructure(inDecimal, m);

            return returnFraction;
        }

        /// <summary>
        /// Build a fraction from a decimal number using a maximum allowable denominator
        /// </summary>
        /// <param name="inDecimal"></param>
        /// <param name="inMaxDenominator"></param>
        /// <returns></returns>
        public static Fraction BuildFraction(double inDecimal, long inMaxDenominator)
        {
            long[,] m;
            long ai;

            BuildFractionCore(inDecimal, inMaxDenominator, out m, out ai);

            return BuildReturnFractionStructure(inDecimal, m);
        }

        private static Fraction BuildReturnFractionStructure(double inDecimal, long[,] m)
        {
            // Error is the input minus the fraction's value, so it is positive when the fraction
            // is too small.
            return new Fraction(m[0, 0], m[1, 0], inDecimal - (m[0, 0] / (double)m[1, 0]));
        }

        /// <summary>
        /// m holds the last two convergents, with numerators in row 0 and denominators in row 1.
        /// The loop stops before any denominator would exceed the limit.
        /// </summary>
        private static void BuildFractionCore(double inDecimal, long inMaxDenominator, out long[,] m, out long ai)
        {
            m = new long[2,2];

            // continued fraction expansion

            double x = inDecimal;
            m[0, 0] = m[1, 1] = 1;
            m[0, 1] = m[1, 0] = 0;

            long t;

            // Adds the next continued-fraction term only if the new denominator stays within the
            // limit. For example, 0.625 with a limit of 20 gives 5/8.
            while ((m[1, 0] * (ai = (long)x) + m[1, 1]) <= inMaxDenominator)
            {
                t = m[0, 0] * ai + m[0, 1];
                m[0, 1] = m[0, 0];
                m[0, 0] = t;
                t = m[1, 0] * ai + m[1, 1];
                m[1, 1] = m[1, 0];
                m[1, 0] = t;
                // Ends the expansion when the remainder is exactly zero, which also prevents
                // division by zero.
                if (x == ai)
                    break;
                x = 1 / (x - ai);
                // A huge reciprocal means the remainder is close to 0, and the cast to long would
                // lose meaning.
                if (x > 2147483647)
                    break; // prevent integer overflow!
            }
        }

        public override string ToString()
        {
            return string.Format("{0}/{1} ({2:N4})", m_Numerator, m_Denominator, this.Decimal);
        }

        #region Fields

        private readonly long m_Numerator;
        private readonly long m_Denominator;
        private readonly double m_Error;

        #endregion
    }
    #endregion
  }
}
