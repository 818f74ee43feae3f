/*
 * Formats amounts into short strings, truncating rather than rounding to one decimal place with a
 * suffix for thousands or millions, and, in the ulong version, also billions and trillions.
 */
using UnityEngine;

public static class Tools
{
    public static string GetMoneyStringShort(int m)
    {
        if (m < 1000)
        {
            return m.ToString();
        }
        else if (m < 1000000)
        {
            // For example, 12345 becomes 123 hundreds after the cast, then 0.1 scales it to 12.3
            // with a "k" suffix.
            return (((int)(m * 0.01)) * 0.1).ToString() + "k";
        }
        else if (m < 1000000000)
        {
            return (((int)(m * 0.00001)) * 0.1).ToString() + "m";
        }
        else
        {
            // Values of 1000000000 and above show "MAX" in the int version.
            return "MAX";
        }
    }
    /// <summary>
    /// Uses the same tiers and truncation as the int version, with extra "b" and "t" tiers in place
    /// of a cap.
    /// </summary>
    public static string GetMoneyStringShort(ulong m)
    {
        if (m < 1000)
        {
            return m.ToString();
        }
        else if (m < 1000000)
        {
            return (((ulong)(m * 0.01)) * 0.1).ToString() + "k";
        }
        else if (m < 1000000000)
        {
            return (((ulong)(m * 0.00001)) * 0.1).ToString() + "m";
        }
        else if(m < 1000000000000)
        {
            return (((ulong)(m * 0.00000001)) * 0.1).ToString() + "b";
        }
        else
        {
            return (((ulong)(m * 0.00000000001)) * 0.1).ToString() + "t";
        }
    }
}
