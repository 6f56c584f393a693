/*
 * Builds an in-memory copy of the database tables: ten typed table classes, plus RESU and RIGHTS,
 * whose columns are added directly in the constructor. Every table gets its columns through
 * FBDataTable.AddColumns, which also makes ID the primary key. The constructor then links tables
 * by ID with relations. Key changes always cascade to children, and deletions cascade in every
 * relation but one. The row classes read and write columns by name and cast to a fixed type, so
 * their property types must match the AddColumns calls of their table.
 */
using System;
using System.Collections;
using System.Data;

namespace FenroNo
{
    /// <summary>
    /// Набор данных рабочей базы Firebird: таблицы с именами и столбцами таблиц базы (как их
    /// читают и пишут адаптеры FBDataSetTableAdapters) и связи между ними. Связи владельца и
    /// подчинённых записей удаляют подчинённые записи вместе с владельцем.
    /// </summary>
    public class FBDataSet : DataSet
    {
        /// <summary>
        /// Each table property is assigned once, inside the same constructor expression that adds
        /// the table to Tables, so the property and its entry in Tables are one object.
        /// </summary>
        public FOLDERDataTable FOLDER { get; }
        public PRODUCTDataTable PRODUCT { get; }
        public PROCESSDataTable PROCESS { get; }
        public ORGANIZATIONDataTable ORGANIZATION { get; }
        public RECIPEDataTable RECIPE { get; }
        public RECIPEDETAILDataTable RECIPEDETAIL { get; }
        public PLANMENUDataTable PLANMENU { get; }
        public PLANDETAILDataTable PLANDETAIL { get; }
        public REPORTDataTable REPORT { get; }
        public CONCEPTDataTable CONCEPT { get; }
        /// <summary>
        /// RESU and RIGHTS have no typed table or row class. Their columns are added in the
        /// constructor, and their rows are plain DataRow objects read by column name.
        /// </summary>
        public FBDataTable RESU { get; }
        public FBDataTable RIGHTS { get; }

        public FBDataSet()
        {
            // DataSetName names the set as a whole, for example as the root element when the set
            // is written as XML.
            DataSetName = "FBDataSet";
            // All tables enter Tables before the first AddRelation call, because a relation can
            // only link columns of tables that already belong to this set.
            Tables.Add(FOLDER = new FOLDERDataTable());
            Tables.Add(PRODUCT = new PRODUCTDataTable());
            Tables.Add(PROCESS = new PROCESSDataTable());
            Tables.Add(ORGANIZATION = new ORGANIZATIONDataTable());
            Tables.Add(RECIPE = new RECIPEDataTable());
            Tables.Add(RECIPEDETAIL = new RECIPEDETAILDataTable());
            Tables.Add(PLANMENU = new PLANMENUDataTable());
            Tables.Add(PLANDETAIL = new PLANDETAILDataTable());
            Tables.Add(REPORT = new REPORTDataTable());
            Tables.Add(CONCEPT = new CONCEPTDataTable());
            Tables.Add(RESU = new FBDataTable("RESU"));
            // ID comes in RESU's first call, so this call also makes it the primary key.
            RESU.AddColumns(typeof(int), "ID");
            RESU.AddColumns(typeof(string), "NAME", "PSWD");
            RESU.AddColumns(typeof(short), "ROL");
            Tables.Add(RIGHTS = new FBDataTable("RIGHTS"));
            RIGHTS.AddColumns(typeof(int), "ID", "RESUID");
            RIGHTS.AddColumns(typeof(short), "ENTITY");
            RIGHTS.AddColumns(typeof(int), "CONCEPT");
            // Флаги прав - логические: столбцы-флажки таблицы прав привязаны к ним напрямую.
            RIGHTS.AddColumns(typeof(bool), "RNEW", "RUPDATE", "RDELETE", "RVIEW", "RPRINT");
            // With DefaultValue false, a row made by NewRow starts with false in each flag rather
            // than DBNull, so a flag of a new row can be cast to bool before anyone sets it. Rows
            // loaded from the database keep their loaded values.
            foreach (string flag in new[] { "RNEW", "RUPDATE", "RDELETE", "RVIEW", "RPRINT" })
                RIGHTS.Columns[flag].DefaultValue = false;

            // The folder tree hangs on this self-relation. Deleting a folder deletes its
            // subfolders in turn, and through the next relations their products, those products'
            // processes and recipes, and the recipes' lines. A top-level folder needs DBNull in
            // PARENTID, since a non-null PARENTID must match the ID of a folder in the table while
            // constraints are enforced.
            AddRelation("FK_FOLDER_FOLDER", FOLDER, FOLDER, "PARENTID", Rule.Cascade);
            AddRelation("FK_FOLDER_PRODUCT", FOLDER, PRODUCT, "FOLDERID", Rule.Cascade);
            AddRelation("FK_PRODUCT_PROCESS", PRODUCT, PROCESS, "PRODUCTID", Rule.Cascade);
            AddRelation("FK_PRODUCT_RECIPE", PRODUCT, RECIPE, "PRODUCTID", Rule.Cascade);
            // RECIPEDETAIL has two parents: the recipe named in RECIPEID owns the line and takes
            // it along on delete, while the relation below only checks PRODUCTID.
            AddRelation("FK_RECIPE_RECIPEDETAIL", RECIPE, RECIPEDETAIL, "RECIPEID", Rule.Cascade);
            // Ингредиент в чужой рецептуре не принадлежит ей: пока он в составе, его не удалить.
            AddRelation("FK_PRODUCT_RECIPEDETAIL", PRODUCT, RECIPEDETAIL, "PRODUCTID", Rule.None);
            // Deleting a PLANMENU row also marks each PLANDETAIL row with that PLANMENUID as
            // deleted.
            AddRelation("FK_PLANMENU_PLANDETAIL", PLANMENU, PLANDETAIL, "PLANMENUID", Rule.Cascade);
            // Rights rows go with the RESU row whose ID is in their RESUID.
            AddRelation("FK_RESU_RIGHTS", RESU, RIGHTS, "RESUID", Rule.Cascade);
        }

        /// <summary>
        /// Relates parent.ID to the named child column. Relations.Add also creates the foreign key
        /// constraint that ChildKeyConstraint returns, so the rules set below apply to it. The call
        /// throws if the parent has no ID column, if the child lacks the named column, or if name
        /// is already used in Relations.
        /// </summary>
        private void AddRelation(string name, DataTable parent, DataTable child, string childColumn, Rule deleteRule)
        {
            DataRelation relation = Relations.Add(name, parent.Columns["ID"], child.Columns[childColumn]);
            // Key changes always cascade: changing a parent ID from 5 to 7 rewrites 5 to 7 in the
            // key column of each of its child rows.
            relation.ChildKeyConstraint.UpdateRule = Rule.Cascade;
            // Cascade removes the child rows with their parent. None makes deleting a parent that
            // still has children throw.
            relation.ChildKeyConstraint.DeleteRule = deleteRule;
            // With AcceptRejectRule.None, AcceptChanges or RejectChanges on a parent row is not
            // passed on to its children. A child's pending insert, edit or delete therefore stays
            // pending until the child's own table is accepted or saved, for example by its table
            // adapter's UpdateTable.
            relation.ChildKeyConstraint.AcceptRejectRule = AcceptRejectRule.None;
        }

        /// <summary>
        /// Таблица набора: столбцы с типами, ключ ID.
        /// </summary>
        public class FBDataTable : DataTable
        {
            public FBDataTable()
            {
            }

            public FBDataTable(string tableName) : base(tableName)
            {
            }

            /// <summary>
            /// Adds every name as a column of the one given type, in the given order. A name
            /// already in the table throws DuplicateNameException. Tables call this once per type,
            /// so the column order follows the grouping of the calls, not the order of the database
            /// table.
            /// </summary>
            internal void AddColumns(Type type, params string[] names)
            {
                foreach (string name in names)
                    Columns.Add(name, type);
                // The first call that leaves an ID column in the table makes it the single primary
                // key, which also makes ID unique and non-null. Later calls see a key and keep it.
                // For FOLDER, the first call adds ID and sets the key, and the next five calls
                // only add columns.
                if (PrimaryKey.Length == 0 && Columns.Contains("ID"))
                    PrimaryKey = new[] { Columns["ID"] };
            }
        }

        /// <summary>
        /// Folder table: its rows form a tree through PARENTID and hold products through
        /// PRODUCT.FOLDERID, both under relations created in FBDataSet's constructor.
        /// </summary>
        public class FOLDERDataTable : FBDataTable
        {
            public FOLDERDataTable() : base("FOLDER")
            {
                AddColumns(typeof(int), "ID", "PARENTID", "PRODUCTTYPE", "CUSER", "UUSER", "CODE");
                AddColumns(typeof(string), "NAME", "PRODUCTVIEW", "COLOR", "CONSIST", "TASTE", "KMA", "BGKP", "ECOLI", "SAUREUS",
                    "PROTEUS", "PATOGEN", "REMARK", "SYNID", "BIOSANPIN", "STORECOND");
                // DRY, GREASE, SUGER and SALT are short in FOLDER but double in PRODUCT; each row
                // class casts to its own table's type.
                AddColumns(typeof(short), "DRY", "GREASE", "SUGER", "SALT");
                AddColumns(typeof(double), "GERBER", "DRYK", "SALTMAX");
                AddColumns(typeof(DateTime), "CDATE", "UDATE");
                AddColumns(typeof(Guid), "UID");
            }

            /// <summary>
            /// Returns a detached row, not yet in the table, with each column at its default value
            /// (DBNull unless a DefaultValue is set). The cast holds because NewRowFromBuilder
            /// below builds FOLDERRow.
            /// </summary>
            public FOLDERRow NewFOLDERRow() { return (FOLDERRow)NewRow(); }
            /// <summary>
            /// Rows.Add checks the constraints. DBNull or a duplicate in ID throws, and so does a
            /// PARENTID that names no folder while constraints are enforced.
            /// </summary>
            public void AddFOLDERRow(FOLDERRow row) { Rows.Add(row); }
            /// <summary>
            /// Tells DataTable that this table's rows are FOLDERRow; it pairs with
            /// NewRowFromBuilder, which actually creates them.
            /// </summary>
            protected override Type GetRowType() { return typeof(FOLDERRow); }
            /// <summary>
            /// DataTable calls this whenever it makes a row for the table, through NewRow or while
            /// an adapter fills it, so every row in FOLDER is a FOLDERRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FOLDERRow(builder); }
        }

        /// <summary>
        /// Typed access to FOLDER rows: each property reads and writes the column of the same name,
        /// cast to that column's type. A column holding DBNull makes its getter throw
        /// InvalidCastException, so check IsNull first. Columns without a property here, such as
        /// CODE or UID, are read through the string indexer.
        /// </summary>
        public class FOLDERRow : DataRow
        {
            internal FOLDERRow(DataRowBuilder builder) : base(builder) { }
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            public DateTime CDATE { get { return (DateTime)this["CDATE"]; } set { this["CDATE"] = value; } }
            public DateTime UDATE { get { return (DateTime)this["UDATE"]; } set { this["UDATE"] = value; } }
            public string NAME { get { return (string)this["NAME"]; } set { this["NAME"] = value; } }
            public string BGKP { get { return (string)this["BGKP"]; } set { this["BGKP"] = value; } }
            public string BIOSANPIN { get { return (string)this["BIOSANPIN"]; } set { this["BIOSANPIN"] = value; } }
            public short DRY { get { return (short)this["DRY"]; } set { this["DRY"] = value; } }
            public double DRYK { get { return (double)this["DRYK"]; } set { this["DRYK"] = value; } }
            public string ECOLI { get { return (string)this["ECOLI"]; } set { this["ECOLI"] = value; } }
            public double GERBER { get { return (double)this["GERBER"]; } set { this["GERBER"] = value; } }
            public short GREASE { get { return (short)this["GREASE"]; } set { this["GREASE"] = value; } }
            public string KMA { get { return (string)this["KMA"]; } set { this["KMA"] = value; } }
            /// <summary>
            /// PARENTID is DBNull for a top-level folder, so read it only after IsNull("PARENTID")
            /// returns false.
            /// </summary>
            public int PARENTID { get { return (int)this["PARENTID"]; } set { this["PARENTID"] = value; } }
            public string PATOGEN { get { return (string)this["PATOGEN"]; } set { this["PATOGEN"] = value; } }
            public int PRODUCTTYPE { get { return (int)this["PRODUCTTYPE"]; } set { this["PRODUCTTYPE"] = value; } }
            public string PROTEUS { get { return (string)this["PROTEUS"]; } set { this["PROTEUS"] = value; } }
            public short SALT { get { return (short)this["SALT"]; } set { this["SALT"] = value; } }
            public double SALTMAX { get { return (double)this["SALTMAX"]; } set { this["SALTMAX"] = value; } }
            public string SAUREUS { get { return (string)this["SAUREUS"]; } set { this["SAUREUS"] = value; } }
            public short SUGER { get { return (short)this["SUGER"]; } set { this["SUGER"] = value; } }
            public string COLOR { get { return (string)this["COLOR"]; } set { this["COLOR"] = value; } }
            public string TASTE { get { return (string)this["TASTE"]; } set { this["TASTE"] = value; } }
            public string CONSIST { get { return (string)this["CONSIST"]; } set { this["CONSIST"] = value; } }
            public string PRODUCTVIEW { get { return (string)this["PRODUCTVIEW"]; } set { this["PRODUCTVIEW"] = value; } }
            public string REMARK { get { return (string)this["REMARK"]; } set { this["REMARK"] = value; } }
        }

        /// <summary>
        /// Product table: each product sits in a folder through FOLDERID and owns PROCESS and
        /// RECIPE rows, which are deleted with it. RECIPEDETAIL rows that name it in PRODUCTID keep
        /// it from being deleted.
        /// </summary>
        public class PRODUCTDataTable : FBDataTable
        {
            public PRODUCTDataTable() : base("PRODUCT")
            {
                AddColumns(typeof(int), "ID", "STATE", "PRODUCTTYPE", "FOLDERID", "CUSER", "UUSER", "CODE", "PARTS");
                AddColumns(typeof(string), "NAME", "UNIT", "REMARK", "SYNID");
                AddColumns(typeof(double), "GRAMM", "BUYPRICE", "WHITE", "GREASE", "CH", "DRY", "SUGER", "FAT", "SALT", "ALKO",
                    "VITA", "VITB", "VITB1", "VITB2", "VITC", "VITD", "VITE", "VITPP", "MINCA", "MINK", "MINMG", "MINFE", "MINNA", "MINP");
                AddColumns(typeof(DateTime), "CDATE", "UDATE");
                AddColumns(typeof(Guid), "UID");
            }

            /// <summary>
            /// As in FOLDER, the new row stays detached until AddPRODUCTRow, which checks ID and
            /// FOLDERID against the constraints.
            /// </summary>
            public PRODUCTRow NewPRODUCTRow() { return (PRODUCTRow)NewRow(); }
            public void AddPRODUCTRow(PRODUCTRow row) { Rows.Add(row); }
            protected override Type GetRowType() { return typeof(PRODUCTRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PRODUCTRow(builder); }
        }

        /// <summary>
        /// Typed access to PRODUCT rows by column name, with the same casts as FOLDERRow. DRY,
        /// GREASE, SUGER and SALT read as double here to match this table.
        /// </summary>
        public class PRODUCTRow : DataRow
        {
            internal PRODUCTRow(DataRowBuilder builder) : base(builder) { }
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            public DateTime CDATE { get { return (DateTime)this["CDATE"]; } set { this["CDATE"] = value; } }
            public DateTime UDATE { get { return (DateTime)this["UDATE"]; } set { this["UDATE"] = value; } }
            public string NAME { get { return (string)this["NAME"]; } set { this["NAME"] = value; } }
            public double ALKO { get { return (double)this["ALKO"]; } set { this["ALKO"] = value; } }
            public double BUYPRICE { get { return (double)this["BUYPRICE"]; } set { this["BUYPRICE"] = value; } }
            public double CH { get { return (double)this["CH"]; } set { this["CH"] = value; } }
            public double DRY { get { return (double)this["DRY"]; } set { this["DRY"] = value; } }
            public double FAT { get { return (double)this["FAT"]; } set { this["FAT"] = value; } }
            public int FOLDERID { get { return (int)this["FOLDERID"]; } set { this["FOLDERID"] = value; } }
            public double GRAMM { get { return (double)this["GRAMM"]; } set { this["GRAMM"] = value; } }
            public int PRODUCTTYPE { get { return (int)this["PRODUCTTYPE"]; } set { this["PRODUCTTYPE"] = value; } }
            public double GREASE { get { return (double)this["GREASE"]; } set { this["GREASE"] = value; } }
            public double SALT { get { return (double)this["SALT"]; } set { this["SALT"] = value; } }
            public int STATE { get { return (int)this["STATE"]; } set { this["STATE"] = value; } }
            public double SUGER { get { return (double)this["SUGER"]; } set { this["SUGER"] = value; } }
            public string UNIT { get { return (string)this["UNIT"]; } set { this["UNIT"] = value; } }
            public double WHITE { get { return (double)this["WHITE"]; } set { this["WHITE"] = value; } }
            public string REMARK { get { return (string)this["REMARK"]; } set { this["REMARK"] = value; } }
        }

        /// <summary>
        /// Processing variants of a product, tied to it by PRODUCTID and deleted with it.
        /// RECIPEDETAIL.PROCESSID is not under any relation in this set, so no constraint checks
        /// it.
        /// </summary>
        public class PROCESSDataTable : FBDataTable
        {
            public PROCESSDataTable() : base("PROCESS")
            {
                AddColumns(typeof(int), "ID", "PRODUCTID");
                AddColumns(typeof(string), "NAME");
                AddColumns(typeof(double), "COLDPROC", "HOTPROC", "FINALPROC", "WHITE", "GREASE", "CH");
                AddColumns(typeof(short), "ISDEFAULT");
                AddColumns(typeof(Guid), "UID");
            }

            public PROCESSRow NewPROCESSRow() { return (PROCESSRow)NewRow(); }
            public void AddPROCESSRow(PROCESSRow row) { Rows.Add(row); }
            protected override Type GetRowType() { return typeof(PROCESSRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PROCESSRow(builder); }
        }

        /// <summary>
        /// Typed access to PROCESS rows; like the other row classes, a getter throws
        /// InvalidCastException when its column holds DBNull.
        /// </summary>
        public class PROCESSRow : DataRow
        {
            internal PROCESSRow(DataRowBuilder builder) : base(builder) { }
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            public string NAME { get { return (string)this["NAME"]; } set { this["NAME"] = value; } }
            public double COLDPROC { get { return (double)this["COLDPROC"]; } set { this["COLDPROC"] = value; } }
            public double HOTPROC { get { return (double)this["HOTPROC"]; } set { this["HOTPROC"] = value; } }
            public double FINALPROC { get { return (double)this["FINALPROC"]; } set { this["FINALPROC"] = value; } }
            public double CH { get { return (double)this["CH"]; } set { this["CH"] = value; } }
            public int PRODUCTID { get { return (int)this["PRODUCTID"]; } set { this["PRODUCTID"] = value; } }
            public double GREASE { get { return (double)this["GREASE"]; } set { this["GREASE"] = value; } }
            public double WHITE { get { return (double)this["WHITE"]; } set { this["WHITE"] = value; } }
            public short ISDEFAULT { get { return (short)this["ISDEFAULT"]; } set { this["ISDEFAULT"] = value; } }
        }

        /// <summary>
        /// Organization table. No relation links it, so RECIPE and PLANMENU rows can hold an
        /// ORGANIZATIONID with no matching row here, and deleting an organization leaves those rows
        /// untouched.
        /// </summary>
        public class ORGANIZATIONDataTable : FBDataTable
        {
            public ORGANIZATIONDataTable() : base("ORGANIZATION")
            {
                AddColumns(typeof(int), "ID", "CUSER", "UUSER");
                AddColumns(typeof(string), "NAME", "OBJECTNAME", "ADDRES1", "ADDRES2", "PHONE", "INN",
                    "NAME1", "FAMILY1", "FATHER1", "JOBTITLE1", "NAME2", "FAMILY2", "FATHER2", "JOBTITLE2",
                    "NAME3", "FAMILY3", "FATHER3", "JOBTITLE3", "BRANCH", "NAME4", "FAMILY4", "FATHER4", "JOBTITLE4",
                    "REGINFO", "WORKTIME", "SYNID");
                AddColumns(typeof(short), "ISDEFAULT", "BANKCARD");
                AddColumns(typeof(DateTime), "CDATE", "UDATE");
                AddColumns(typeof(Guid), "UID");
            }

            public ORGANIZATIONRow NewORGANIZATIONRow() { return (ORGANIZATIONRow)NewRow(); }
            public void AddORGANIZATIONRow(ORGANIZATIONRow row) { Rows.Add(row); }
            protected override Type GetRowType() { return typeof(ORGANIZATIONRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ORGANIZATIONRow(builder); }
        }

        /// <summary>
        /// Typed access to ORGANIZATION rows. BANKCARD, REGINFO, WORKTIME and SYNID have no
        /// property and are read by column name.
        /// </summary>
        public class ORGANIZATIONRow : DataRow
        {
            internal ORGANIZATIONRow(DataRowBuilder builder) : base(builder) { }
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            public DateTime CDATE { get { return (DateTime)this["CDATE"]; } set { this["CDATE"] = value; } }
            public DateTime UDATE { get { return (DateTime)this["UDATE"]; } set { this["UDATE"] = value; } }
            public string NAME { get { return (string)this["NAME"]; } set { this["NAME"] = value; } }
            public string ADDRES1 { get { return (string)this["ADDRES1"]; } set { this["ADDRES1"] = value; } }
            public string ADDRES2 { get { return (string)this["ADDRES2"]; } set { this["ADDRES2"] = value; } }
            public string BRANCH { get { return (string)this["BRANCH"]; } set { this["BRANCH"] = value; } }
            public string FAMILY1 { get { return (string)this["FAMILY1"]; } set { this["FAMILY1"] = value; } }
            public string FAMILY2 { get { return (string)this["FAMILY2"]; } set { this["FAMILY2"] = value; } }
            public string FAMILY3 { get { return (string)this["FAMILY3"]; } set { this["FAMILY3"] = value; } }
            public string FAMILY4 { get { return (string)this["FAMILY4"]; } set { this["FAMILY4"] = value; } }
            public string FATHER1 { get { return (string)this["FATHER1"]; } set { this["FATHER1"] = value; } }
            public string FATHER2 { get { return (string)this["FATHER2"]; } set { this["FATHER2"] = value; } }
            public string FATHER3 { get { return (string)this["FATHER3"]; } set { this["FATHER3"] = value; } }
            public string FATHER4 { get { return (string)this["FATHER4"]; } set { this["FATHER4"] = value; } }
            public string INN { get { return (string)this["INN"]; } set { this["INN"] = value; } }
            public string JOBTITLE1 { get { return (string)this["JOBTITLE1"]; } set { this["JOBTITLE1"] = value; } }
            public string JOBTITLE2 { get { return (string)this["JOBTITLE2"]; } set { this["JOBTITLE2"] = value; } }
            public string JOBTITLE3 { get { return (string)this["JOBTITLE3"]; } set { this["JOBTITLE3"] = value; } }
            public string JOBTITLE4 { get { return (string)this["JOBTITLE4"]; } set { this["JOBTITLE4"] = value; } }
            public string NAME1 { get { return (string)this["NAME1"]; } set { this["NAME1"] = value; } }
            public string NAME2 { get { return (string)this["NAME2"]; } set { this["NAME2"] = value; } }
            public string NAME3 { get { return (string)this["NAME3"]; } set { this["NAME3"] = value; } }
            public string NAME4 { get { return (string)this["NAME4"]; } set { this["NAME4"] = value; } }
            public string OBJECTNAME { get { return (string)this["OBJECTNAME"]; } set { this["OBJECTNAME"] = value; } }
            public string PHONE { get { return (string)this["PHONE"]; } set { this["PHONE"] = value; } }
            public short ISDEFAULT { get { return (short)this["ISDEFAULT"]; } set { this["ISDEFAULT"] = value; } }
        }

        /// <summary>
        /// Recipe table: a recipe belongs to a product through PRODUCTID and is deleted with it,
        /// and it owns its RECIPEDETAIL lines. ORGANIZATIONID and CONCEPTID are not under any
        /// relation.
        /// </summary>
        public class RECIPEDataTable : FBDataTable
        {
            public RECIPEDataTable() : base("RECIPE")
            {
                AddColumns(typeof(int), "ID", "NUMBER", "ORGANIZATIONID", "PRODUCTID", "CUSER", "UUSER", "CONCEPTID");
                AddColumns(typeof(DateTime), "RECIPEDATE", "CDATE", "UDATE");
                AddColumns(typeof(double), "TOTAL", "PRICE", "PARTS");
                AddColumns(typeof(string), "TECH", "PRODUCTTOTAL", "PRODUCTVIEW", "COLOR", "CONSIST", "TASTE", "SYNID",
                    "MENUSPEC", "STORE", "TECHSRC");
                AddColumns(typeof(short), "ISDEFAULT");
                AddColumns(typeof(Guid), "UID");
            }

            /// <summary>
            /// Looks the column up by name on each call; it is the same column object that the
            /// table holds.
            /// </summary>
            public DataColumn RECIPEDATEColumn { get { return Columns["RECIPEDATE"]; } }
            public RECIPERow NewRECIPERow() { return (RECIPERow)NewRow(); }
            public void AddRECIPERow(RECIPERow row) { Rows.Add(row); }
            protected override Type GetRowType() { return typeof(RECIPERow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RECIPERow(builder); }
        }

        /// <summary>
        /// Typed access to RECIPE rows; the text columns cast to string, so a DBNull value throws
        /// InvalidCastException on read.
        /// </summary>
        public class RECIPERow : DataRow
        {
            internal RECIPERow(DataRowBuilder builder) : base(builder) { }
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            public DateTime CDATE { get { return (DateTime)this["CDATE"]; } set { this["CDATE"] = value; } }
            public DateTime UDATE { get { return (DateTime)this["UDATE"]; } set { this["UDATE"] = value; } }
            public int NUMBER { get { return (int)this["NUMBER"]; } set { this["NUMBER"] = value; } }
            public int ORGANIZATIONID { get { return (int)this["ORGANIZATIONID"]; } set { this["ORGANIZATIONID"] = value; } }
            public double PRICE { get { return (double)this["PRICE"]; } set { this["PRICE"] = value; } }
            public int PRODUCTID { get { return (int)this["PRODUCTID"]; } set { this["PRODUCTID"] = value; } }
            public string PRODUCTTOTAL { get { return (string)this["PRODUCTTOTAL"]; } set { this["PRODUCTTOTAL"] = value; } }
            public DateTime RECIPEDATE { get { return (DateTime)this["RECIPEDATE"]; } set { this["RECIPEDATE"] = value; } }
            public double TOTAL { get { return (double)this["TOTAL"]; } set { this["TOTAL"] = value; } }
            public short ISDEFAULT { get { return (short)this["ISDEFAULT"]; } set { this["ISDEFAULT"] = value; } }
            public string COLOR { get { return (string)this["COLOR"]; } set { this["COLOR"] = value; } }
            public string TASTE { get { return (string)this["TASTE"]; } set { this["TASTE"] = value; } }
            public string CONSIST { get { return (string)this["CONSIST"]; } set { this["CONSIST"] = value; } }
            public string PRODUCTVIEW { get { return (string)this["PRODUCTVIEW"]; } set { this["PRODUCTVIEW"] = value; } }
            public string TECH { get { return (string)this["TECH"]; } set { this["TECH"] = value; } }
        }

        /// <summary>
        /// Recipe lines: each line is deleted with the recipe in its RECIPEID, and it names an
        /// ingredient product through PRODUCTID, which keeps that product from being deleted.
        /// </summary>
        public class RECIPEDETAILDataTable : FBDataTable
        {
            public RECIPEDETAILDataTable() : base("RECIPEDETAIL")
            {
                AddColumns(typeof(int), "ID", "RECIPEID", "PRODUCTID", "PROCESSID", "ORDERNUMBER");
                AddColumns(typeof(double), "BRUTTO", "NETTO", "TOTAL");
                AddColumns(typeof(short), "NETTOFLAG", "TOTALFLAG", "SEMIFLAG");
                AddColumns(typeof(string), "TEXT");
            }

            public RECIPEDETAILRow NewRECIPEDETAILRow() { return (RECIPEDETAILRow)NewRow(); }
            public void AddRECIPEDETAILRow(RECIPEDETAILRow row) { Rows.Add(row); }
            protected override Type GetRowType() { return typeof(RECIPEDETAILRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RECIPEDETAILRow(builder); }
        }

        /// <summary>
        /// Typed access to RECIPEDETAIL rows. A line added without RECIPEID or PRODUCTID holds
        /// DBNull there, which the relations accept, but the matching getter throws on read.
        /// </summary>
        public class RECIPEDETAILRow : DataRow
        {
            internal RECIPEDETAILRow(DataRowBuilder builder) : base(builder) { }
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            public int PRODUCTID { get { return (int)this["PRODUCTID"]; } set { this["PRODUCTID"] = value; } }
            public int PROCESSID { get { return (int)this["PROCESSID"]; } set { this["PROCESSID"] = value; } }
            public int RECIPEID { get { return (int)this["RECIPEID"]; } set { this["RECIPEID"] = value; } }
            public int ORDERNUMBER { get { return (int)this["ORDERNUMBER"]; } set { this["ORDERNUMBER"] = value; } }
            public double BRUTTO { get { return (double)this["BRUTTO"]; } set { this["BRUTTO"] = value; } }
            public double NETTO { get { return (double)this["NETTO"]; } set { this["NETTO"] = value; } }
            public double TOTAL { get { return (double)this["TOTAL"]; } set { this["TOTAL"] = value; } }
            public short NETTOFLAG { get { return (short)this["NETTOFLAG"]; } set { this["NETTOFLAG"] = value; } }
            public short TOTALFLAG { get { return (short)this["TOTALFLAG"]; } set { this["TOTALFLAG"] = value; } }
            public short SEMIFLAG { get { return (short)this["SEMIFLAG"]; } set { this["SEMIFLAG"] = value; } }
            public string TEXT { get { return (string)this["TEXT"]; } set { this["TEXT"] = value; } }
        }

        /// <summary>
        /// Plan table: each plan owns the PLANDETAIL rows whose PLANMENUID is its ID, and they are
        /// deleted with it. ORGANIZATIONID is not under any relation.
        /// </summary>
        public class PLANMENUDataTable : FBDataTable
        {
            public PLANMENUDataTable() : base("PLANMENU")
            {
                AddColumns(typeof(int), "ID", "NUMBER", "ORGANIZATIONID", "CUSER", "UUSER");
                AddColumns(typeof(DateTime), "PLANDATE", "CDATE", "UDATE");
                AddColumns(typeof(string), "SYNID");
                AddColumns(typeof(double), "AMOUNT");
                AddColumns(typeof(Guid), "UID");
            }

            /// <summary>
            /// Looks the column up by name on each call, like RECIPEDATEColumn.
            /// </summary>
            public DataColumn PLANDATEColumn { get { return Columns["PLANDATE"]; } }
            public PLANMENURow NewPLANMENURow() { return (PLANMENURow)NewRow(); }
            public void AddPLANMENURow(PLANMENURow row) { Rows.Add(row); }
            protected override Type GetRowType() { return typeof(PLANMENURow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PLANMENURow(builder); }
        }

        /// <summary>
        /// Typed access to PLANMENU rows; NUMBER is int here, unlike the double NUMBER of
        /// PLANDETAIL.
        /// </summary>
        public class PLANMENURow : DataRow
        {
            internal PLANMENURow(DataRowBuilder builder) : base(builder) { }
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            public DateTime CDATE { get { return (DateTime)this["CDATE"]; } set { this["CDATE"] = value; } }
            public DateTime UDATE { get { return (DateTime)this["UDATE"]; } set { this["UDATE"] = value; } }
            public int NUMBER { get { return (int)this["NUMBER"]; } set { this["NUMBER"] = value; } }
            public int ORGANIZATIONID { get { return (int)this["ORGANIZATIONID"]; } set { this["ORGANIZATIONID"] = value; } }
            public double AMOUNT { get { return (double)this["AMOUNT"]; } set { this["AMOUNT"] = value; } }
            public DateTime PLANDATE { get { return (DateTime)this["PLANDATE"]; } set { this["PLANDATE"] = value; } }
        }

        /// <summary>
        /// Plan lines, deleted with their plan. PRODUCTID is not under any relation, so deleting a
        /// product does not touch the plan lines that name it.
        /// </summary>
        public class PLANDETAILDataTable : FBDataTable
        {
            public PLANDETAILDataTable() : base("PLANDETAIL")
            {
                AddColumns(typeof(int), "ID", "PLANMENUID", "ORDERNUMBER", "PRODUCTID");
                AddColumns(typeof(double), "NUMBER", "PRICE", "AMOUNT", "COST");
            }

            public PLANDETAILRow NewPLANDETAILRow() { return (PLANDETAILRow)NewRow(); }
            public void AddPLANDETAILRow(PLANDETAILRow row) { Rows.Add(row); }
            protected override Type GetRowType() { return typeof(PLANDETAILRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PLANDETAILRow(builder); }
        }

        /// <summary>
        /// Typed access to PLANDETAIL rows; NUMBER, PRICE, AMOUNT and COST all read as double, and
        /// DBNull in any of them throws on read.
        /// </summary>
        public class PLANDETAILRow : DataRow
        {
            internal PLANDETAILRow(DataRowBuilder builder) : base(builder) { }
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            public int PRODUCTID { get { return (int)this["PRODUCTID"]; } set { this["PRODUCTID"] = value; } }
            public int PLANMENUID { get { return (int)this["PLANMENUID"]; } set { this["PLANMENUID"] = value; } }
            public int ORDERNUMBER { get { return (int)this["ORDERNUMBER"]; } set { this["ORDERNUMBER"] = value; } }
            public double PRICE { get { return (double)this["PRICE"]; } set { this["PRICE"] = value; } }
            public double NUMBER { get { return (double)this["NUMBER"]; } set { this["NUMBER"] = value; } }
            public double COST { get { return (double)this["COST"]; } set { this["COST"] = value; } }
            public double AMOUNT { get { return (double)this["AMOUNT"]; } set { this["AMOUNT"] = value; } }
        }

        /// <summary>
        /// Report table without typed row methods: NewRow returns a plain DataRow, fields are read
        /// by column name, and no relation links the table.
        /// </summary>
        public class REPORTDataTable : FBDataTable
        {
            public REPORTDataTable() : base("REPORT")
            {
                // All thirteen int columns come in one call; ID is first, so this call also sets
                // the primary key.
                AddColumns(typeof(int), "ID", "USEMODIFIED", "REVISION", "PLACE", "PARAM1", "PARAM2", "PARAM3", "PARAM4", "PARAM5",
                    "CUSER", "UUSER", "VISIBLE", "ORDR");
                AddColumns(typeof(string), "NAME", "SOURCE", "MSOURCE");
                AddColumns(typeof(DateTime), "CDATE", "UDATE");
            }
        }

        /// <summary>
        /// Разделы; перечисляется по строкам.
        /// </summary>
        public class CONCEPTDataTable : FBDataTable, IEnumerable
        {
            /// <summary>
            /// Holds only ID and NAME. The ID key lets an adapter fill refresh a row with a known
            /// ID instead of adding a duplicate.
            /// </summary>
            public CONCEPTDataTable() : base("CONCEPT")
            {
                AddColumns(typeof(int), "ID");
                AddColumns(typeof(string), "NAME");
            }

            /// <summary>
            /// Enumerates Rows itself, so foreach over the table yields each DataRow as object. The
            /// rows include ones marked deleted but not yet accepted, whose fields throw
            /// DeletedRowInaccessibleException on read.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }
        }
    }
}
