/*
 * Builds one row per default recipe for printing product labels. Each row carries producer,
 * address, composition, storage, nutrition per 100 g, time made, net mass and allergen text, and
 * the text fields are escaped for HTML. The constructor reads optional parameters and sets layout
 * defaults that callers may change before Select. For each recipe, Select runs ReportProductInfo
 * and then uses the nested LabelMeasurer to estimate the label's height with GDI+. It switches to
 * the shorter direct composition when the full one won't fit. The Height and Expanded columns
 * record the result for the report's layout.
 */
using PerpetuumSoft.Reporting.DOM;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using FirebirdSql.Data.FirebirdClient;

namespace FenroNo
{
    public class LabelDataProvider : ReportDataProvider
    {
        int folderId;
        int? stateId;
        DataRow orgRow;
        FbTransaction transaction;
        DataTable dataTable;

        public LabelDataProvider(Document document, FbTransaction transaction) : base(document, transaction)
        {
            this.transaction = transaction;

            object paramFolderId = GetParameter(document, "PARAM1");
            folderId = paramFolderId is int ? (int)paramFolderId : (int)SpecItemType.Folder;

            object paramState = GetParameter(document, "PARAM2");
            // Any value whose text parses as an int is accepted, for example the string "3" or a
            // boxed 3. Anything else means no state filter.
            stateId = paramState != null && int.TryParse(paramState.ToString(), out int state) ?
                (int?)state : null;

            object paramOrgId = GetParameter(document, "PARAM3");
            orgRow = paramOrgId is int ?
                DataCache.GetRowById("Organization", (int)paramOrgId) :
                DataCache.GetDefaultOrganization();

            // Taken once, so every label in one run shows the same made time.
            MadeDate = DateTime.Now;

            // Text width and height are in millimetres, which LabelMeasurer converts at 25.4 mm
            // per inch. FontSize is in points.
            TextWidth = 84;
            TextHeight = 69;
            FontFamily = "Arial";
            FontSize = 7;
        }

        public DataRow OrgRow
        {
            get { return orgRow; }
        }

        public FbTransaction Transaction
        {
            get { return transaction; }
        }

        public DataTable DataTable
        {
            get { return dataTable; }
        }

        public DateTime MadeDate { get; set; }

        public double TextWidth { get; set; }

        public double TextHeight { get; set; }

        public string FontFamily { get; set; }

        public double FontSize { get; set; }

        /// <summary>
        /// Измерение размера выводимого текста.
        /// </summary>
        private class LabelMeasurer : IDisposable
        {
            /// <summary>
            /// Measuring assumes 96 DPI for converting millimetres to pixels and back. The 1×1
            /// bitmap exists only to provide a Graphics to measure with.
            /// </summary>
            private const float Dpi = 96;
            private Bitmap bitmap;
            private Graphics graphics;
            private Font font;
            private float widthPx;
            private float lineHeightPx;

            /// <summary>
            /// Высота строки в миллиметрах.
            /// </summary>
            private double lineHeight;

            /// <summary>
            /// Максимальная высота блока в миллиметрах.
            /// </summary>
            private double maxHeight;

            public LabelMeasurer(LabelDataProvider provider)
            {
                bitmap = new Bitmap(1, 1);
                graphics = Graphics.FromImage(bitmap);
                font = new Font(provider.FontFamily, (float)provider.FontSize,
                    GraphicsUnit.Point);

                // For example, 84 mm / 25.4 × 96 gives about 317.5 px of wrap width.
                widthPx = (float)(provider.TextWidth / 25.4 * Dpi);
                // The line height in pixels comes from the font. It is converted back to
                // millimetres for BodyHeight and Fits.
                lineHeightPx = font.GetHeight(graphics);
                lineHeight = lineHeightPx / Dpi * 25.4;
                maxHeight = provider.TextHeight;
            }

            /// <summary>
            /// Высота тела блока в миллиметрах: строки всех текстовых блоков
            /// и одна дополнительная строка.
            /// </summary>
            public double BodyHeight(string[] blocks)
            {
                // Starts at 1 for the extra line. Every block then adds at least one line.
                int lines = 1;
                foreach (string t in blocks)
                {
                    lines += CountLines(t);
                }

                return lines * lineHeight;
            }

            public bool Fits(double height)
            {
                // Keeps one line of headroom. With a 3 mm line and a TextHeight of 69, bodies up
                // to 66 mm fit.
                return height + lineHeight <= maxHeight;
            }

            private int CountLines(string text)
            {
                // An empty block counts as one line without being measured.
                if (text == string.Empty) return 1;

                SizeF size = graphics.MeasureString(text, font,
                    new SizeF(widthPx, float.MaxValue), StringFormat.GenericDefault);
                // The line count is the measured height divided by the line height, rounded, with
                // a minimum of 1. For example, 37 px over a 12 px line gives 3 lines.
                return Math.Max(1, (int)Math.Round(size.Height / lineHeightPx));
            }

            public void Dispose()
            {
                font.Dispose();
                graphics.Dispose();
                bitmap.Dispose();
            }
        }

        public override void Select()
        {
            // Columns are created before the organization check, so the report always gets the
            // same schema, even when the table is empty.
            dataTable = new DataTable();
            dataTable.Columns.Add("Id", typeof(int));
            string[] textCols = new string[]
            {
                "Name", "Producer", "Address", "Composition", "Storecond", "White",
                "Grease", "Ch", "Cal", "CalJ", "Made", "Mass", "Allergens"
            };
            foreach (string c in textCols)
            {
                dataTable.Columns.Add(c, typeof(string));
            }
            dataTable.Columns.Add("Expanded", typeof(bool));
            // Высота блока в миллиметрах.
            dataTable.Columns.Add("Height", typeof(double));

            if (orgRow == null) return;

            FbCommand command = transaction.Connection.CreateCommand();
            command.Transaction = transaction;

            string productFilter;
            // Same rules as in IngredientListDataProvider. Positive ids filter by the folder tree,
            // 0 to -2 by product type, and lower ids by types 1 and 2.
            if (folderId > 0)
            {
                productFilter = " and p.FolderId in (" + GetFolderIdList(command, folderId) + ")";
            }
            else
            {
                productFilter = folderId > -3 ? " and p.ProductType=" + (-folderId)
                    : " and p.ProductType in (1, 2)";
            }

            command.CommandText = "select r.Id, p.Name, r.ProductTotal, f.Storecond from Recipe r"
                + " inner join Product p on p.Id=r.ProductId"
                + " left join Folder f on f.Id=p.FolderId"
                + " where r.IsDefault=1 and r.OrganizationId=" + orgRow["Id"]
                + productFilter
                + (stateId.HasValue ? " and p.State=" + stateId : "")
                + " order by p.Name";
            DataTable recipes = new DataTable();
            new FbDataAdapter(command).Fill(recipes);

            // The producer is the organization name, followed by a comma and Addres1 when that
            // isn't empty. Addres2 is printed separately as the production address.
            string producer = Field(orgRow, "Name");
            string address1 = Field(orgRow, "Addres1");
            if (address1 != string.Empty)
            {
                producer = producer + ", " + address1;
            }
            string address = Field(orgRow, "Addres2");
            // The quoted slashes keep '/' literal whatever the culture's date separator is. The
            // result is day/month/year, then hour:minute.
            string made = MadeDate.ToString("dd'/'MM'/'yyyy") + " в " + MadeDate.ToString("HH:mm");

            ReportProductInfo calculator = new ReportProductInfo(transaction);
            // The measurer owns GDI+ objects and is disposed after the last row.
            using (LabelMeasurer measurer = new LabelMeasurer(this))
            {
                foreach (DataRow recipeRow in recipes.Rows)
                {
                    // SelectData overwrites the calculator's values for each recipe, so they are
                    // read within the same iteration.
                    calculator.SelectData((int)recipeRow["Id"], (int)orgRow["Id"]);

                    // A ProductTotal that is null, not a double, zero or negative falls back to
                    // the calculated total.
                    double mass = recipeRow["ProductTotal"] is double ? (double)recipeRow["ProductTotal"] : 0;
                    if (mass <= 0)
                    {
                        mass = calculator.ProductTotal;
                    }

                    string storecond = Field(recipeRow, "Storecond");

                    // The blocks mirror the label's printed lines, so their measured height
                    // matches the output. Index 2 is filled in below with one of two compositions.
                    // The kJ figure is kcal × 4.1868.
                    string[] blocksExpanded = new string[]
                    {
                        "Производитель: " + producer,
                        "Адрес производства: " + address,
                        null, // состав: подставляется один из двух вариантов ниже
                        "Срок годности и условия хранения: " + storecond,
                        "В 100 грамм продукта содержится (гр): Белки: "
                            + calculator.White100.ToString("0.0") + " Жиры: "
                            + calculator.Grease100.ToString("0.0") + " Углеводы: "
                            + calculator.Ch100.ToString("0.0") + " Энергетическая ценность: "
                            + calculator.Cal100.ToString("0.0") + " ккал ("
                            + (calculator.Cal100 * 4.1868).ToString("0.0") + " кДж)",
                        "Изготовлено и упаковано: " + made,
                        "Масса нетто: " + mass.ToString("0.##") + " гр.",
                        "Информация об аллергенах: " + AllergenText(calculator)
                    };

                    string composition = calculator.ProductList;
                    bool expanded = true;
                    blocksExpanded[2] = "Состав: " + composition;
                    double height = measurer.BodyHeight(blocksExpanded);
                    // The full ProductList is tried first. It is replaced by DirectProductList
                    // only when the two differ and the full one doesn't fit, and the height is
                    // then measured again. The shorter list is kept even if it still doesn't fit.
                    if (composition != calculator.DirectProductList && !measurer.Fits(height))
                    {
                        composition = calculator.DirectProductList;
                        expanded = false;
                        blocksExpanded[2] = "Состав: " + composition;
                        height = measurer.BodyHeight(blocksExpanded);
                    }

                    DataRow row = dataTable.NewRow();
                    row["Id"] = recipeRow["Id"];
                    // Every text value the report inserts as HTML goes through Html. The numeric
                    // and date strings have nothing to escape.
                    row["Name"] = Html(Field(recipeRow, "Name"));
                    row["Producer"] = Html(producer);
                    row["Address"] = Html(address);
                    row["Composition"] = Html(composition);
                    row["Storecond"] = Html(storecond);
                    row["White"] = calculator.White100.ToString("0.0");
                    row["Grease"] = calculator.Grease100.ToString("0.0");
                    row["Ch"] = calculator.Ch100.ToString("0.0");
                    row["Cal"] = calculator.Cal100.ToString("0.0");
                    row["CalJ"] = (calculator.Cal100 * 4.1868).ToString("0.0");
                    row["Made"] = made;
                    row["Mass"] = mass.ToString("0.##");
                    row["Allergens"] = Html(AllergenText(calculator));
                    row["Expanded"] = expanded;
                    // The height is stored rounded to 0.1 mm.
                    row["Height"] = Math.Round(height, 1);
                    dataTable.Rows.Add(row);
                }
            }
        }

        private static string Field(DataRow row, string name)
        {
            // Null and DBNull become empty strings, and all other values are trimmed.
            object value = row[name];
            return value != null && !(value is DBNull) ? value.ToString().Trim() : string.Empty;
        }

        /// <summary>
        /// Экранирует значения, которые отчет вставляет как HTML.
        /// </summary>
        private static string Html(string text)
        {
            // "&" is replaced first; otherwise the "&" inside "&lt;" and "&gt;" would be escaped a
            // second time.
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        private static string AllergenText(ReportProductInfo calc)
        {
            // When Allerg is set, the sentence ends with AllergList in parentheses. Otherwise it
            // states that no such components are present.
            string allerg = calc.Allerg
                ? "Продукт содержит компоненты, употребление которых может вызвать аллергические "
                + "реакции или противопоказано при отдельных видах заболеваний (" + calc.AllergList + ")"
                : "Продукт не содержит компонентов, употребление которых может вызвать аллергические "
                + "реакции или противопоказано при отдельных видах заболеваний";

            string added = string.Empty;
            if (calc.GMO)
            {
                added += " Содержит компоненты, полученные с применением генно-модифицированных "
                    + "организмов (ГМО).";
            }
            if (calc.Aspartam)
            {
                added += " Содержит источник фенилаланина.";
            }
            if (calc.Color)
            {
                added += " Содержит краситель (красители), который (которые) может (могут) оказывать "
                    + "отрицательное влияние на активность и внимание детей.";
            }
            if (calc.Ethanol)
            {
                added += " Содержит этиловый спирт.";
            }

            // The extra notes on GMO, phenylalanine, colorants and ethanol follow the base
            // sentence after a period. Each note begins with its own space. With no notes, the
            // base sentence is returned without a period.
            return added == string.Empty ? allerg : allerg + "." + added;
        }
    }
}
