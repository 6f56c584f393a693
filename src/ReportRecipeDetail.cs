/*
 * Wraps one recipe detail row for reports. It computes per-portion amounts, losses and cost. For
 * semi-finished products, it also takes organoleptic and chemical indicators from that product's
 * own recipe and folder. Rows with ProductId 0 are header lines that carry only Text, and their
 * other values keep their defaults. All work happens in the constructor through DataCache lookups.
 * Every other member is read-only, except LineNumber, which callers set.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Windows.Forms;
using System.Drawing;
using FenroNo.Properties;


namespace FenroNo
{
    public class ReportRecipeDetail 
    {
        int lineNumber;
        DataRow row;
        DataRow productRow;
        DataRow processRow;
        string name;
        string process;
        double parts;
        double brutto;
        double netto;
        double total;
        double cold;
        double hot;
        double final;
        double cost;
        double totalCost;
        bool external;
        DataRow folderRow;
        DataRow recipeRow;
        bool isHeader;
        string text;
        string unit;
        double gramm;
        short nettoFlag;
        short totalFlag;
        short semiFlag;
        object view;
        object color;
        object consist;
        object taste;
        string dryMin;
        string dryMax;
        string fatMin;
        string fatMax;
        string suger;
        string salt;
        string bioRemark;
        string bioIndex;

        public ReportRecipeDetail(DataRow row, DataRow parentRecipeRow, DataRow parentProductRow,
            DataRow parentFolderRow)
        {
            this.row = row;
            bioRemark = string.Empty;
            bioIndex = string.Empty;
            if ((int)row["ProductId"] != 0)
            {
                // Row amounts cover the whole recipe yield; dividing by Parts gives one portion,
                // then RoundRegress applies the configured rounding. For example, Brutto 500 with
                // Parts 10 gives 50.
                parts =(double)parentRecipeRow["Parts"];
                brutto = RoundRegress.Round((double)row["Brutto"] / parts);
                netto = RoundRegress.Round((double)row["Netto"] / parts);
                total = RoundRegress.Round((double)row["Total"] / parts);

                nettoFlag = (short)row["NettoFlag"];
                totalFlag = (short)row["TotalFlag"];
                semiFlag = (short)row["SemiFlag"];

                productRow = DataCache.GetRowById("Product", (int)row["ProductId"]);

                name = (string)productRow["Name"];
                unit = (string)productRow["Unit"];
                cost = (double)productRow["BuyPrice"];
                gramm = (double)productRow["Gramm"];
                // BuyPrice is per Gramm units of product, so the cost scales by brutto / Gramm.
                // Price 80 with Gramm 1000 and brutto 50 gives 4.00, and Gramm 0 gives 0.
                totalCost = gramm != 0 ? Math.Round(cost * (brutto / gramm), 2) : 0;
                processRow = DataCache.GetRowById("Process", (int)row["ProcessId"]);
                process = (string)processRow["Name"];
                // Cold-processing loss in percent of brutto. For example, brutto 50 and netto 40
                // give 20.0.
                cold = Math.Round((100 - (netto / brutto * 100)), 1);
                final = (double)processRow["FinalProc"];
                // net2 undoes the process's final loss on total, and hot is the percent of netto
                // lost before that. Total 30 with FinalProc 0 gives net2 30, and with netto 40
                // that makes hot 25.0.
                double net2 = total / (1 - final / 100);
                hot = Math.Round(100 - (net2 / netto * 100), 1);
                // Only details flagged as semi-finished whose product has type 1 look up that
                // product's own recipe.
                if ((short)row["SemiFlag"] == 1 && (int)productRow["ProductType"] == 1)
                {
                    // Finds that product's recipes for the same organization, default recipe
                    // first. External is true when at least one exists.
                    DataView dataView = new DataView(DataCache.MainDataSet.RECIPE,
                        "ProductId=" + productRow["Id"].ToString() + " and OrganizationId=" + parentRecipeRow["ORGANIZATIONID"].ToString(),
                        "IsDefault desc", DataViewRowState.CurrentRows);
                    external = dataView.Count > 0;
                    // Only the first recipe in the view is used, because of the break.
                    foreach (DataRowView r in dataView)
                    {
                        folderRow = DataCache.GetRowById("Folder", (int)productRow["FolderId"]);
                        recipeRow = r.Row;

                        view = GetOrganoleptic("ProductView");
                        color = GetOrganoleptic("Color");
                        consist = GetOrganoleptic("Consist");
                        taste = GetOrganoleptic("Taste");
                        // Max columns show the product's value, and Min columns show it scaled by
                        // a folder coefficient. Both become "-" when the folder's flag isn't 1.
                        // For example, Dry 20 with DryK 0.9 gives a DryMin of 18.
                        dryMax = (short)folderRow["Dry"] == 1 ? productRow["Dry"].ToString() : "-";
                        double dry = Math.Round((double)productRow["Dry"] * (double)folderRow["DryK"], 2);
                        dryMin = (short)folderRow["Dry"] == 1 ? dry.ToString() : "-";
                        fatMax = (short)folderRow["Grease"] == 1 ? productRow["Fat"].ToString() : "-";
                        // Gerber is applied as a percentage: Fat 10 with Gerber 90 gives 9.
                        double fat = Math.Round((double)productRow["Fat"] * (double)folderRow["Gerber"] / 100, 2);
                        fatMin = (short)folderRow["Grease"] == 1 ? fat.ToString() : "-";
                        suger = (short)folderRow["Suger"] == 1 ? productRow["Suger"].ToString() : "-";
                        // The salt value comes from the folder's SaltMax, not from the product.
                        salt = (short)folderRow["Salt"] == 1 ? folderRow["SaltMax"].ToString() : "-";

                        bioRemark = folderRow["Remark"] != DBNull.Value ? (string)folderRow["Remark"] : string.Empty;
                        bioIndex = folderRow["BioSanpin"] != DBNull.Value ? (string)folderRow["BioSanpin"] : string.Empty;
                        break;
                    }
                }
                else
                {
                    external = false;
                }

                isHeader = false;
            }
            else
            {
                // Header rows set only Text and IsHeader.
                text = (string)row["Text"];
                isHeader = true;
            }
        }

        public int LineNumber
        {
            get { return lineNumber; }
            set { lineNumber = value; }
        }

        public DataRow Row
        {
            get { return row; }
        }

        public DataRow ProductRow
        {
            get { return productRow; }
        }

        public DataRow ProcessRow
        {
            get { return processRow; }
        }

        public string Name
        {
            get { return name; }
        }

        public string Process
        {
            get { return process; }
        }

        public double Brutto
        {
            get { return brutto; }
        }
        
        public double Netto
        {
            get { return netto; }
        }

        public double Total
        {
            get { return total; }
        }

        public double Cold
        {
            get { return cold; }
        }

        public double Hot
        {
            get { return hot; }
        }

        public double Final
        {
            get { return final; }
        }

        public double Cost
        {
            get { return cost; }
        }

        public double TotalCost
        {
            get { return totalCost; }
        }

        public bool External
        {
            get { return external; }
        }

        public DataRow FolderRow
        {
            get { return folderRow; }
        }

        public DataRow RecipeRow
        {
            get { return recipeRow; }
        }

        public bool IsHeader
        {
            get { return isHeader; }
        }

        public string Text
        {
            get { return text; }
        }

        public string Unit
        {
            get { return unit; }
        }

        public double Gramm
        {
            get { return gramm; }
        }

        public short NettoFlag
        {
            get { return nettoFlag; }
        }

        public short TotalFlag
        {
            get { return totalFlag; }
        }

        public short SemiFlag
        {
            get { return semiFlag; }
        }

        public object View
        {
            get { return view; }
        }

        public object Color
        {
            get { return color; }
        }

        public object Consist
        {
            get { return consist; }
        }

        public object Taste
        {
            get { return taste; }
        }

        private object GetOrganoleptic(string fieldName)
        {
            // A recipe value that is DBNull or an empty string falls back to the folder's value,
            // which may itself be DBNull.
            object value = recipeRow[fieldName];
            if (value is DBNull || (string)value == string.Empty)
            {
                return folderRow[fieldName];
            }
            return value;
        }

        public string DryMin
        {
            get { return dryMin; }
        }

        public string DryMax
        {
            get { return dryMax; }
        }

        public string FatMin
        {
            get { return fatMin; }
        }

        public string FatMax
        {
            get { return fatMax; }
        }

        public string Suger
        {
            get { return suger; }
        }

        public string Salt
        {
            get { return salt; }
        }

        public string BioRemark
        {
            get { return bioRemark; }
        }

        public string BioIndex
        {
            get { return bioIndex; }
        }
    }
}
