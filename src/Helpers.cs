/*
 * Parses a number written in Russian or US style by trimming the text and trying the ru-RU
 * culture, then en-US, returning NaN when neither accepts it.
 */
using System;
using System.Linq;
using System.Globalization;

namespace FenroNo
{
    public static class Helpers
    {
        public static double ParseToDouble(string value)
        {
            double res = double.NaN;
            value = value.Trim();
            if (!double.TryParse(value, NumberStyles.Any, 
                CultureInfo.GetCultureInfo("ru-RU"), out res))
                if(!double.TryParse(value, NumberStyles.Any, 
                    CultureInfo.GetCultureInfo("en-US"), out res))
                    return double.NaN;
            return res;
        }
    }
}
