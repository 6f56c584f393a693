/*
 * Rounds quantities to a number of decimals chosen by a mode, which is either passed in or read
 * from Settings.Default.RoundMode. Modes 0 to 2 give larger values fewer decimals. Modes 3 and 4
 * use a fixed 1 and 2 decimals, and any other mode uses 3.
 */
using FenroNo.Properties;
using System;

namespace FenroNo
{
    public static class RoundRegress
    {
        /// <summary>
        /// Округляет числа в зависимости от режима округления (от 0 до 3 знаков после запятой)
        /// </summary>
        /// <param name="value">значение</param>
        /// <param name="roundMode">режим округления (-1 — из настроек)</param>
        public static double Round(double value, int roundMode = -1)
        {
            if (roundMode == -1) roundMode = Settings.Default.RoundMode;

            if (roundMode == 0)
            {
                // In mode 0, 12.46 gives 12, 3.46 gives 3.5, 0.346 gives 0.35 and 0.0346 gives
                // 0.035. Negative values fall through to 3 decimals.
                if (value >= 10) return Math.Round(value, 0);
                if (value >= 1) return Math.Round(value, 1);
                if (value >= 0.1) return Math.Round(value, 2);
                return Math.Round(value, 3);
            }
            else if (roundMode == 1)
            {
                // Same as mode 0 but without whole-number rounding, so 12.46 gives 12.5.
                if (value >= 1) return Math.Round(value, 1);
                if (value >= 0.1) return Math.Round(value, 2);
                return Math.Round(value, 3);
            }
            else if (roundMode == 2)
            {
                // Values of 0.1 and above keep 2 decimals, so 12.466 gives 12.47.
                if (value >= 0.1) return Math.Round(value, 2);
                return Math.Round(value, 3);
            }
            else if (roundMode == 3) return Math.Round(value, 1);
            else if (roundMode == 4) return Math.Round(value, 2);
            else return Math.Round(value, 3);
        }
    }
}
