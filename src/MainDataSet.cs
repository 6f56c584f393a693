/*
 * Builds, in one constructor, an in-memory ADO.NET schema of eight related tables and exposes each
 * one through a read-only property. The constructor works in a fixed order. Each table gets its
 * columns, primary key and defaults, and is added to the DataSet. Only then are relations drawn
 * between tables that are already in it. Every relation also creates a foreign-key constraint. Its
 * rules make a delete either cascade to child rows or clear the child's reference to null, so
 * removing one product or folder can reach rows in several other tables.
 */
namespace FenroNo {
   using System;
   using System.Data;
   
   /// <summary>
   /// A DataSet subclass whose only own state is the eight table fields below. They are assigned
   /// once in the constructor, and the properties hand out those same instances.
   /// </summary>
   public class MainDataSet : System.Data.DataSet {
      /// <summary>
      /// Each field holds a table that is also registered in Tables under the name given in the
      /// constructor, so Tables["Product"] and ProductTable reach the same object.
      /// </summary>
      private DataTable productTable;
      private DataTable processTable;
      private DataTable folderTable;
      private DataTable orgTable;
      private DataTable recipeTable;
      private DataTable recipeDetailTable;
      private DataTable planMenuTable;
      private DataTable planDetailTable;
      
      /// <summary>
      /// The whole schema is defined here, and the step order matters. Relations.Add needs both the
      /// parent and the child table to belong to this DataSet already, so each relation follows the
      /// Tables.Add calls of its two tables.
      /// </summary>
      public MainDataSet() {
         // Paired with EndInit as the constructor's last step, bracketing the whole schema build.
         this.BeginInit();
         
         folderTable = new DataTable("Folder");
         System.Data.DataColumn folderTable_Id;
         // The Id columns of Folder, Product, Process and Organization keep the default
         // AutoIncrementSeed of 0 and step of 1. The first row added to each of these tables gets
         // Id 0, the next 1, and so on.
         folderTable_Id = folderTable.Columns.Add("Id", typeof(int));
         folderTable_Id.AutoIncrement = true;
         // The primary key makes Id unique and non-null, and lets Rows.Find look up a folder by
         // its Id.
         this.folderTable.PrimaryKey = new DataColumn[] {folderTable_Id};
         System.Data.DataColumn folderTable_ParentId;
         // ParentId allows null. A null marks a folder with no parent, because the self-relation
         // below checks only non-null values against existing Ids.
         folderTable_ParentId = folderTable.Columns.Add("ParentId", typeof(int));
         System.Data.DataColumn folderTable_Dry;
         folderTable_Dry = folderTable.Columns.Add("Dry", typeof(bool));
         // Defaults are copied into each row made by NewRow, so a new folder starts with all four
         // flags false without the caller setting them.
         folderTable_Dry.DefaultValue = false;
         System.Data.DataColumn folderTable_Grease;
         folderTable_Grease = folderTable.Columns.Add("Grease", typeof(bool));
         folderTable_Grease.DefaultValue = false;
         System.Data.DataColumn folderTable_Suger;
         folderTable_Suger = folderTable.Columns.Add("Suger", typeof(bool));
         folderTable_Suger.DefaultValue = false;
         System.Data.DataColumn folderTable_Salt;
         folderTable_Salt = folderTable.Columns.Add("Salt", typeof(bool));
         folderTable_Salt.DefaultValue = false;
         System.Data.DataColumn folderTable_Gerber;
         // These numeric columns still allow null. The defaults 80, 0.9 and 1 apply only when a
         // row is created without a value for them.
         folderTable_Gerber = folderTable.Columns.Add("Gerber", typeof(double));
         folderTable_Gerber.DefaultValue = 80D;
         System.Data.DataColumn folderTable_DryK;
         folderTable_DryK = folderTable.Columns.Add("DryK", typeof(double));
         folderTable_DryK.DefaultValue = 0.9D;
         System.Data.DataColumn folderTable_SaltMax;
         folderTable_SaltMax = folderTable.Columns.Add("SaltMax", typeof(double));
         folderTable_SaltMax.DefaultValue = 1D;
         System.Data.DataColumn folderTable_ProductType;
         folderTable_ProductType = folderTable.Columns.Add("ProductType", typeof(int));
         folderTable_ProductType.DefaultValue = 0;
         System.Data.DataColumn folderTable_BioSanpin;
         // No MaxLength is set, so unlike Product.Name this text column takes strings of any
         // length.
         folderTable_BioSanpin = folderTable.Columns.Add("BioSanpin", typeof(string));
         folderTable_BioSanpin.DefaultValue = "1.9.15.";
         // Folder must be in Tables before its self-relation is created, since both ends of that
         // relation are this table.
         this.Tables.Add(folderTable);
         System.Data.DataRelation folderTable_FolderRelation;
         // Ties ParentId to Id in the same table, forming a folder tree. While constraints are
         // enforced, setting ParentId to a value that is not an existing folder Id throws.
         folderTable_FolderRelation = this.Relations.Add("FK_Folder_Folder", new System.Data.DataColumn[] {
                        folderTable_Id}, new System.Data.DataColumn[] {
                        folderTable_ParentId}, true);
         // Changing a folder's Id, say from 3 to 7, rewrites ParentId 3 to 7 in its direct
         // subfolders.
         folderTable_FolderRelation.ChildKeyConstraint.UpdateRule = System.Data.Rule.Cascade;
         // Deleting a folder deletes its subfolders, and each of those deletes its own, so a whole
         // branch goes. The "Product" relation below extends the same delete to the products in
         // every removed folder.
         folderTable_FolderRelation.ChildKeyConstraint.DeleteRule = System.Data.Rule.Cascade;
         // With AcceptRejectRule.None, AcceptChanges or RejectChanges on a parent row does not
         // carry over to its child rows. Every relation in this constructor repeats this setting.
         folderTable_FolderRelation.ChildKeyConstraint.AcceptRejectRule = System.Data.AcceptRejectRule.None;
         
         productTable = new DataTable("Product");
         System.Data.DataColumn productTable_Id;
         productTable_Id = productTable.Columns.Add("Id", typeof(int));
         productTable_Id.AutoIncrement = true;
         this.productTable.PrimaryKey = new DataColumn[] {productTable_Id};
         System.Data.DataColumn productTable_FolderId;
         // FolderId allows null. A product with a null FolderId sits outside the folder tree and
         // is not reached by folder deletes.
         productTable_FolderId = productTable.Columns.Add("FolderId", typeof(int));
         System.Data.DataColumn productTable_Name;
         productTable_Name = productTable.Columns.Add("Name", typeof(string));
         // MaxLength is checked on assignment: storing a name longer than 255 characters throws
         // instead of truncating.
         productTable_Name.MaxLength = 255;
         productTable_Name.DefaultValue = "";
         // With a default of "" and nulls refused, a new row passes the non-null check even if
         // Name is never set. An explicit DBNull is rejected.
         productTable_Name.AllowDBNull = false;
         System.Data.DataColumn productTable_State;
         // Each numeric column from here to BuyPrice pairs a default with AllowDBNull false. A
         // fresh product row is therefore complete (State 1, Gramm 1000, the rest 0), and readers
         // need no DBNull check.
         productTable_State = productTable.Columns.Add("State", typeof(int));
         productTable_State.DefaultValue = 1;
         productTable_State.AllowDBNull = false;
         System.Data.DataColumn productTable_White;
         productTable_White = productTable.Columns.Add("White", typeof(double));
         productTable_White.DefaultValue = 0D;
         productTable_White.AllowDBNull = false;
         System.Data.DataColumn productTable_Grease;
         productTable_Grease = productTable.Columns.Add("Grease", typeof(double));
         productTable_Grease.DefaultValue = 0D;
         productTable_Grease.AllowDBNull = false;
         System.Data.DataColumn productTable_Ch;
         productTable_Ch = productTable.Columns.Add("Ch", typeof(double));
         productTable_Ch.DefaultValue = 0D;
         productTable_Ch.AllowDBNull = false;
         System.Data.DataColumn productTable_Dry;
         productTable_Dry = productTable.Columns.Add("Dry", typeof(double));
         productTable_Dry.DefaultValue = 0D;
         productTable_Dry.AllowDBNull = false;
         System.Data.DataColumn productTable_Suger;
         productTable_Suger = productTable.Columns.Add("Suger", typeof(double));
         productTable_Suger.DefaultValue = 0D;
         productTable_Suger.AllowDBNull = false;
         System.Data.DataColumn productTable_Fat;
         productTable_Fat = productTable.Columns.Add("Fat", typeof(double));
         productTable_Fat.DefaultValue = 0D;
         productTable_Fat.AllowDBNull = false;
         System.Data.DataColumn productTable_Salt;
         productTable_Salt = productTable.Columns.Add("Salt", typeof(double));
         productTable_Salt.DefaultValue = 0D;
         productTable_Salt.AllowDBNull = false;
         System.Data.DataColumn productTable_Alko;
         productTable_Alko = productTable.Columns.Add("Alko", typeof(double));
         productTable_Alko.DefaultValue = 0D;
         productTable_Alko.AllowDBNull = false;
         System.Data.DataColumn productTable_Unit;
         // Unit is the one product column here that has a default yet still allows null. Its
         // MaxLength of 15 rejects longer strings on assignment.
         productTable_Unit = productTable.Columns.Add("Unit", typeof(string));
         productTable_Unit.MaxLength = 15;
         productTable_Unit.DefaultValue = "кг";
         System.Data.DataColumn productTable_Gramm;
         productTable_Gramm = productTable.Columns.Add("Gramm", typeof(double));
         productTable_Gramm.DefaultValue = 1000D;
         productTable_Gramm.AllowDBNull = false;
         System.Data.DataColumn productTable_BuyPrice;
         productTable_BuyPrice = productTable.Columns.Add("BuyPrice", typeof(double));
         productTable_BuyPrice.DefaultValue = 0D;
         productTable_BuyPrice.AllowDBNull = false;
         // Product must be in Tables before the "Product" relation to Folder is built further
         // down.
         this.Tables.Add(productTable);
         
         processTable = new DataTable("Process");
         System.Data.DataColumn processTable_Id;
         processTable_Id = processTable.Columns.Add("Id", typeof(int));
         processTable_Id.AutoIncrement = true;
         this.processTable.PrimaryKey = new DataColumn[] {processTable_Id};
         System.Data.DataColumn processTable_ProductId;
         // Links each process row to a product through FK_Product_Process. Null is allowed, which
         // leaves a process attached to no product.
         processTable_ProductId = processTable.Columns.Add("ProductId", typeof(int));
         System.Data.DataColumn processTable_Name;
         processTable_Name = processTable.Columns.Add("Name", typeof(string));
         // The limit of 50 characters is shorter than Product.Name's, and the default text fills
         // Name on every new process row.
         processTable_Name.MaxLength = 50;
         processTable_Name.DefaultValue = "Новая обработка";
         processTable_Name.AllowDBNull = false;
         System.Data.DataColumn processTable_ColdProc;
         // ColdProc through Ch follow the product pattern: default 0 with nulls refused, so
         // arithmetic on a new row sees zeros.
         processTable_ColdProc = processTable.Columns.Add("ColdProc", typeof(double));
         processTable_ColdProc.DefaultValue = 0D;
         processTable_ColdProc.AllowDBNull = false;
         System.Data.DataColumn processTable_HotProc;
         processTable_HotProc = processTable.Columns.Add("HotProc", typeof(double));
         processTable_HotProc.DefaultValue = 0D;
         processTable_HotProc.AllowDBNull = false;
         System.Data.DataColumn processTable_FinalProc;
         processTable_FinalProc = processTable.Columns.Add("FinalProc", typeof(double));
         processTable_FinalProc.DefaultValue = 0D;
         processTable_FinalProc.AllowDBNull = false;
         System.Data.DataColumn processTable_White;
         processTable_White = processTable.Columns.Add("White", typeof(double));
         processTable_White.DefaultValue = 0D;
         processTable_White.AllowDBNull = false;
         System.Data.DataColumn processTable_Grease;
         processTable_Grease = processTable.Columns.Add("Grease", typeof(double));
         processTable_Grease.DefaultValue = 0D;
         processTable_Grease.AllowDBNull = false;
         System.Data.DataColumn processTable_Ch;
         processTable_Ch = processTable.Columns.Add("Ch", typeof(double));
         processTable_Ch.DefaultValue = 0D;
         processTable_Ch.AllowDBNull = false;
         System.Data.DataColumn processTable_IsDefault;
         // IsDefault starts false and allows null. No constraint in this schema limits how many
         // rows carry true.
         processTable_IsDefault = processTable.Columns.Add("IsDefault", typeof(bool));
         processTable_IsDefault.DefaultValue = false;
         // Process is added before the relations below, since FK_Product_Process needs both
         // Product and Process in this DataSet.
         this.Tables.Add(processTable);
         System.Data.DataRelation productTable_FolderRelation;
         // The relation named "Product" links Folder.Id to Product.FolderId. Deleting a folder
         // deletes its products, and renumbering a folder rewrites their FolderId.
         productTable_FolderRelation = this.Relations.Add("Product", new System.Data.DataColumn[] {
                        folderTable_Id}, new System.Data.DataColumn[] {
                        productTable_FolderId}, true);
         productTable_FolderRelation.ChildKeyConstraint.UpdateRule = System.Data.Rule.Cascade;
         productTable_FolderRelation.ChildKeyConstraint.DeleteRule = System.Data.Rule.Cascade;
         productTable_FolderRelation.ChildKeyConstraint.AcceptRejectRule = System.Data.AcceptRejectRule.None;
         System.Data.DataRelation processTable_ProcessRelation;
         // Makes processes children of products: deleting product 5 deletes every process with
         // ProductId 5. Together with FK_Product_Recipe and the SetNull relations further down,
         // one product delete also removes its recipes and their lines. It also nulls references
         // to that product and its processes in other lines.
         processTable_ProcessRelation = this.Relations.Add("FK_Product_Process", new System.Data.DataColumn[] {
                        productTable_Id}, new System.Data.DataColumn[] {
                        processTable_ProductId}, true);
         processTable_ProcessRelation.ChildKeyConstraint.UpdateRule = System.Data.Rule.Cascade;
         processTable_ProcessRelation.ChildKeyConstraint.DeleteRule = System.Data.Rule.Cascade;
         processTable_ProcessRelation.ChildKeyConstraint.AcceptRejectRule = System.Data.AcceptRejectRule.None;
         
         orgTable = new DataTable("Organization");
         System.Data.DataColumn orgTable_Id;
         orgTable_Id = orgTable.Columns.Add("Id", typeof(int));
         orgTable_Id.AutoIncrement = true;
         this.orgTable.PrimaryKey = new DataColumn[] {orgTable_Id};
         System.Data.DataColumn orgTable_IsDefault;
         orgTable_IsDefault = orgTable.Columns.Add("IsDefault", typeof(bool));
         orgTable_IsDefault.DefaultValue = false;
         System.Data.DataColumn orgTable_JobTitle4;
         orgTable_JobTitle4 = orgTable.Columns.Add("JobTitle4", typeof(string));
         orgTable_JobTitle4.DefaultValue = "Ответственный за оформление ТТК";
         // Organization is added here, but its two relations can be created only after Recipe and
         // PlanMenu exist.
         this.Tables.Add(orgTable);
         
         recipeTable = new DataTable("Recipe");
         System.Data.DataColumn recipeTable_Id;
         recipeTable_Id = recipeTable.Columns.Add("Id", typeof(int));
         recipeTable_Id.AutoIncrement = true;
         // Unlike Folder, Product, Process and Organization, the Recipe Id counter is seeded at 1,
         // so the first recipe gets Id 1.
         recipeTable_Id.AutoIncrementSeed = 1;
         this.recipeTable.PrimaryKey = new DataColumn[] {recipeTable_Id};
         System.Data.DataColumn recipeTable_IsDefault;
         recipeTable_IsDefault = recipeTable.Columns.Add("IsDefault", typeof(bool));
         recipeTable_IsDefault.DefaultValue = false;
         System.Data.DataColumn recipeTable_RecipeDate;
         recipeTable_RecipeDate = recipeTable.Columns.Add("RecipeDate", typeof(System.DateTime));
         // DateTime.Today is read once, when this constructor runs, and stored as a fixed default.
         // Rows created on a later day still get that first date unless RecipeDate is set.
         recipeTable_RecipeDate.DefaultValue = System.DateTime.Today;
         System.Data.DataColumn recipeTable_Number;
         recipeTable_Number = recipeTable.Columns.Add("Number", typeof(int));
         // A second auto-increment column with its own counter starting at 1, advancing separately
         // from Id. It has no unique constraint, so the schema does not stop two recipes from
         // sharing a Number.
         recipeTable_Number.AutoIncrement = true;
         recipeTable_Number.AutoIncrementSeed = 1;
         System.Data.DataColumn recipeTable_Price;
         recipeTable_Price = recipeTable.Columns.Add("Price", typeof(double));
         recipeTable_Price.DefaultValue = 0D;
         recipeTable_Price.AllowDBNull = false;
         System.Data.DataColumn recipeTable_Total;
         recipeTable_Total = recipeTable.Columns.Add("Total", typeof(double));
         recipeTable_Total.AllowDBNull = false;
         recipeTable_Total.DefaultValue = 0D;
         System.Data.DataColumn recipeTable_ProductTotal;
         recipeTable_ProductTotal = recipeTable.Columns.Add("ProductTotal", typeof(string));
         recipeTable_ProductTotal.AllowDBNull = false;
         recipeTable_ProductTotal.DefaultValue = 0D;
         System.Data.DataColumn recipeTable_ProductId;
         // Ties a recipe to one product through FK_Product_Recipe. Deleting that product deletes
         // the recipe, and then, through FK_Recipe_RecipeDetail, its lines.
         recipeTable_ProductId = recipeTable.Columns.Add("ProductId", typeof(int));
         System.Data.DataColumn recipeTable_OrganizationId;
         recipeTable_OrganizationId = recipeTable.Columns.Add("OrganizationId", typeof(int));
         // Null once the referenced row is deleted: the relation's delete rule is SetNull.
         recipeTable_OrganizationId.AllowDBNull = true;
         // While constraints are enforced, a recipe keeping the default OrganizationId of 1 can
         // only be added if an Organization row with Id 1 exists.
         recipeTable_OrganizationId.DefaultValue = 1;
         // Recipe is added before FK_Product_Recipe, whose parent table Product is already in
         // Tables.
         this.Tables.Add(recipeTable);
         System.Data.DataRelation recipeTable_ProductRelation;
         recipeTable_ProductRelation = this.Relations.Add("FK_Product_Recipe", new System.Data.DataColumn[] {
                        productTable_Id}, new System.Data.DataColumn[] {
                        recipeTable_ProductId}, true);
         recipeTable_ProductRelation.ChildKeyConstraint.UpdateRule = System.Data.Rule.Cascade;
         recipeTable_ProductRelation.ChildKeyConstraint.DeleteRule = System.Data.Rule.Cascade;
         recipeTable_ProductRelation.ChildKeyConstraint.AcceptRejectRule = System.Data.AcceptRejectRule.None;
         
         recipeDetailTable = new DataTable("RecipeDetail");
         System.Data.DataColumn recipeDetailTable_Id;
         recipeDetailTable_Id = recipeDetailTable.Columns.Add("Id", typeof(int));
         recipeDetailTable_Id.AutoIncrement = true;
         recipeDetailTable_Id.AutoIncrementSeed = 1;
         this.recipeDetailTable.PrimaryKey = new DataColumn[] {recipeDetailTable_Id};
         System.Data.DataColumn recipeDetailTable_RecipeId;
         // The line's owning recipe. The relation that enforces it is created only after
         // PlanDetail, once all tables are in place.
         recipeDetailTable_RecipeId = recipeDetailTable.Columns.Add("RecipeId", typeof(int));
         System.Data.DataColumn recipeDetailTable_ProductId;
         recipeDetailTable_ProductId = recipeDetailTable.Columns.Add("ProductId", typeof(int));
         // The default 0 points a new line at the product with Id 0, which, given Product's seed
         // of 0, is the first product ever added. While constraints are enforced, adding a line
         // that keeps 0 fails if no such product exists.
         recipeDetailTable_ProductId.DefaultValue = 0;
         // Null once the referenced row is deleted: the relation's delete rule is SetNull.
         recipeDetailTable_ProductId.AllowDBNull = true;
         System.Data.DataColumn recipeDetailTable_ProcessId;
         recipeDetailTable_ProcessId = recipeDetailTable.Columns.Add("ProcessId", typeof(int));
         // The same holds for ProcessId: a new line keeping 0 must match an existing process Id,
         // and the first process added gets 0.
         recipeDetailTable_ProcessId.DefaultValue = 0;
         // Null once the referenced row is deleted: the relation's delete rule is SetNull.
         recipeDetailTable_ProcessId.AllowDBNull = true;
         System.Data.DataColumn recipeDetailTable_NettoFlag;
         recipeDetailTable_NettoFlag = recipeDetailTable.Columns.Add("NettoFlag", typeof(bool));
         // The three flags start as true, true and false on each new line. Unlike the quantity
         // columns below, they still accept null.
         recipeDetailTable_NettoFlag.DefaultValue = true;
         System.Data.DataColumn recipeDetailTable_TotalFlag;
         recipeDetailTable_TotalFlag = recipeDetailTable.Columns.Add("TotalFlag", typeof(bool));
         recipeDetailTable_TotalFlag.DefaultValue = true;
         System.Data.DataColumn recipeDetailTable_SemiFlag;
         recipeDetailTable_SemiFlag = recipeDetailTable.Columns.Add("SemiFlag", typeof(bool));
         recipeDetailTable_SemiFlag.DefaultValue = false;
         System.Data.DataColumn recipeDetailTable_Brutto;
         // Brutto, Netto and Total refuse null and start at 0, so sums over a recipe's lines can
         // read them without DBNull checks.
         recipeDetailTable_Brutto = recipeDetailTable.Columns.Add("Brutto", typeof(double));
         recipeDetailTable_Brutto.DefaultValue = 0D;
         recipeDetailTable_Brutto.AllowDBNull = false;
         System.Data.DataColumn recipeDetailTable_Netto;
         recipeDetailTable_Netto = recipeDetailTable.Columns.Add("Netto", typeof(double));
         recipeDetailTable_Netto.DefaultValue = 0D;
         recipeDetailTable_Netto.AllowDBNull = false;
         System.Data.DataColumn recipeDetailTable_Total;
         recipeDetailTable_Total = recipeDetailTable.Columns.Add("Total", typeof(double));
         recipeDetailTable_Total.DefaultValue = 0D;
         recipeDetailTable_Total.AllowDBNull = false;
         System.Data.DataColumn recipeDetailTable_OrderNumber;
         recipeDetailTable_OrderNumber = recipeDetailTable.Columns.Add("OrderNumber", typeof(int));
         recipeDetailTable_OrderNumber.AutoIncrement = true;
         recipeDetailTable_OrderNumber.AutoIncrementStep = 1;
         recipeDetailTable_OrderNumber.AutoIncrementSeed = 1;
         // Refusing null does not get in the way of the counter: each new row already carries the
         // next number.
         recipeDetailTable_OrderNumber.AllowDBNull = false;
         System.Data.DataColumn recipeDetailTable_Text;
         recipeDetailTable_Text = recipeDetailTable.Columns.Add("Text", typeof(string));
         recipeDetailTable_Text.DefaultValue = "";
         // RecipeDetail is added without relations. Its four relations are created after
         // PlanDetail is in Tables.
         this.Tables.Add(recipeDetailTable);
         
         planMenuTable = new DataTable("PlanMenu");
         System.Data.DataColumn planMenuTable_Id;
         planMenuTable_Id = planMenuTable.Columns.Add("Id", typeof(int));
         planMenuTable_Id.AutoIncrement = true;
         planMenuTable_Id.AutoIncrementSeed = 1;
         this.planMenuTable.PrimaryKey = new DataColumn[] {planMenuTable_Id};
         System.Data.DataColumn planMenuTable_PlanDate;
         planMenuTable_PlanDate = planMenuTable.Columns.Add("PlanDate", typeof(System.DateTime));
         // As with RecipeDate, the default date is fixed when the constructor runs.
         planMenuTable_PlanDate.DefaultValue = System.DateTime.Today;
         System.Data.DataColumn planMenuTable_Number;
         planMenuTable_Number = planMenuTable.Columns.Add("Number", typeof(int));
         // Its own counter from 1, independent of Id, with no unique constraint on the values.
         planMenuTable_Number.AutoIncrement = true;
         planMenuTable_Number.AutoIncrementSeed = 1;
         System.Data.DataColumn planMenuTable_Amount;
         planMenuTable_Amount = planMenuTable.Columns.Add("Amount", typeof(double));
         planMenuTable_Amount.AllowDBNull = false;
         planMenuTable_Amount.DefaultValue = 0D;
         System.Data.DataColumn planMenuTable_OrganizationId;
         planMenuTable_OrganizationId = planMenuTable.Columns.Add("OrganizationId", typeof(int));
         // Null once the referenced row is deleted: the relation's delete rule is SetNull.
         planMenuTable_OrganizationId.AllowDBNull = true;
         // While constraints are enforced, a plan menu keeping the default 1 needs an Organization
         // row with Id 1.
         planMenuTable_OrganizationId.DefaultValue = 1;
         this.Tables.Add(planMenuTable);
         
         planDetailTable = new DataTable("PlanDetail");
         System.Data.DataColumn planDetailTable_Id;
         planDetailTable_Id = planDetailTable.Columns.Add("Id", typeof(int));
         planDetailTable_Id.AutoIncrement = true;
         planDetailTable_Id.AutoIncrementSeed = 1;
         this.planDetailTable.PrimaryKey = new DataColumn[] {planDetailTable_Id};
         System.Data.DataColumn planDetailTable_PlanMenuId;
         // Links a plan line to its menu through FK_PlanMenu_PlanDetail. Deleting the menu deletes
         // its lines.
         planDetailTable_PlanMenuId = planDetailTable.Columns.Add("PlanMenuId", typeof(int));
         System.Data.DataColumn planDetailTable_ProductId;
         planDetailTable_ProductId = planDetailTable.Columns.Add("ProductId", typeof(int));
         // The default 0 again refers to the product with Id 0, the first one added to Product.
         planDetailTable_ProductId.DefaultValue = 0;
         // Null once the referenced row is deleted: the relation's delete rule is SetNull.
         planDetailTable_ProductId.AllowDBNull = true;
         System.Data.DataColumn planDetailTable_Cost;
         planDetailTable_Cost = planDetailTable.Columns.Add("Cost", typeof(double));
         planDetailTable_Cost.DefaultValue = 0D;
         planDetailTable_Cost.AllowDBNull = false;
         System.Data.DataColumn planDetailTable_Price;
         planDetailTable_Price = planDetailTable.Columns.Add("Price", typeof(double));
         planDetailTable_Price.DefaultValue = 0D;
         planDetailTable_Price.AllowDBNull = false;
         System.Data.DataColumn planDetailTable_Number;
         // Number here is a double defaulting to 0, not an auto-increment counter like
         // PlanMenu.Number.
         planDetailTable_Number = planDetailTable.Columns.Add("Number", typeof(double));
         planDetailTable_Number.DefaultValue = 0D;
         planDetailTable_Number.AllowDBNull = false;
         System.Data.DataColumn planDetailTable_Amount;
         planDetailTable_Amount = planDetailTable.Columns.Add("Amount", typeof(double));
         planDetailTable_Amount.DefaultValue = 0D;
         planDetailTable_Amount.AllowDBNull = false;
         System.Data.DataColumn planDetailTable_OrderNumber;
         planDetailTable_OrderNumber = planDetailTable.Columns.Add("OrderNumber", typeof(int));
         // Works like RecipeDetail.OrderNumber: one sequence from 1 across all plan lines, not one
         // per menu.
         planDetailTable_OrderNumber.AutoIncrement = true;
         planDetailTable_OrderNumber.AutoIncrementStep = 1;
         planDetailTable_OrderNumber.AutoIncrementSeed = 1;
         planDetailTable_OrderNumber.AllowDBNull = false;
         // All eight tables are now in Tables, so the remaining relations may reference any of
         // them.
         this.Tables.Add(planDetailTable);
         System.Data.DataRelation recipeDetailTable_RecipeRelation;
         // Deleting a recipe deletes all its lines, and changing a recipe Id rewrites RecipeId in
         // those lines.
         recipeDetailTable_RecipeRelation = this.Relations.Add("FK_Recipe_RecipeDetail", new System.Data.DataColumn[] {
                        recipeTable_Id}, new System.Data.DataColumn[] {
                        recipeDetailTable_RecipeId}, true);
         recipeDetailTable_RecipeRelation.ChildKeyConstraint.UpdateRule = System.Data.Rule.Cascade;
         recipeDetailTable_RecipeRelation.ChildKeyConstraint.DeleteRule = System.Data.Rule.Cascade;
         recipeDetailTable_RecipeRelation.ChildKeyConstraint.AcceptRejectRule = System.Data.AcceptRejectRule.None;
         System.Data.DataRelation recipeTable_OrganizationRelation;
         // Renumbering an organization rewrites OrganizationId in its recipes. Deleting it keeps
         // those recipes with a null OrganizationId.
         recipeTable_OrganizationRelation = this.Relations.Add("FK_Organization_Recipe", new System.Data.DataColumn[] {
                        orgTable_Id}, new System.Data.DataColumn[] {
                        recipeTable_OrganizationId}, true);
         recipeTable_OrganizationRelation.ChildKeyConstraint.UpdateRule = System.Data.Rule.Cascade;
         recipeTable_OrganizationRelation.ChildKeyConstraint.DeleteRule = System.Data.Rule.SetNull;
         recipeTable_OrganizationRelation.ChildKeyConstraint.AcceptRejectRule = System.Data.AcceptRejectRule.None;
         System.Data.DataRelation recipeDetailTable_ProductRelation;
         // Deleting product 5 leaves lines that used it as an ingredient in place with a null
         // ProductId. Recipes whose own ProductId is 5 are deleted instead, by FK_Product_Recipe.
         recipeDetailTable_ProductRelation = this.Relations.Add("FK_Product_RecipeDetail", new System.Data.DataColumn[] {
                        productTable_Id}, new System.Data.DataColumn[] {
                        recipeDetailTable_ProductId}, true);
         recipeDetailTable_ProductRelation.ChildKeyConstraint.UpdateRule = System.Data.Rule.Cascade;
         recipeDetailTable_ProductRelation.ChildKeyConstraint.DeleteRule = System.Data.Rule.SetNull;
         recipeDetailTable_ProductRelation.ChildKeyConstraint.AcceptRejectRule = System.Data.AcceptRejectRule.None;
         System.Data.DataRelation recipeDetailTable_ProcessRelation;
         // Deleting a process nulls ProcessId in the lines that used it. Because a product delete
         // cascades to its processes, it nulls both ProductId and ProcessId on lines that referred
         // to either.
         recipeDetailTable_ProcessRelation = this.Relations.Add("FK_Process_RecipeDetail", new System.Data.DataColumn[] {
                        processTable_Id}, new System.Data.DataColumn[] {
                        recipeDetailTable_ProcessId}, true);
         recipeDetailTable_ProcessRelation.ChildKeyConstraint.UpdateRule = System.Data.Rule.Cascade;
         recipeDetailTable_ProcessRelation.ChildKeyConstraint.DeleteRule = System.Data.Rule.SetNull;
         recipeDetailTable_ProcessRelation.ChildKeyConstraint.AcceptRejectRule = System.Data.AcceptRejectRule.None;
         System.Data.DataRelation planDetailTable_PlanMenuRelation;
         // Cascade in both directions: deleting a plan menu deletes its lines, and changing its Id
         // rewrites PlanMenuId in them.
         planDetailTable_PlanMenuRelation = this.Relations.Add("FK_PlanMenu_PlanDetail", new System.Data.DataColumn[] {
                        planMenuTable_Id}, new System.Data.DataColumn[] {
                        planDetailTable_PlanMenuId}, true);
         planDetailTable_PlanMenuRelation.ChildKeyConstraint.UpdateRule = System.Data.Rule.Cascade;
         planDetailTable_PlanMenuRelation.ChildKeyConstraint.DeleteRule = System.Data.Rule.Cascade;
         planDetailTable_PlanMenuRelation.ChildKeyConstraint.AcceptRejectRule = System.Data.AcceptRejectRule.None;
         System.Data.DataRelation planMenuTable_OrganizationRelation;
         // Same rules as FK_Organization_Recipe: plan menus survive an organization delete with a
         // null OrganizationId.
         planMenuTable_OrganizationRelation = this.Relations.Add("FK_Organization_PlanMenu", new System.Data.DataColumn[] {
                        orgTable_Id}, new System.Data.DataColumn[] {
                        planMenuTable_OrganizationId}, true);
         planMenuTable_OrganizationRelation.ChildKeyConstraint.UpdateRule = System.Data.Rule.Cascade;
         planMenuTable_OrganizationRelation.ChildKeyConstraint.DeleteRule = System.Data.Rule.SetNull;
         planMenuTable_OrganizationRelation.ChildKeyConstraint.AcceptRejectRule = System.Data.AcceptRejectRule.None;
         System.Data.DataRelation planDetailTable_ProductRelationPD;
         // Deleting a product leaves plan lines in place with a null ProductId rather than
         // removing them.
         planDetailTable_ProductRelationPD = this.Relations.Add("FK_Product_PlanDetail", new System.Data.DataColumn[] {
                        productTable_Id}, new System.Data.DataColumn[] {
                        planDetailTable_ProductId}, true);
         planDetailTable_ProductRelationPD.ChildKeyConstraint.UpdateRule = System.Data.Rule.Cascade;
         planDetailTable_ProductRelationPD.ChildKeyConstraint.DeleteRule = System.Data.Rule.SetNull;
         planDetailTable_ProductRelationPD.ChildKeyConstraint.AcceptRejectRule = System.Data.AcceptRejectRule.None;
         
         // Closes the BeginInit from the start of the constructor, once every table and relation
         // has been added.
         this.EndInit();
      }
      
      /// <summary>
      /// The backing field is assigned only in the constructor, so every call returns the same
      /// table instance for the life of this DataSet.
      /// </summary>
      public DataTable ProductTable {
         get {
            return this.productTable;
         }
      }
      
      public DataTable ProcessTable {
         get {
            return this.processTable;
         }
      }
      
      public DataTable FolderTable {
         get {
            return this.folderTable;
         }
      }
      
      public DataTable OrgTable {
         get {
            return this.orgTable;
         }
      }
      
      public DataTable RecipeTable {
         get {
            return this.recipeTable;
         }
      }
      
      public DataTable RecipeDetailTable {
         get {
            return this.recipeDetailTable;
         }
      }

      public DataTable PlanMenuTable {
         get {
            return this.planMenuTable;
         }
      }
      
      /// <summary>
      /// PlanDetail rows belong to PlanMenu rows through FK_PlanMenu_PlanDetail, so GetChildRows on
      /// that relation yields one menu's lines.
      /// </summary>
      public DataTable PlanDetailTable {
         get {
            return this.planDetailTable;
         }
      }
      
   }
}
