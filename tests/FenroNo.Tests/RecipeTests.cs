using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FenroNo;
using Xunit;

namespace FenroNo.Tests
{
    public class RecipeTextImportTests
    {
        [Fact]
        public void ParsesNameOutputLinesHeadingsAndTechnology()
        {
            var recipe = RecipeTextImport.Parse(
                "Название: Салат\r\nВыход: 150,5\r\nСостав:\r\nОвощи\r\nОгурцы; 60; 50,5; 50\r\n" +
                "Лук\t10\t\t8\r\nСоль; много\r\n\r\nТехнология:\r\nНарезать.\r\n\r\nПосолить.\r\n");

            Assert.Equal("Салат", recipe.Name);
            Assert.Equal(150.5, recipe.Output);
            Assert.Equal(new[] { "Овощи", "Огурцы", "Лук", "Соль" }, recipe.Rows.Select(r => r.Name));
            Assert.True(recipe.Rows[0].IsHeader);
            Assert.Equal(new double?[] { 60, 50.5, 50 }, new[] { recipe.Rows[1].Brutto, recipe.Rows[1].Netto, recipe.Rows[1].Output });
            Assert.Equal(new double?[] { 10, null, 8 }, new[] { recipe.Rows[2].Brutto, recipe.Rows[2].Netto, recipe.Rows[2].Output });
            Assert.Null(recipe.Rows[3].Brutto);
            Assert.Single(recipe.Warnings);
            Assert.Equal("Нарезать." + Environment.NewLine + Environment.NewLine + "Посолить.", recipe.Technology);
        }

        [Theory]
        [InlineData("Название: Салат\nВыход: 100\n")]
        [InlineData("")]
        [InlineData("PK\u0003\u0004\0\0binary")]
        public void RefusesFileWithoutCompositionOrTechnology(string text)
        {
            Assert.Throws<RecipeImportException>(() => RecipeTextImport.Parse(text));
        }

        [Fact]
        public void ReadsWindows1251File()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, Encoding.GetEncoding(1251).GetBytes("Картофель; 100; 75; 70\r\n"));
                var recipe = RecipeTextImport.ReadFile(path);
                Assert.Equal("Картофель", recipe.Rows[0].Name);
                Assert.Equal(70, recipe.Rows[0].Output);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void RefusesMissingFile()
        {
            Assert.Throws<RecipeImportException>(() => RecipeTextImport.ReadFile(Path.Combine(Path.GetTempPath(), "нет-такого-файла.txt")));
        }
    }

    public class CalculatorFormatTests
    {
        [Theory]
        [InlineData(new double[] { 120, 0, 81 }, "120/81")]
        [InlineData(new double[] { 0, 0 }, "0")]
        [InlineData(new double[] { 150 }, "150")]
        public void JoinsNonZeroBlocks(double[] blocks, string expected)
        {
            Assert.Equal(expected, Calculator.FormatComplexTotal(blocks));
        }
    }
}
