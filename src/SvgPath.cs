using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace FenroNo
{
    /// <summary>
    /// Minimal SVG path-data parser, shared by every custom-drawn button that
    /// strokes a real SVG <c>d="..."</c> string into a GraphicsPath.
    ///
    /// Commands handled: M, L, H, V, C, Z (upper case = absolute only). Enough
    /// for the arrow / checkmark / X glyphs the buttons carry. Numbers may be
    /// separated by whitespace or commas. An unsupported command stops parsing
    /// and returns the path built so far, rather than crashing.
    /// </summary>
    internal static class SvgPath
    {
        public static GraphicsPath Parse(string data)
        {
            // Winding fill means that overlapping subpaths are filled instead of cut out.
            var gp = new GraphicsPath(FillMode.Winding);
            if (string.IsNullOrEmpty(data)) return gp;

            int pos = 0;
            char cmd = ' ';
            PointF cur = PointF.Empty;
            PointF figStart = PointF.Empty;

            while (true)
            {
                SkipSeparators(data, ref pos);
                if (pos >= data.Length) break;

                // When no letter comes first, the previous command repeats with the next numbers,
                // as SVG allows for repeated coordinates.
                if (char.IsLetter(data[pos]))
                {
                    cmd = data[pos];
                    pos++;
                }

                switch (cmd)
                {
                    case 'M':
                        {
                            gp.StartFigure();
                            cur = new PointF(ReadNumber(data, ref pos), ReadNumber(data, ref pos));
                            figStart = cur;
                            // Subsequent coordinate pairs after M are implicit L.
                            cmd = 'L';
                            break;
                        }
                    case 'L':
                        {
                            var to = new PointF(ReadNumber(data, ref pos), ReadNumber(data, ref pos));
                            gp.AddLine(cur, to);
                            cur = to;
                            break;
                        }
                    case 'H':
                        {
                            var to = new PointF(ReadNumber(data, ref pos), cur.Y);
                            gp.AddLine(cur, to);
                            cur = to;
                            break;
                        }
                    case 'V':
                        {
                            var to = new PointF(cur.X, ReadNumber(data, ref pos));
                            gp.AddLine(cur, to);
                            cur = to;
                            break;
                        }
                    case 'C':
                        {
                            var c1 = new PointF(ReadNumber(data, ref pos), ReadNumber(data, ref pos));
                            var c2 = new PointF(ReadNumber(data, ref pos), ReadNumber(data, ref pos));
                            var to = new PointF(ReadNumber(data, ref pos), ReadNumber(data, ref pos));
                            gp.AddBezier(cur, c1, c2, to);
                            cur = to;
                            break;
                        }
                    case 'Z':
                    // Lowercase z is accepted because closing a path means the same in relative
                    // form. All other lowercase commands reach the default case and stop parsing.
                    case 'z':
                        {
                            gp.CloseFigure();
                            // After closing, the current point goes back to the figure start, so
                            // the next segment starts there.
                            cur = figStart;
                            break;
                        }
                    default:
                        return gp; // Unknown command: return what we have.
                }
            }

            return gp;
        }

        private static void SkipSeparators(string data, ref int pos)
        {
            while (pos < data.Length
                   && (char.IsWhiteSpace(data[pos]) || data[pos] == ','))
            {
                pos++;
            }
        }

        private static float ReadNumber(string data, ref int pos)
        {
            SkipSeparators(data, ref pos);
            int start = pos;
            // The sign is taken only at the start. Digits and dots are then read greedily, so
            // "1.5.3" is taken as one token that fails to parse and gives 0.
            if (pos < data.Length && (data[pos] == '-' || data[pos] == '+')) pos++;
            while (pos < data.Length && (char.IsDigit(data[pos]) || data[pos] == '.')) pos++;
            if (pos < data.Length && (data[pos] == 'e' || data[pos] == 'E'))
            {
                pos++;
                if (pos < data.Length && (data[pos] == '-' || data[pos] == '+')) pos++;
                while (pos < data.Length && char.IsDigit(data[pos])) pos++;
            }
            // An empty token would leave pos unchanged. Since the main loop repeats the last
            // command, it would loop forever.
            if (pos == start)
            {
                // Malformed: skip one char and return 0 to avoid the caller
                // looping forever while still making progress.
                pos = pos + 1;
                return 0f;
            }
            float v;
            if (!float.TryParse(data.Substring(start, pos - start),
                    NumberStyles.Float,
                    CultureInfo.InvariantCulture,
                    out v))
            {
                return 0f;
            }
            return v;
        }
    }
}
