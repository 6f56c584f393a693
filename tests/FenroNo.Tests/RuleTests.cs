/*
 * Unit tests for standalone helpers: rounding by mode, escaping text for DataTable filters,
 * parsing decimal text, fuzzy product-name matching, and reading SVG path data into a
 * GraphicsPath.
 */
using System;
using System.Drawing.Drawing2D;
using FenroNo;
using Xunit;

namespace FenroNo.Tests
{
    public class RoundRegressTests
    {
        [Theory]
        [InlineData(12.46, 0, 12)]
        [InlineData(3.46, 0, 3.5)]
        [InlineData(0.346, 0, 0.35)]
        [InlineData(0.0346, 0, 0.035)]
        [InlineData(12.46, 1, 12.5)]
        [InlineData(0.0346, 1, 0.035)]
        [InlineData(1.234, 2, 1.23)]
        [InlineData(0.0346, 2, 0.035)]
        [InlineData(12.46, 3, 12.5)]
        [InlineData(12.456, 4, 12.46)]
        [InlineData(12.4567, 5, 12.457)]
        public void RoundsByMode(double value, int mode, double expected)
        {
            // Compared to 6 decimal places to tolerate floating-point error.
            Assert.Equal(expected, RoundRegress.Round(value, mode), 6);
        }
    }

    public class FilterTextTests
    {
        [Fact]
        public void EscapesWildcardsAndQuotes()
        {
            // Wildcards and brackets are wrapped in brackets, and quotes are doubled.
            Assert.Equal("a[%]b[*]c[[]d[]]e''f", FilterText.Escape("a%b*c[d]e'f"));
            Assert.Equal("ISNULL(NAME, '') LIKE '%O''[%]%'", FilterText.Contains("NAME", "O'%"));
        }

        [Fact]
        public void ContainsFilterMatchesTextLiterally()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("NAME", typeof(string));
            table.Rows.Add("Сок 100%");
            table.Rows.Add("Сок 1000");
            table.Rows.Add(DBNull.Value);
            // "100%" must match only the literal text, so "Сок 1000" is not matched.
            Assert.Single(table.Select(FilterText.Contains("NAME", "100%")));
            // An empty pattern matches all three rows, including the null one, through ISNULL.
            Assert.Equal(3, table.Select(FilterText.Contains("NAME", "")).Length);
        }
    }

    public class ParseToDoubleTests
    {
        [Fact]
        public void ReadsRussianFirstThenEnglish()
        {
            // Both surrounding spaces and a comma decimal separator are accepted; text that parses
            // in neither form gives NaN.
            Assert.Equal(1.5, Helpers.ParseToDouble(" 1,5 "));
            Assert.Equal(2.25, Helpers.ParseToDouble("2.25"));
            Assert.True(double.IsNaN(Helpers.ParseToDouble("abc")));
        }
    }

    public class ProductMatcherTests
    {
        [Fact]
        public void FindsCloseNameAndMissesUnderThreshold()
        {
            var matcher = new ProductMatcher();
            matcher.Add(1, "Картофель свежий", 3);
            matcher.Add(2, "Морковь", 1);
            // A lower-case partial name still reaches the threshold against "Картофель свежий".
            var found = matcher.Find("картофель", out int score);
            Assert.NotNull(found);
            Assert.Equal(1, found.Item);
            Assert.True(score >= ProductMatcher.Threshold);
            Assert.Null(matcher.Find("шоколад", out score));
        }
    }

    public class SvgPathTests
    {
        [Fact]
        public void ReadsMoveLineCurveAndClose()
        {
            using (GraphicsPath path = SvgPath.Parse("M1 1 L5 1 V5 H1 Z M6,6 C7 7 8 8 9 9"))
            {
                var bounds = path.GetBounds();
                // The subpaths span from (1,1) to (9,9), the curve's end point.
                Assert.Equal(1f, bounds.Left, 3);
                Assert.Equal(9f, bounds.Bottom, 3);
                Assert.Equal(9f, bounds.Right, 3);
            }
        }

        [Fact]
        public void StopsAtRelativeCommand()
        {
            using (GraphicsPath path = SvgPath.Parse("M0 0 L2 2 l10 10 L20 20"))
                Assert.Equal(2f, path.GetBounds().Right, 3);
        }
    }
}
