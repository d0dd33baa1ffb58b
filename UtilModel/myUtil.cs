using System;

namespace UtilModel
{
    /// <summary>Small helpers shared by the parts.</summary>
    public static class myUtil
    {
        /// <summary>Two doubles are equal when they differ by less than 1e-6.</summary>
        public static bool fequ(double d1, double d2)
        {
            return Math.Abs(d1 - d2) < 1e-6;
        }

        /// <summary>True when sValue is a whole number; iValue is then its value, else 0.</summary>
        public static bool isInteger(string sValue, out int iValue)
        {
            return int.TryParse(sValue.Trim(), out iValue);
        }
    }
}
