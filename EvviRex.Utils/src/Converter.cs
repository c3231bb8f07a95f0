using System.Globalization;

namespace EvviRex.Utils
{
    public static class Converter
    {
        /// <summary>
        /// Reads a number written with a dot as decimal separator, whatever the machine's culture.
        /// Text that is no number gives 0, so callers can treat 0 as "not given".
        /// </summary>
        public static double ToDouble(string value)
        {
            double result;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0;
        }
    }
}
