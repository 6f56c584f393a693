/*
 * Lists the ingredients that an organization's recipes use, each with the number of distinct
 * dishes whose recipes contain it. The constructor falls back to SpecItemType.Folder and to the
 * default organization when a parameter is missing or isn't an int. Select builds one query. Its
 * correlated recipe filter appears twice: once inside a count, and once inside exists, so that
 * only ingredients some selected recipe uses are kept.
 */
using PerpetuumSoft.Reporting.DOM;
using System.Data;

using FirebirdSql.Data.FirebirdClient;


namespace FenroNo
{
    public class IngredientListDataProvider : ReportDataProvider
    {
        int folderId;
        DataRow orgRow;
        FbTransaction transaction;
        DataTable dataTable;

        public IngredientListDataProvider(Document document, FbTransaction transaction) : base(document, transaction)
        {
            this.transaction = transaction;

            Parameter paramFolderId = document.Parameters["PARAM1"];
            object objFolderId = paramFolderId == null ? null : paramFolderId.Value;
            // A missing parameter or a value that isn't an int both fall back to
            // SpecItemType.Folder.
            folderId = objFolderId is int ? (int)objFolderId : (int)SpecItemType.Folder;

            Parameter paramOrgId = document.Parameters["PARAM2"];
            object objOrgId = paramOrgId == null ? null : paramOrgId.Value;
            orgRow = objOrgId is int ? DataCache.GetRowById("Organization", (int)objOrgId) :
                DataCache.GetDefaultOrganization();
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
            dataTable = new DataTable();
            // With no organization, the report gets an empty table and no query runs.
            if (orgRow == null)
            {
                return;
            }

            FbCommand command = transaction.Connection.CreateCommand();
            command.Transaction = transaction;

            string folderIdList = string.Empty;

            if (folderId > 0)
                folderIdList = GetFolderIdList(command, folderId);

            // Positive ids filter dishes by the folder and its subfolders. Ids 0, -1 and -2 filter
            // by product type 0, 1 or 2. Ids of -3 and below take types 1 and 2 together.
            string recipeProdFilter = folderId > 0 ? " and dish.FolderId in (" + folderIdList + ")"
                : folderId > -3 ? " and dish.ProductType=" + (-folderId)
                : " and dish.ProductType in (1, 2)";
            string recipeFilter = "from RecipeDetail rd inner join Recipe r on r.Id=rd.RecipeId"
                + " inner join Product dish on dish.Id=r.ProductId"
                + " where rd.ProductId=p.Id and r.OrganizationId=" + orgRow["Id"] + recipeProdFilter;

            // count(distinct r.ProductId) counts dishes, not recipes, so a dish with several
            // recipes using the ingredient counts once. p.Id<>0 leaves out product 0, which recipe
            // detail rows use for text headers.
            command.CommandText = "select p.Id, p.Name, p.Unit, p.Gramm, p.BuyPrice, "
                + "(select count(distinct r.ProductId) " + recipeFilter + ") Entries "
                + "from Product p where p.Id<>0 and exists (select 1 " + recipeFilter + ") "
                + "order by p.Name";
            FbDataAdapter adapter = new FbDataAdapter(command);
            adapter.Fill(dataTable);
        }            
    }
}
