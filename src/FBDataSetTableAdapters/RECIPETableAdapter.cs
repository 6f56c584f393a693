/*
 * Loads and saves rows of the Firebird RECIPE table for FBDataSet.RECIPEDataTable through one
 * FbDataAdapter. The adapter, the connection and the one-element select command array are each
 * built the first time their property is read. Building the adapter or the command array reads
 * Connection, so both pick up the connection from the application settings unless one was assigned
 * earlier. Fill and the four Update overloads run on that stored connection. FillTable and
 * UpdateTable, which override TableAdapter, point the commands at the connection of the caller's
 * transaction, or at a new connection from DataCache.ConnectionString, run the adapter, and then
 * pass everything to Release in a finally block.
 */
namespace FenroNo.FBDataSetTableAdapters {
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    [global::System.ComponentModel.DesignerAttribute("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner" +
        ", Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
    public class RECIPETableAdapter : TableAdapter {
        /// <summary>
        /// Stays null until Adapter is first read. InitAdapter then fills it with the table mapping
        /// and the delete, insert and update commands, but no select command.
        /// </summary>
        private FirebirdSql.Data.FirebirdClient.FbDataAdapter _adapter;

        /// <summary>
        /// Stays null until Connection is read or assigned. When it is null, reading Connection
        /// creates a new connection from the settings string.
        /// </summary>
        private FirebirdSql.Data.FirebirdClient.FbConnection _connection;

        /// <summary>
        /// Holds a single command at index 0, the SELECT over all RECIPE columns. Fill and
        /// FillTable both install it as the adapter's SelectCommand.
        /// </summary>
        private FirebirdSql.Data.FirebirdClient.FbCommand[] _commandCollection;

        /// <summary>
        /// Read only by Fill. FillTable never clears the table, whatever this holds.
        /// </summary>
        private bool _clearBeforeFill;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public RECIPETableAdapter() {
            // Starting at true makes each Fill replace the table's rows instead of merging new
            // rows into old ones.
            this.ClearBeforeFill = true;
        }

        /// <summary>
        /// Builds the adapter on first read. InitAdapter reads Connection, so this can also create
        /// the settings connection as a side effect.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private FirebirdSql.Data.FirebirdClient.FbDataAdapter Adapter {
            get {
                if ((this._adapter == null)) {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }

        /// <summary>
        /// Reading it gives the stored connection, or creates one from the settings string.
        /// Assigning it moves every command the adapter already holds onto the new connection.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        internal FirebirdSql.Data.FirebirdClient.FbConnection Connection {
            get {
                if ((this._connection == null)) {
                    this.InitConnection();
                }
                return this._connection;
            }
            set {
                // The field is set before Adapter and CommandCollection are read below. If either
                // is built here for the first time, its Init method reads Connection and so gets
                // the new value rather than a settings connection.
                this._connection = value;
                // Each save command is moved only when it exists. After InitAdapter, all three
                // exist.
                if ((this.Adapter.InsertCommand != null)) {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if ((this.Adapter.DeleteCommand != null)) {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if ((this.Adapter.UpdateCommand != null)) {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                // The command at index 0 is also the object Fill and FillTable install as
                // SelectCommand. Moving it here therefore also moves the select path.
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    if ((this.CommandCollection[i] != null)) {
                        this.CommandCollection[i].Connection = value;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the command array on first read. Its one SELECT is bound to whatever Connection
        /// returns at that moment.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        protected FirebirdSql.Data.FirebirdClient.FbCommand[] CommandCollection {
            get {
                if ((this._commandCollection == null)) {
                    this.InitCommandCollection();
                }
                return this._commandCollection;
            }
        }

        /// <summary>
        /// When true, Fill calls Clear on the table before loading. When false, Fill merges: if the
        /// table has a primary key, rows that match it are refreshed, and otherwise every row is
        /// appended again.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public bool ClearBeforeFill {
            get {
                return this._clearBeforeFill;
            }
            set {
                this._clearBeforeFill = value;
            }
        }

        /// <summary>
        /// Sets up the mapping and the three save commands. Every value for those commands comes
        /// from a DataRow column through SourceColumn, never from an argument.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitAdapter() {
            this._adapter = new FirebirdSql.Data.FirebirdClient.FbDataAdapter();
            // "Table" is the name DataAdapter gives the first result set. Mapping it to "RECIPE"
            // lets Update(dataSet, "RECIPE") and Fill place results in the typed table.
            System.Data.Common.DataTableMapping tableMapping = new System.Data.Common.DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "RECIPE";
            // Each of the 25 columns maps to a DataTable column of the same name. Renaming a
            // column in the table means changing its mapping here too.
            tableMapping.ColumnMappings.Add("ID", "ID");
            tableMapping.ColumnMappings.Add("RECIPEDATE", "RECIPEDATE");
            tableMapping.ColumnMappings.Add("NUMBER", "NUMBER");
            tableMapping.ColumnMappings.Add("TOTAL", "TOTAL");
            tableMapping.ColumnMappings.Add("TECH", "TECH");
            tableMapping.ColumnMappings.Add("ISDEFAULT", "ISDEFAULT");
            tableMapping.ColumnMappings.Add("ORGANIZATIONID", "ORGANIZATIONID");
            tableMapping.ColumnMappings.Add("PRODUCTID", "PRODUCTID");
            tableMapping.ColumnMappings.Add("PRICE", "PRICE");
            tableMapping.ColumnMappings.Add("PRODUCTTOTAL", "PRODUCTTOTAL");
            tableMapping.ColumnMappings.Add("PRODUCTVIEW", "PRODUCTVIEW");
            tableMapping.ColumnMappings.Add("COLOR", "COLOR");
            tableMapping.ColumnMappings.Add("CONSIST", "CONSIST");
            tableMapping.ColumnMappings.Add("TASTE", "TASTE");
            tableMapping.ColumnMappings.Add("SYNID", "SYNID");
            tableMapping.ColumnMappings.Add("MENUSPEC", "MENUSPEC");
            tableMapping.ColumnMappings.Add("PARTS", "PARTS");
            tableMapping.ColumnMappings.Add("CDATE", "CDATE");
            tableMapping.ColumnMappings.Add("UDATE", "UDATE");
            tableMapping.ColumnMappings.Add("CUSER", "CUSER");
            tableMapping.ColumnMappings.Add("UUSER", "UUSER");
            tableMapping.ColumnMappings.Add("CONCEPTID", "CONCEPTID");
            tableMapping.ColumnMappings.Add("STORE", "STORE");
            tableMapping.ColumnMappings.Add("TECHSRC", "TECHSRC");
            tableMapping.ColumnMappings.Add("UID", "UID");
            this._adapter.TableMappings.Add(tableMapping);
            // The delete matches on the row's original ID and compares no other column. It
            // therefore removes the database row even if that row changed after it was read.
            this._adapter.DeleteCommand = new FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.DeleteCommand.Connection = this.Connection;
            // In Firebird an unquoted name is stored in upper case. So the quoted "RECIPE" and
            // "ID" name the same objects as the unquoted names in the other statements.
            this._adapter.DeleteCommand.CommandText = "DELETE FROM \"RECIPE\" WHERE ((\"ID\" = @Original_ID))";
            this._adapter.DeleteCommand.CommandType = System.Data.CommandType.Text;
            FirebirdSql.Data.FirebirdClient.FbParameter parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@Original_ID";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ID";
            // A deleted DataRow holds only its Original version. So the key must be read from that
            // version, and the old ID is used even if the row's ID was edited before the deletion.
            parameter.SourceVersion = System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(parameter);
            // The insert sends 23 of the 25 mapped columns. CDATE and UDATE are left out, so their
            // values in the DataTable are not written when a row is added. The new row's ID is
            // taken from the DataRow, so it must be set before Update runs.
            this._adapter.InsertCommand = new FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.InsertCommand.Connection = this.Connection;
            this._adapter.InsertCommand.CommandText = "INSERT INTO RECIPE\r\n                  (ID, RECIPEDATE, NUMBER, TOTAL, TECH, ISDEFAULT, " +
                "ORGANIZATIONID, PRODUCTID, PRICE, PRODUCTTOTAL, PRODUCTVIEW, COLOR, CONSIST, TASTE, SYNID, " +
                "PARTS, MENUSPEC, CUSER, UUSER, CONCEPTID,\r\n                  STORE, TECHSRC, UID)\r\nVALUES " +
                "(@ID, @RECIPEDATE, @NUMBER, @TOTAL, @TECH, @ISDEFAULT, @ORGANIZATIONID, @PRODUCTID, @PRICE, " +
                "@PRODUCTTOTAL, @PRODUCTVIEW, @COLOR, @CONSIST, @TASTE, @SYNID, @PARTS,\r\n                  " +
                "@MENUSPEC, @CUSER, @UUSER, @CONCEPTID, @STORE, @TECHSRC, @UID)";
            this._adapter.InsertCommand.CommandType = System.Data.CommandType.Text;
            // A new FbParameter object is created for every entry, and each is reused only by the
            // variable name. Each command therefore ends up with its own parameter objects.
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@ID";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ID";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@RECIPEDATE";
            // RECIPEDATE is sent as DateTime, taken from the row's current value like every insert
            // parameter here.
            parameter.DbType = System.Data.DbType.DateTime;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "RECIPEDATE";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@NUMBER";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "NUMBER";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@TOTAL";
            parameter.DbType = System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "TOTAL";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            // No DbType is set for the text columns such as TECH, unlike the number and date
            // columns. Size 2147483647, which is int.MaxValue, sets no practical length limit.
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@TECH";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "TECH";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            // ISDEFAULT is sent as Int32 but with Size 2, unlike the other Int32 parameters, which
            // use 4.
            parameter.ParameterName = "@ISDEFAULT";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 2;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ISDEFAULT";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@ORGANIZATIONID";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ORGANIZATIONID";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PRODUCTID";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PRODUCTID";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PRICE";
            parameter.DbType = System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PRICE";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            // PRODUCTTOTAL has no DbType and a Size of 50, so it is handled as text, not as a
            // number like TOTAL.
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PRODUCTTOTAL";
            parameter.Size = 50;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PRODUCTTOTAL";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PRODUCTVIEW";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PRODUCTVIEW";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@COLOR";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "COLOR";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@CONSIST";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "CONSIST";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@TASTE";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "TASTE";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            // SYNID is text with a Size of 20.
            parameter.ParameterName = "@SYNID";
            parameter.Size = 20;
            parameter.IsNullable = true;
            parameter.SourceColumn = "SYNID";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PARTS";
            parameter.DbType = System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PARTS";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MENUSPEC";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MENUSPEC";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@CUSER";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "CUSER";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@UUSER";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "UUSER";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@CONCEPTID";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "CONCEPTID";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@STORE";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "STORE";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@TECHSRC";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "TECHSRC";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@UID";
            // UID is sent as a binary value with a Size of 16 bytes.
            parameter.DbType = System.Data.DbType.Binary;
            parameter.Size = 16;
            parameter.IsNullable = true;
            parameter.SourceColumn = "UID";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            // The update writes 22 columns. CDATE, UDATE and CUSER are not in the SET list, so
            // edits to them in the DataTable are not saved. For example, a row read with ID 5 and
            // edited to 7 gets @ID = 7 and @Original_ID = 5, so row 5 in the database becomes row
            // 7.
            this._adapter.UpdateCommand = new FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.UpdateCommand.Connection = this.Connection;
            this._adapter.UpdateCommand.CommandText = "UPDATE RECIPE\r\nSET          ID = @ID, RECIPEDATE = @RECIPEDATE, NUMBER = @NUMBER, TOTA" +
                "L = @TOTAL, TECH = @TECH, ISDEFAULT = @ISDEFAULT, ORGANIZATIONID = @ORGANIZATION" +
                "ID, PRODUCTID = @PRODUCTID,\r\n                  PRICE = @PRICE, PRODUCTTOTAL = @P" +
                "RODUCTTOTAL, PRODUCTVIEW = @PRODUCTVIEW, COLOR = @COLOR, CONSIST = @CONSIST, TAST" +
                "E = @TASTE, SYNID = @SYNID, MENUSPEC = @MENUSPEC,\r\n                  PARTS = @PART" +
                "S, UUSER = @UUSER, CONCEPTID = @CONCEPTID, STORE = @STORE, TECHSRC = @TECHSRC, UI" +
                "D = @UID\r\nWHERE  (ID = @Original_ID)";
            this._adapter.UpdateCommand.CommandType = System.Data.CommandType.Text;
            // The parameters are added in the order the placeholders appear in the SET list,
            // followed by @Original_ID for the WHERE clause.
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@ID";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ID";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@RECIPEDATE";
            parameter.DbType = System.Data.DbType.DateTime;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "RECIPEDATE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@NUMBER";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "NUMBER";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@TOTAL";
            parameter.DbType = System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "TOTAL";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@TECH";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "TECH";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@ISDEFAULT";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 2;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ISDEFAULT";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@ORGANIZATIONID";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ORGANIZATIONID";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PRODUCTID";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PRODUCTID";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PRICE";
            parameter.DbType = System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PRICE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PRODUCTTOTAL";
            parameter.Size = 50;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PRODUCTTOTAL";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PRODUCTVIEW";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PRODUCTVIEW";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@COLOR";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "COLOR";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@CONSIST";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "CONSIST";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@TASTE";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "TASTE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@SYNID";
            parameter.Size = 20;
            parameter.IsNullable = true;
            parameter.SourceColumn = "SYNID";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MENUSPEC";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MENUSPEC";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PARTS";
            parameter.DbType = System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PARTS";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@UUSER";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "UUSER";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@CONCEPTID";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "CONCEPTID";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@STORE";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "STORE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@TECHSRC";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "TECHSRC";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@UID";
            parameter.DbType = System.Data.DbType.Binary;
            parameter.Size = 16;
            parameter.IsNullable = true;
            parameter.SourceColumn = "UID";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            // This is the only Original-version parameter in the update. It is what locates the
            // row, while @ID above carries the current value.
            parameter = new FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@Original_ID";
            parameter.DbType = System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ID";
            parameter.SourceVersion = System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(parameter);
        }

        /// <summary>
        /// Creates the connection but does not open it. DataAdapter Fill and Update open a closed
        /// connection themselves and close it again when they finish.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitConnection() {
            this._connection = new FirebirdSql.Data.FirebirdClient.FbConnection();
            // The Firebird setting is read at the moment the connection is built. A later change
            // to the setting does not reach a connection that has already been created.
            this._connection.ConnectionString = global::FenroNo.Properties.Settings.Default.Firebird;
        }

        /// <summary>
        /// Builds the one select command. It has no WHERE or ORDER BY clause, so a fill loads every
        /// RECIPE row in the order the database returns them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitCommandCollection() {
            this._commandCollection = new FirebirdSql.Data.FirebirdClient.FbCommand[1];
            this._commandCollection[0] = new FirebirdSql.Data.FirebirdClient.FbCommand();
            // Reading Connection here may create the settings connection, if none was assigned or
            // built before.
            this._commandCollection[0].Connection = this.Connection;
            this._commandCollection[0].CommandText = "SELECT ID, RECIPEDATE, NUMBER, TOTAL, TECH, ISDEFAULT, ORGANIZATIONID, PRODUCTID, PR" +
                "ICE, PRODUCTTOTAL, PRODUCTVIEW, COLOR, CONSIST, TASTE, SYNID, MENUSPEC, PARTS, CD" +
                "ATE, UDATE, CUSER, UUSER, CONCEPTID, STORE, TECHSRC, UID FROM RECIPE";
            this._commandCollection[0].CommandType = System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(FBDataSet.RECIPEDataTable dataTable) {
            // InitAdapter never sets a select command, so it is assigned here on every call. It
            // uses the connection index 0 holds, which FillTable puts back when it ends.
            this.Adapter.SelectCommand = this.CommandCollection[0];
            // The table is cleared before the adapter runs. If Fill then throws, the table is left
            // empty.
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            // Returns the number of rows added to or refreshed in the table.
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        /// <summary>
        /// Runs the delete, insert or update command for each row according to its RowState, and
        /// skips unchanged rows. It returns the number of rows affected. A command that affects
        /// zero rows, such as an update whose original ID is gone, raises DBConcurrencyException
        /// and stops at that row.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(FBDataSet.RECIPEDataTable dataTable) {
            // Rows saved successfully are accepted by the adapter, so they show as Unchanged
            // afterwards.
            return this.Adapter.Update(dataTable);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(FBDataSet dataSet) {
            // The name "RECIPE" must match the DataSetTable in the mapping, or the adapter cannot
            // find the table in the data set.
            return this.Adapter.Update(dataSet, "RECIPE");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow dataRow) {
            // Wraps the single row in an array so it goes through the same path as the DataRow[]
            // overload.
            return this.Adapter.Update(new global::System.Data.DataRow[] {
                        dataRow});
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow[] dataRows) {
            // Saves only the given rows, using the same commands and stored connection as the
            // other overloads.
            return this.Adapter.Update(dataRows);
        }
        
        /// <summary>
        /// Loads into any DataTable, without clearing it first. With a null transaction, the select
        /// runs on a new connection built from DataCache.ConnectionString. Otherwise it runs on the
        /// transaction's own connection, so it can see that transaction's uncommitted changes.
        /// </summary>
        public override void FillTable(global::System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction) {
            // A command joined to a transaction must use the transaction's connection. So that
            // connection is taken instead of opening a second one.
            FirebirdSql.Data.FirebirdClient.FbConnection cn = (transaction == null ? new FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString) : transaction.Connection);

            // The connection and transaction are on the command for this call only.
            this.CommandCollection[0].Connection = cn;
            this.CommandCollection[0].Transaction = transaction;
            // The command is installed after its connection and transaction are set, so the
            // adapter runs it with both already in place.
            this.Adapter.SelectCommand = this.CommandCollection[0];
            try {
                // A new connection is still closed here, so the adapter opens it for this fill and
                // closes it when the fill ends.
                this.Adapter.Fill(table);
            }
            finally {
                // Being in finally, Release runs even when the fill throws. It receives the stored
                // connection, the connection used for this call, the transaction and the command
                // that was changed.
                Release(this.Connection, cn, transaction, this.CommandCollection[0]);
            }
        }
        
        /// <summary>
        /// Saves the table's changed rows on the connection of the caller's transaction, or on a
        /// new DataCache connection. Changes written under a transaction take effect only when the
        /// caller commits it.
        /// </summary>
        public override void UpdateTable(global::System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction) {
            // This picks the connection the same way as FillTable, so a fill and a save given the
            // same transaction both run on one connection.
            FirebirdSql.Data.FirebirdClient.FbConnection cn = (transaction == null ? new FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString) : transaction.Connection);

            // All three save commands must share the same connection and transaction. A command
            // left on another connection would fail or run outside the caller's transaction. The
            // assignments are undone after this call, so later Update calls do not inherit them.
            this.Adapter.UpdateCommand.Connection = cn;
            this.Adapter.UpdateCommand.Transaction = transaction;

            this.Adapter.InsertCommand.Connection = cn;
            this.Adapter.InsertCommand.Transaction = transaction;

            this.Adapter.DeleteCommand.Connection = cn;
            this.Adapter.DeleteCommand.Transaction = transaction;

            // Reading Adapter can build it first, which binds the commands to the settings
            // connection until the lines above replace it.
            try {
                // The adapter stops at the first row that fails. Rows saved before that row stay
                // accepted in the table even though the exception propagates.
                this.Adapter.Update(table);
            }
            finally {
                // The three save commands are passed alongside both connections and the
                // transaction. Release therefore sees every command whose Connection and
                // Transaction were changed above.
                Release(this.Connection, cn, transaction, this.Adapter.UpdateCommand, this.Adapter.InsertCommand, this.Adapter.DeleteCommand);
            }
        }
    }
}
