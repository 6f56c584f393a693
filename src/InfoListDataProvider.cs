/*
 * Loads the default recipe of every product for one organization into a DataTable for a report.
 * The rows can be filtered by folder tree, product state or product type, as the document's
 * parameters ask. The constructor reads those parameters and the organization row. Select then
 * builds and runs a single query on the given transaction. After that the report reads OrgRow,
 * DataTable and GetPersonName, so Select must run before DataTable holds anything.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using PerpetuumSoft.Reporting.DOM;

namespace FenroNo
{
    public class InfoListDataProvider : ReportDataProvider
    {
        int folderId;
        object stateId;
        DataRow orgRow;
        FbTransaction transaction;
        DataTable dataTable;

        public InfoListDataProvider(Document document, FbTransaction transaction) : base(document, transaction)
        {
            this.transaction = transaction;

            // PARAM1 and PARAM3 are cast straight to int, so both must be present and hold ints.
            // PARAM2 may be null, which turns the state filter off.
            folderId = (int)document.Parameters["PARAM1"].Value;
            stateId = document.Parameters["PARAM2"].Value;
            orgRow = DataCache.GetRowById("Organization", (int)document.Parameters["PARAM3"].Value);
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

        public override void Select()
        {
            // Folder ids 0, -1 and -2 stand for product types 0, 1 and 2; for example, -2 gives
            // productType 2. Any other id leaves productType at -1, which drops the type clause.
            int productType = folderId < 1 && folderId > -3 ? -folderId : -1;
            FbCommand command = transaction.Connection.CreateCommand();
            command.Transaction = transaction;

            string folderIdList = string.Empty;
            // Only positive ids are real folders; the list covers the folder and all folders
            // nested in it.
            if (folderId > 0)
                folderIdList = GetFolderIdList(command, folderId);

            // Each optional clause is added only when its filter is active. Without a folder list,
            // non-positive ids don't restrict by folder at all.
            command.CommandText = "select r.Id, r.Number, p.Name, r.ProductTotal, r.Menuspec, "
                + "r.Productview, r.Color, r.Consist, r.Taste, f.Productview fProductview, "
                + "f.Color fColor, f.Consist fConsist, f.Taste fTaste, f.Storecond, r.Price "
                + "from Recipe r left join Product p on p.Id=r.ProductId "
                + "left join Folder f on f.Id=p.FolderId "
                + "where  r.IsDefault=1 "
                + (folderIdList != string.Empty ? "and p.FolderId in (" + folderIdList + ")" : "")
                + (stateId != null ? "and p.State=@State" : "")
                + (productType > -1 ? " and p.ProductType=" + productType : "")
                + " and r.OrganizationId=" + orgRow["Id"]
                + " order by r.Number";
            // The @State parameter is bound only when the query text refers to it.
            if (stateId != null)
            {
                command.Parameters.AddWithValue("@State", stateId);
            }
            dataTable = new DataTable();
            FbDataAdapter adapter = new FbDataAdapter(command);
            adapter.Fill(dataTable);
        }

        public string GetPersonName(int index)
        {
            string ind = index.ToString();

            // The index is a column suffix: index 2 reads Name2, Father2 and Family2.
            object name = orgRow["Name" + ind];
            object father = orgRow["Father" + ind];

            // Builds the first letters of the name and father name, each followed by a dot, and
            // then the family name, for example "A. B. Lee". A null or empty part leaves only its
            // dot.
            return (name is DBNull || name.ToString() == string.Empty ? string.Empty : name.ToString().Substring(0, 1)) + "." +
                (father is DBNull || father.ToString() == string.Empty ? string.Empty : father.ToString().Substring(0, 1)) + ". " +
                orgRow["Family" + ind].ToString();
        }
    }    
}
