/*
 * Builds a reference report for one recipe, read directly from a Firebird database. The report
 * covers nutrition, energy and cost computed as in Calculator, the full ingredient composition,
 * and flags decoded from product PARTS bitmasks. The constructor prepares two commands on the
 * given transaction. SelectData sets the organization, reads the recipe's detail rows and passes
 * each semi-finished product to SelectDataSemi, which recurses through default recipes to scale
 * nested ingredients down to leaf products. Both methods fill shared dictionaries and OR into
 * partsTotal, which SelectData decodes at the end. SelectData resets this state first, so one
 * instance can serve several recipes in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FirebirdSql.Data.FirebirdClient;

namespace FenroNo
{
    // Получение справочной информации по готовым блюдам (recipe) с ПФ:
    //  - состав продуктов, полуфабрикатов по массе и кол-ву
    //  - все аллергены, наличие ГМО
    public class ReportProductInfo
    {
        /// <summary>
        /// Leaf composition keyed by product id, covering products reached through any depth of
        /// semi-finished recipes, with masses summed by AddIngredient. A semi-finished product
        /// lands here only when it has no default recipe.
        /// </summary>
        private readonly Dictionary<int, string> ingrNames;
        private readonly Dictionary<int, double> ingrTotals;         // Ингредиенты блюда с массой (сырье и ПФ).

        /// <summary>
        /// The recipe's own rows only, not expanded; a product on several rows has its masses
        /// summed.
        /// </summary>
        private readonly Dictionary<int, string> directNames;
        private readonly Dictionary<int, double> directTotals;       // Прямые прямые ингредиенты (сырье и ПФ).

        /// <summary>
        /// Bitwise OR of the PARTS mask of every product met, direct or nested, so a bit set on any
        /// one ingredient stays set.
        /// </summary>
        private int partsTotal;
        private int recipeId;

        /// <summary>
        /// Both commands are bound to this transaction once and reused; only their parameter values
        /// change per call.
        /// </summary>
        private readonly FbTransaction transaction;
        private readonly FbCommand command;
        private readonly FbCommand commandSemi;

        private string productList;
        private string directProductList;
        private double productTotal;
        private double semiTotal;
        private double cal;
        private double cal100;
        private double cost;
        private double white;
        private double grease;
        private double ch;
        private double white100;
        private double grease100;
        private double ch100;
        private double alko;
        private double alko100;
        private string complexTotal;
        private double calJ;
        private double cal100J;
        private double whitePSN;
        private double greasePSN;
        private double chPSN;
        private double calPSN;

        private bool gmo;
        private bool bad;
        private bool allerg;
        private string allergList;
        private bool aspartam;
        private bool color;
        private bool ethanol;

        public ReportProductInfo(FbTransaction transaction)
        {
            this.transaction = transaction;
            // Получение информации о блюде.
            command = transaction.Connection.CreateCommand();
            command.Transaction = transaction;
            // SelectData reads these columns by position, so the select list must keep its order.
            // For example, 13 is FINALPROC, 17 the product PARTS, 20 PRODUCTTYPE and 21 the recipe
            // PARTS.
            command.CommandText = "select rd.PRODUCTID, pd.NAME, rd.BRUTTO, rd.NETTO, rd.TOTAL, rd.NETTOFLAG, rd.TOTALFLAG, pd.WHITE, pd.GREASE, pd.CH, pd.ALKO, pc.COLDPROC, pc.HOTPROC, pc.FINALPROC, pc.WHITE, pc.GREASE, pc.CH, pd.PARTS, pd.GRAMM, pd.BUYPRICE, pd.PRODUCTTYPE, r.PARTS " +
                "from RECIPEDETAIL rd left join RECIPE r on rd.RECIPEID=r.ID left join PRODUCT pd on rd.PRODUCTID=pd.ID left join PROCESS pc on rd.PROCESSID=pc.ID where rd.RECIPEID=@RECIPEID";
            // Its value is set in SelectData before each execution.
            command.Parameters.Add("@RECIPEID", FbDbType.BigInt);

            // Получение состава полуфабриката.
            commandSemi = transaction.Connection.CreateCommand();
            commandSemi.Transaction = transaction;
            // Rows of a product's default recipes for one organization, ordered by recipe id so
            // each recipe's rows arrive together. Read positions are 0 PRODUCTID, 1 NAME, 2 TOTAL,
            // 3 PARTS, 5 PRODUCTTYPE, 6 recipe ID and 7 recipe PARTS.
            commandSemi.CommandText = "select rd.PRODUCTID, pd.NAME, rd.TOTAL, pd.PARTS, pd.GRAMM, pd.PRODUCTTYPE, r.ID, r.PARTS from RECIPE r " +
                "inner join RECIPEDETAIL rd on rd.RECIPEID=r.ID left join PRODUCT pd on rd.PRODUCTID=pd.ID where r.PRODUCTID=@ID and r.ISDEFAULT=1 and r.ORGANIZATIONID=@ORGID order by r.ID";
            commandSemi.Parameters.Add("@ID", FbDbType.BigInt);
            // @ORGID is set only in SelectData, so SelectDataSemi relies on SelectData having run.
            commandSemi.Parameters.Add("@ORGID", FbDbType.BigInt);

            ingrNames = new Dictionary<int, string>();
            ingrTotals = new Dictionary<int, double>();
            directNames = new Dictionary<int, string>();
            directTotals = new Dictionary<int, double>();
            partsTotal = 0;

            productTotal = 0;
            semiTotal = 0;
            cal = 0;
            cost = 0;
            white = 0;
            grease = 0;
            ch = 0;
            alko = 0;

            cal100 = 0;
            white100 = 0;
            grease100 = 0;
            ch100 = 0;
            alko100 = 0;

            productList = string.Empty;
            complexTotal = string.Empty;
        }

        /// <summary>
        /// Expands semiId, of which semiTotal grams are needed, into its default recipe's
        /// ingredients. The parameter hides the field of the same name, and the field is left
        /// unchanged. Plain products go to AddIngredient; nested semi-finished ones are gathered
        /// and expanded recursively after the reader closes. Returns true when any row was read,
        /// and false otherwise so that the caller records semiId itself as an ingredient.
        /// </summary>
        public bool SelectDataSemi(int semiId, double semiTotal)
        {
            commandSemi.Parameters["@ID"].Value = semiId;
            FbDataReader semiReader = commandSemi.ExecuteReader();

            Dictionary<int, double> semiPartTotals = null;
            Dictionary<int, string> semiPartNames = null;
            // -1 means no recipe has been seen yet. The first row's recipe id is kept, and the
            // loop stops at the first row of another recipe, so only one default recipe is used.
            int semiRecipeId = -1;

            bool success = false;

            while (semiReader.Read())
            {
                // Any row sets this, including separators.
                success = true;
                int rowRecipeId = semiReader.GetInt32(6);
                if (semiRecipeId != rowRecipeId)
                {
                    if (semiRecipeId != -1)
                        break;
                    else
                        semiRecipeId = rowRecipeId;
                }
                int ingrId = semiReader.GetInt32(0);
                // Separator rows carry no ingredient.
                if (ingrId == 0)
                    continue;

                double semiParts = semiReader.GetDouble(7);
                // The yield comes from DataCache rather than this query; column 7 is the recipe's
                // PARTS.
                double semiRecipeTotal = (double)DataCache.GetRowById("Recipe", semiRecipeId)["Total"];
                // This scales the ingredient from the recipe's yield per part (its Total) to the
                // required mass, per recipe part. For example, 50 g in a recipe yielding 500 g with
                // Parts 1, with 200 g required, gives 20 g.
                double ingrTotal = (semiReader.GetDouble(2) * semiTotal) / semiRecipeTotal / semiParts;
                // A nonzero PRODUCTTYPE marks the ingredient as semi-finished itself.
                bool ingrSemi = semiReader.GetInt32(5) != 0;
                int ingrParts = semiReader.GetInt32(3);
                // A nested product adds its PARTS bits even when it is expanded further.
                this.partsTotal |= ingrParts;

                if (ingrSemi)
                {
                    // Nested semi-finished products are only collected here, and the dictionaries
                    // are created on first need.
                    if (semiPartTotals == null)
                    {
                        semiPartTotals = new Dictionary<int, double>();
                        semiPartNames = new Dictionary<int, string>();
                    }
                    // The same nested semi-finished product listed twice in one recipe is summed.
                    if (!semiPartTotals.ContainsKey(ingrId))
                    {
                        semiPartTotals.Add(ingrId, ingrTotal);
                        semiPartNames.Add(ingrId, semiReader.GetString(1));
                    }
                    else
                        semiPartTotals[ingrId] += ingrTotal;
                }
                else
                {
                    this.AddIngredient(ingrId, semiReader.GetString(1), ingrTotal);
                }
            }
            // Closed before recursing, because each recursive call sets @ID on this same
            // commandSemi and executes it again.
            semiReader.Close();

            if (semiPartTotals != null)
            {
                // It is very important that this recursion call occurs after the closed outer reader object and not inside while-cycle.
                foreach (KeyValuePair<int, double> innerSemi in semiPartTotals)
                {
                    // Each nested product is expanded with the mass just scaled for it, so the
                    // scale factors multiply down the chain. One that has no default recipe is
                    // kept whole under its own name.
                    if (!this.SelectDataSemi(innerSemi.Key, innerSemi.Value))
                        this.AddIngredient(innerSemi.Key, semiPartNames[innerSemi.Key], innerSemi.Value);
                }
            }

            return success;
        }

        /// <summary>
        /// Adds mass to the leaf composition; the first name seen for an id is kept, and later
        /// masses are summed onto it.
        /// </summary>
        private void AddIngredient(int ingrId, string name, double total)
        {
            if (!this.ingrNames.ContainsKey(ingrId))
            {
                this.ingrNames.Add(ingrId, name);
                this.ingrTotals.Add(ingrId, total);
            }
            else
                this.ingrTotals[ingrId] += total;
        }
        
        /// <summary>
        /// Recomputes the report for recipeId within orgId. Accumulators and dictionaries are reset
        /// first, so results never mix with an earlier call.
        /// </summary>
        public void SelectData(int recipeId, int orgId) 
        {
            // Set first because SelectDataSemi, called from inside the loop below, needs it.
            commandSemi.Parameters["@ORGID"].Value = orgId;
            this.recipeId = recipeId;

            partsTotal = 0;

            double complexItem = 0;
            List<double> partTotals = new List<double>();

            productTotal = 0;
            semiTotal = 0;
            cal = 0;
            cost = 0;
            white = 0;
            grease = 0;
            ch = 0;
            alko = 0;

            cal100 = 0;
            white100 = 0;
            grease100 = 0;
            ch100 = 0;
            alko100 = 0;

            productList = string.Empty;
            directProductList = string.Empty;
            complexTotal = string.Empty;
            
            ingrNames.Clear();
            ingrTotals.Clear();
            directNames.Clear();
            directTotals.Clear();

            command.Parameters["@RECIPEID"].Value = recipeId;
            FbDataReader cmdReader = command.ExecuteReader();

            while (cmdReader.Read())
            {
                int productId = cmdReader.GetInt32(0);
                // PRODUCTID 0 is a separator row, closing one part of the output as in Calculator.
                if (productId == 0)
                {
                    partTotals.Add(Math.Round(complexItem));
                    complexItem = 0;
                    continue;
                }

                // Masses are divided by the recipe's PARTS, with no further rounding, unlike
                // Calculator.
                double recipeParts = cmdReader.GetDouble(21);
                double netto = cmdReader.GetDouble(3) / recipeParts;
                double brutto = cmdReader.GetDouble(2) / recipeParts;
                double total = cmdReader.GetDouble(4) / recipeParts;
                bool nettoFlag = cmdReader.GetInt16(5) == 1;
                bool totalFlag = cmdReader.GetInt16(6) == 1;
                double ingrWhite = cmdReader.GetDouble(7);
                double ingrGrease = cmdReader.GetDouble(8);
                double ingrCh = cmdReader.GetDouble(9);
                double ingrAlko = cmdReader.GetDouble(10);
                // FINALPROC as a fraction; 15 becomes 0.15.
                double processLoss = cmdReader.GetDouble(13) / 100;
                double processWhite = cmdReader.GetDouble(14);
                double processGrease = cmdReader.GetDouble(15);
                double processCh = cmdReader.GetDouble(16);
                int partsMask = cmdReader.GetInt32(17);
                double ingrGramm = cmdReader.GetDouble(18);

                // Direct products contribute their PARTS bits whether or not they are expanded.
                this.partsTotal |= partsMask;

                string ingrName = cmdReader.GetString(1);
                // The direct composition records each row at its own mass, even for semi-finished
                // products expanded below.
                if (!this.directNames.ContainsKey(productId))
                {
                    this.directNames.Add(productId, ingrName);
                    this.directTotals.Add(productId, total);
                }
                else
                    this.directTotals[productId] += total;

                // Column 20 is PRODUCTTYPE. A plain product, or a semi-finished one for which
                // SelectDataSemi read no rows, is added to the leaf composition as is. Otherwise
                // SelectDataSemi spreads its total over its ingredients.
                bool semiFlag = cmdReader.GetInt32(20) != 0;
                if (!semiFlag || !this.SelectDataSemi(productId, total))
                    this.AddIngredient(productId, ingrName, total);

                // Получение остальной информации.
                semiTotal += nettoFlag ? netto : 0;

                // Считаем стоимость блюда:
                cost += ingrGramm != 0 ? Math.Round(cmdReader.GetDouble(19) * (brutto / ingrGramm), 2) : 0;

                // Если этот рецепт ушел на учет
                if (totalFlag)
                {
                    productTotal += total;
                    complexItem += total;
                    double add;

                    // W
                    add = ingrWhite * netto / 100;
                    white = white + add - add * processWhite / 100 - add * processLoss;
                    add = ingrGrease * netto / 100;
                    grease = grease + add - add * processGrease / 100 - add * processLoss;
                    add = ingrCh * netto / 100;
                    ch = ch + add - add * processCh / 100 - add * processLoss;

                    double WSloss = netto * (1 - processLoss) / 100;     // Показатели на 100 блюда от реального подсчета.

                    alko += ingrAlko * WSloss;
                }
            }
            // The last part is added after the reader closes, so partTotals is never empty.
            cmdReader.Close();

            partTotals.Add(Math.Round(complexItem));
            this.complexTotal = Calculator.FormatComplexTotal(partTotals);

            // Same energy, joule and daily-share formulas as Calculator, applied to the unrounded
            // nutrient sums.
            cal = Math.Round(white * 4 + grease * 9 + ch * 4 + alko * 7, 2);
            calJ = Math.Round(cal * 4.1868, 0);
            white = Math.Round(white, 2);
            grease = Math.Round(grease, 2);
            ch = Math.Round(ch, 2);

            whitePSN = Math.Round(white / 75 * 100, 0);
            greasePSN = Math.Round(grease / 83 * 100, 0);
            chPSN = Math.Round(ch / 365 * 100, 0);
            calPSN = Math.Round(cal / 2500 * 100, 0);

            // With no counted mass, the per-100 g values are not assigned, which avoids dividing
            // by zero.
            if (productTotal != 0)
            {
                cal100 = Math.Round(cal / productTotal * 100, 2);
                cal100J = Math.Round(cal100 * 4.1868, 0);
                white100 = Math.Round(white / productTotal * 100, 2);
                grease100 = Math.Round(grease / productTotal * 100, 2);
                ch100 = Math.Round(ch / productTotal * 100, 2);
                alko100 = Math.Round(alko / productTotal * 100, 2);
            }
            cost = Math.Round(cost, 2);

            // BitArray from one int: index 0 is its lowest bit. For a mask of 0x301 (bits 0, 8 and
            // 9), GMO, Aspartam and Allerg are true, the other flags false, and AllergList names
            // bits 8 and 9.
            BitArray bitArr = new BitArray(new int[] { partsTotal });
            gmo = bitArr[0];
            bad = bitArr[1];
            color = bitArr[2];
            ethanol = bitArr[3];
            aspartam = bitArr[9];
            // True when the mask, read as a signed int, is at least 0x100, which needs some bit
            // from 8 upward.
            allerg = partsTotal >= 0x100;
            allergList = string.Empty;
            // Bits 8 through 22 are named through DataCache.PartsNames in bit order, so bit 9
            // appears both here and as Aspartam.
            for (int i = 8; i <= 22; i++)
            {
                if (bitArr[i] == true)
                    allergList = allergList + (allergList != string.Empty ? ", " : string.Empty) + DataCache.PartsNames[i];
            }

            // В productList продукты по убыванию массы в рецепте.
            foreach (int ingrId in ingrTotals.OrderByDescending((pair) => pair.Value).Select((pair) => pair.Key))
                productList = productList + (productList != string.Empty ? ", " : string.Empty) + ingrNames[ingrId];
            // Built from unexpanded masses, so a semi-finished product appears once under its own
            // name.
            foreach (int ingrId in directTotals.OrderByDescending((pair) => pair.Value).Select((pair) => pair.Key))
                directProductList = directProductList + (directProductList != string.Empty ? ", " : string.Empty) + directNames[ingrId];
        }

        /// <summary>
        /// These return the results of the latest SelectData call, or the field defaults before any
        /// call.
        /// </summary>
        public int RecipeId
        {
            get { return this.recipeId; }
        }
        public string ProductList
        {
            get { return this.productList; }
        }
        public string DirectProductList
        {
            get { return this.directProductList; }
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

        /// <summary>
        /// The flag properties below are decoded from partsTotal at the end of SelectData.
        /// </summary>
        public bool GMO
        {
            get { return this.gmo; }
        }
        public bool BAD
        {
            get { return this.bad; }
        }
        public bool Allerg
        {
            get { return this.allerg; }
        }
        public string AllergList
        {
            get { return this.allergList; }
        }
        public bool Aspartam
        {
            get { return this.aspartam; }
        }
        public bool Color
        {
            get { return this.color; }
        }
        public bool Ethanol
        {
            get { return this.ethanol; }
        }
    }
}
