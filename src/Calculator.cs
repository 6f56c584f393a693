/*
 * Computes nutrition, energy and cost for one recipe in a single constructor pass over its detail
 * rows, looking up each product and cooking process through DataCache. Rows with ProductId 0 split
 * the recipe into parts, whose counted masses are summed, rounded and joined by
 * FormatComplexTotal; ReportProductInfo also uses that method. Nutrients are reduced by process
 * losses, converted to energy and to shares of fixed daily amounts, then rescaled to 100 g of
 * counted output. Results are exposed through read-only properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace FenroNo
{
    // Главное назначение класса - осуществлять расчет пищевой ценности в блюдах на основе
    // рецепта. В него передается рецепт и набор полей, содержащих входные данные об общем выходе,
    // а также возращаются от него поля с рассчитанными данными.
    public class Calculator
    {

        /// <summary>
        /// Stored as given and only returned by ManualTotal; the calculation never reads it.
        /// </summary>
        private double manualTotal;     // Входные данные - ручной выход, ПФ или блюда.

        /// <summary>
        /// Comma-separated names of the product on every non-separator row, in row order, whether
        /// or not the row is counted.
        /// </summary>
        private string productList;     // ТСП - список.
        /// <summary>
        /// Sum of Total over rows with TotalFlag 1, and the divisor for every per-100 g value.
        /// </summary>
        private double productTotal;    // ТСП - количество, которое являся конечным компонентом.
        /// <summary>
        /// Sum of Netto over rows with NettoFlag 1, regardless of TotalFlag.
        /// </summary>
        private double semiTotal;       // ТСП - количество, котрое является компонентом другого тсп.

        private double cal;             // Калорийность в граммах.
        private double cal100;          // Калорийность в граммах на 100 гр.блюда.
        private double cost;            // Себестоимость - затраты на продукты - сюда.
        private double white;           // Блюдо - количество белков
        private double grease;
        private double ch;
        private double white100;        // Блюдо на 100 гр - белки
        private double grease100;
        private double ch100;           // Блюдо на 100 гр - углеводы
        /// <summary>
        /// dryMax, fatMax and suger first hold weighted sums and become per-100 g values only when
        /// divided by productTotal at the end.
        /// </summary>
        private double dryMax;          // Блюдо на 100 гр - сух. вещ.
        private double fatMax;          // Блюдо на 100 гр - жиры транс
        private double suger;           // Блюдо на 100 гр - сахара
        private double salt;            // Блюдо на 100 гр - соль
        private double alko;            // Блюдо - алкоголь, всего
        private double alko100;         // Блюдо на 100 гр - алкоголь
        private string complexTotal;    // Все полуфабрикаты - список
        private double calJ;            // Калорийность в Дж
        private double cal100J;         // Калорийность в Дж
        private double whitePSN;         // % суточной нормы
        private double greasePSN;
        private double chPSN;
        private double calPSN;

        /// <summary>
        /// The casts require DataRowView items whose ProductId and ProcessId are int, masses double
        /// and flags short.
        /// </summary>
        public Calculator(IList recipeDetails, double manualTotal, double parts)
        {
            // Вводные величины.
            this.manualTotal = manualTotal;

            // Выходные величины
            productTotal = 0;
            semiTotal = 0;
            cal = 0;
            cost = 0;
            white = 0;
            grease = 0;
            ch = 0;
            dryMax = 0;
            fatMax = 0;
            suger = 0;
            salt = 0;
            alko = 0;

            cal100 = 0;
            white100 = 0;
            grease100 = 0;
            ch100 = 0;
            alko100 = 0;

            productList = string.Empty;

            // Рассчет.
            double complexItem = 0;
            // One rounded counted mass per separator, plus one for the rows after the last
            // separator.
            List<double> partTotals = new List<double>();

            complexTotal = string.Empty;

            foreach (DataRowView rec in recipeDetails)
            {
                DataRow detailRow = rec.Row;
                // A separator closes off the counted mass gathered since the previous one as a
                // part and contributes nothing else.
                if ((int)detailRow["ProductId"] == 0)
                {
                    partTotals.Add(Math.Round(complexItem));
                    complexItem = 0;
                    continue;
                }

                DataRow productRow = DataCache.GetRowById("Product", (int)detailRow["ProductId"]);
                DataRow processRow = DataCache.GetRowById("Process", (int)detailRow["ProcessId"]);
                // Each mass is divided by parts and passed through RoundRegress.Round with -1
                // before any sum uses it.
                double netto = RoundRegress.Round((double)detailRow["Netto"] / parts, -1);
                double brutto = RoundRegress.Round((double)detailRow["Brutto"] / parts, -1);
                double total = RoundRegress.Round((double)detailRow["Total"] / parts, -1);

                // ТСП - суммируется.
                semiTotal += (short)detailRow["NettoFlag"] == 1 ? netto : 0;

                // Считаем стоимость блюда:
                double gram = (double)productRow["Gramm"];
                // Cost takes brutto against a BuyPrice for Gramm grams: price 120 for 1000 g with
                // brutto 250 adds 30. A Gramm of 0 adds nothing and avoids the division.
                cost += gram != 0 ? Math.Round((double)productRow["BuyPrice"] * (brutto / gram), 2) : 0;

                // Если этот рецепт ушел на учет
                if ((short)detailRow["TotalFlag"] == 1)
                {
                    productTotal += total;

                    complexItem += total;

                    double add;
                    // FinalProc is a percent of overall loss; 20 becomes 0.2.
                    double lossWS = ((double)processRow["FinalProc"]) / 100;

                    // W
                    add = (double)productRow["White"] * netto / 100;
                    // Each nutrient starts as its per-100 g value times netto, then loses the
                    // process percent for that nutrient and the overall fraction, both taken from
                    // the starting amount. For White 20, netto 150, process White 10 and FinalProc
                    // 20, 30 - 3 - 6 adds 21 g.
                    white = white + add - add * (double)processRow["White"] / 100 - add * lossWS;
                    add = (double)productRow["Grease"] * netto / 100;
                    grease = grease + add - add * (double)processRow["Grease"] / 100 - add * lossWS;
                    add = (double)productRow["Ch"] * netto / 100;
                    ch = ch + add - add * (double)processRow["Ch"] / 100 - add * lossWS;

                    double WSloss = netto * (1 - lossWS) / 100;     // Показатели на 100 блюда от реального подсчета.

                    // These four take only the overall loss: netto 200 with FinalProc 10 gives
                    // WSloss 1.8, so Alko 5 adds 9.
                    dryMax += (double)productRow["Dry"] * WSloss;
                    fatMax += (double)productRow["Fat"] * WSloss;
                    suger += (double)productRow["Suger"] * WSloss;
                    alko += (double)productRow["Alko"] * WSloss;
                }
                productList = productList + (productList != string.Empty ? ", " : "") + productRow["Name"].ToString();
            }
            // Closes the last part, so partTotals is never empty.
            partTotals.Add(Math.Round(complexItem));
            complexTotal = FormatComplexTotal(partTotals);

            // Uses 4 kcal per gram of protein and carbohydrate, 9 of fat and 7 of alcohol on the
            // unrounded sums, which are rounded only afterwards. 21 g protein, 10 g fat and 30 g
            // carbohydrate give 294 kcal and 1231 kJ.
            cal = Math.Round(white * 4 + grease * 9 + ch * 4 + alko * 7, 2);
            calJ = Math.Round(cal * 4.1868, 0);
            white = Math.Round(white, 2);
            grease = Math.Round(grease, 2);
            ch = Math.Round(ch, 2);

            // Whole-percent shares of 75 g protein, 83 g fat, 365 g carbohydrate and 2500 kcal; 21
            // g protein gives 28.
            whitePSN = Math.Round(white / 75 * 100, 0);
            greasePSN = Math.Round(grease / 83 * 100, 0);
            chPSN = Math.Round(ch / 365 * 100, 0);
            calPSN = Math.Round(cal / 2500 * 100, 0);

            // With no counted mass, the per-100 g values stay zero and no division by zero
            // happens. With 294 kcal over 350 g, cal100 is 84.
            if (productTotal != 0)
            {
                cal100 = Math.Round(cal / productTotal * 100, 2);
                cal100J = Math.Round(cal100 * 4.1868, 0);
                white100 = Math.Round(white / productTotal * 100, 2);
                grease100 = Math.Round(grease / productTotal * 100, 2);
                ch100 = Math.Round(ch / productTotal * 100, 2);
                alko100 = Math.Round(alko / productTotal * 100, 2);
                dryMax = Math.Round(dryMax / productTotal * 100, 2);
                fatMax = Math.Round(fatMax / productTotal * 100, 2);
                suger = Math.Round(suger / productTotal * 100, 2);
            }
            cost = Math.Round(cost, 2);
        }

        /// <summary>
        /// Joins the nonzero part masses in order with "/", so 250, 0, 100 gives "250/100". When
        /// every entry is zero, the result is "0".
        /// </summary>
        internal static string FormatComplexTotal(IList<double> partTotals)
        {
            string complexTotal = string.Empty;
            foreach (double pt in partTotals)
            {
                if (pt != 0)
                {
                    complexTotal = complexTotal + (complexTotal != string.Empty ? "/" : string.Empty) + pt.ToString();
                }
            }
            return complexTotal != string.Empty ? complexTotal : "0";
        }

        /// <summary>
        /// Every value below is fixed by the constructor; the getters only return the stored
        /// fields.
        /// </summary>
        public double ManualTotal
        {
            get { return this.manualTotal; }
        }
        public string ProductList
        {
            get { return this.productList; }
        }
        public double ProductTotal
        {
            get { return this.productTotal; }
        }
        public double SemiTotal
        {
            get { return this.semiTotal; }
        }
        public double Cal
        {
            get { return this.cal; }
        }
        public double Cal100
        {
            get { return this.cal100; }
        }
        public double Cost
        {
            get { return this.cost; }
        }
        public double White
        {
            get { return this.white; }
        }
        public double Grease
        {
            get { return this.grease; }
        }
        public double Ch
        {
            get { return this.ch; }
        }
        public double White100
        {
            get { return this.white100; }
        }
        public double Grease100
        {
            get { return this.grease100; }
        }
        public double Ch100
        {
            get { return this.ch100; }
        }
        public double DryMax
        {
            get { return this.dryMax; }
        }
        public double FatMax
        {
            get { return this.fatMax; }
        }
        public double Suger
        {
            get { return this.suger; }
        }
        public double Salt
        {
            get { return this.salt; }
        }
        public double Alko
        {
            get { return this.alko; }
        }
        public double Alko100
        {
            get { return this.alko100; }
        }
        public string ComplexTotal
        {
            get { return this.complexTotal; }
        }
        public double CalJ
        {
            get { return this.calJ; }
        }
        public double Cal100J
        {
            get { return this.cal100J; }
        }
        public double WhitePSN
        {
            get { return this.whitePSN; }
        }
        public double GreasePSN
        {
            get { return this.greasePSN; }
        }
        public double ChPSN
        {
            get { return this.chPSN; }
        }
        public double CalPSN
        {
            get { return this.calPSN; }
        }
    }
}
