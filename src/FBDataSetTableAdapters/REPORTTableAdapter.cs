/*
 * Reads and writes rows of the REPORT table in a Firebird database through a typed DataSet
 * adapter. The FbDataAdapter, the connection and a one-entry array holding the SELECT command are
 * each built lazily on first access. Building the adapter or the command reads Connection, which
 * creates the default connection from application settings if it doesn't exist yet. Fill and the
 * Update overloads run on that default connection. FillTable and UpdateTable instead bind the
 * commands to a caller's transaction or to a fresh connection from DataCache, then hand everything
 * to Release in a finally block; rows go out through INSERT, UPDATE or DELETE by row state, keyed
 * on ID.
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
    public class REPORTTableAdapter : TableAdapter {

        /// <summary>
        /// Built on first read of Adapter. It holds the table mapping and the insert, update and
        /// delete commands, and gets a select command only when Fill or FillTable assigns one.
        /// </summary>
        private global::FirebirdSql.Data.FirebirdClient.FbDataAdapter _adapter;

        /// <summary>
        /// Default connection, created on first read of Connection from the Firebird setting. The
        /// adapter commands and the select command are bound to it when they are built.
        /// </summary>
        private global::FirebirdSql.Data.FirebirdClient.FbConnection _connection;

        /// <summary>
        /// Holds one entry, the unfiltered SELECT at index 0. Fill and FillTable use that same
        /// command object, so its Connection and Transaction carry over from one call to the next.
        /// </summary>
        private global::FirebirdSql.Data.FirebirdClient.FbCommand[] _commandCollection;

        /// <summary>
        /// Read only by Fill(REPORTDataTable); FillTable never consults it.
        /// </summary>
        private bool _clearBeforeFill;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public REPORTTableAdapter() {
            // By default Fill empties the table before loading, so repeated fills don't pile up
            // rows.
            this.ClearBeforeFill = true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private global::FirebirdSql.Data.FirebirdClient.FbDataAdapter Adapter {
            get {
                // The first access runs InitAdapter, which itself reads Connection, so the adapter
                // and the default connection come into being together.
                if ((this._adapter == null)) {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        internal global::FirebirdSql.Data.FirebirdClient.FbConnection Connection {
            get {
                // Created but not opened. The data adapter opens a closed connection for each Fill
                // or Update and closes it again afterwards.
                if ((this._connection == null)) {
                    this.InitConnection();
                }
                return this._connection;
            }
            set {
                // Stored before the adapter is touched, so if the adapter isn't built yet,
                // InitAdapter reads Connection and binds its commands to this new value. A null
                // value makes that read build a fresh default connection instead.
                this._connection = value;
                // The null checks let this run whatever commands exist. The adapter's
                // SelectCommand isn't set directly; the code only ever assigns it
                // CommandCollection[0], which the loop below covers.
                if ((this.Adapter.InsertCommand != null)) {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if ((this.Adapter.DeleteCommand != null)) {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if ((this.Adapter.UpdateCommand != null)) {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                // Reading CommandCollection here builds the SELECT command if it doesn't exist
                // yet, so it too ends up on the new connection.
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    if ((this.CommandCollection[i] != null)) {
                        this.CommandCollection[i].Connection = value;
                    }
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        protected global::FirebirdSql.Data.FirebirdClient.FbCommand[] CommandCollection {
            get {
                // InitCommandCollection binds the command to Connection as it stands at that
                // moment. A later change of Connection reaches the command only through the
                // Connection setter.
                if ((this._commandCollection == null)) {
                    this.InitCommandCollection();
                }
                return this._commandCollection;
            }
        }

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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitAdapter() {
            // Called only from the Adapter getter. It reads Connection, which may in turn build
            // the default connection.
            this._adapter = new global::FirebirdSql.Data.FirebirdClient.FbDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            // "Table" is the name a data adapter gives a result set when none is named. This
            // mapping therefore routes every fill into the REPORT table and lets Update find the
            // same columns.
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "REPORT";
            // Each of the 18 columns maps to a DataSet column of the same name, so both sides must
            // keep matching names.
            tableMapping.ColumnMappings.Add("ID", "ID");
            tableMapping.ColumnMappings.Add("NAME", "NAME");
            tableMapping.ColumnMappings.Add("USEMODIFIED", "USEMODIFIED");
            tableMapping.ColumnMappings.Add("REVISION", "REVISION");
            tableMapping.ColumnMappings.Add("SOURCE", "SOURCE");
            tableMapping.ColumnMappings.Add("MSOURCE", "MSOURCE");
            tableMapping.ColumnMappings.Add("PLACE", "PLACE");
            tableMapping.ColumnMappings.Add("PARAM1", "PARAM1");
            tableMapping.ColumnMappings.Add("PARAM2", "PARAM2");
            tableMapping.ColumnMappings.Add("PARAM3", "PARAM3");
            tableMapping.ColumnMappings.Add("PARAM4", "PARAM4");
            tableMapping.ColumnMappings.Add("PARAM5", "PARAM5");
            tableMapping.ColumnMappings.Add("CDATE", "CDATE");
            tableMapping.ColumnMappings.Add("UDATE", "UDATE");
            tableMapping.ColumnMappings.Add("CUSER", "CUSER");
            tableMapping.ColumnMappings.Add("UUSER", "UUSER");
            tableMapping.ColumnMappings.Add("VISIBLE", "VISIBLE");
            tableMapping.ColumnMappings.Add("ORDR", "ORDR");
            this._adapter.TableMappings.Add(tableMapping);
            this._adapter.DeleteCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.DeleteCommand.Connection = this.Connection;
            // Deletes by primary key only and compares no other column, so a row deleted locally
            // is removed even if someone changed it meanwhile. If no row matches, zero rows are
            // affected and the adapter raises a concurrency error.
            this._adapter.DeleteCommand.CommandText = "DELETE FROM \"REPORT\" WHERE ((\"ID\" = @Original_ID))";
            this._adapter.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            global::FirebirdSql.Data.FirebirdClient.FbParameter param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@Original_ID";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "ID";
            // The Original version is the key the row had when loaded, so a row whose ID was
            // edited before deletion still deletes the stored record. Example: a row loaded with
            // ID 5, edited to 7 and then deleted runs with @Original_ID 5.
            param.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(param);
            this._adapter.InsertCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.InsertCommand.Connection = this.Connection;
            // Writes 14 of the 18 columns. CDATE, UDATE, VISIBLE and ORDR are left out, so values
            // set on a new DataRow for them never reach the database. ID is sent as given, so the
            // row must carry its key before Update.
            this._adapter.InsertCommand.CommandText = "INSERT INTO REPORT\r\n                      (ID, NAME, USEMODIFIED, REVISION, SOURCE, MS" +
                "OURCE, PLACE, PARAM1, PARAM2, PARAM3, PARAM4, PARAM5, CUSER, UUSER)\r\nVALUES     " +
                "(@ID, @NAME, @USEMODIFIED, @REVISION, @SOURCE, @MSOURCE, @PLACE, @PARAM1, @PARAM" +
                "2, @PARAM3, @PARAM4, @PARAM5, \r\n                      @CUSER, @UUSER)";
            this._adapter.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@ID";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "ID";
            // Insert parameters use the current row version, the default, so the values as edited
            // are written.
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@NAME";
            // No DbType is set for NAME, SOURCE or MSOURCE, so the provider infers their type from
            // the value passed.
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "NAME";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@USEMODIFIED";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 2;
            param.IsNullable = true;
            param.SourceColumn = "USEMODIFIED";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@REVISION";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "REVISION";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@SOURCE";
            // 2147483647 is Int32.MaxValue, the largest value the Size property can hold.
            param.Size = 2147483647;
            param.IsNullable = true;
            param.SourceColumn = "SOURCE";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@MSOURCE";
            param.Size = 2147483647;
            param.IsNullable = true;
            param.SourceColumn = "MSOURCE";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PLACE";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PLACE";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PARAM1";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PARAM1";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PARAM2";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PARAM2";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PARAM3";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PARAM3";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PARAM4";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PARAM4";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PARAM5";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PARAM5";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@CUSER";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "CUSER";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@UUSER";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "UUSER";
            this._adapter.InsertCommand.Parameters.Add(param);
            this._adapter.UpdateCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.UpdateCommand.Connection = this.Connection;
            // Sets every column the insert writes except CUSER, so the creating user stays fixed
            // after insert while UUSER is rewritten on each update. CDATE, UDATE, VISIBLE and ORDR
            // aren't touched. ID is in the SET list too, so a changed key is written while WHERE
            // still finds the row by its old one. Example: a row loaded as ID 5 and changed to 7
            // runs SET ID = 7 ... WHERE ID = 5.
            this._adapter.UpdateCommand.CommandText = @"UPDATE    REPORT
SET              ID = @ID, NAME = @NAME, USEMODIFIED = @USEMODIFIED, REVISION = @REVISION, SOURCE = @SOURCE, MSOURCE = @MSOURCE, 
                      PLACE = @PLACE, PARAM1 = @PARAM1, PARAM2 = @PARAM2, PARAM3 = @PARAM3, PARAM4 = @PARAM4, PARAM5 = @PARAM5, 
                      UUSER = @UUSER
WHERE     (ID = @Original_ID)";
            this._adapter.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@ID";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "ID";
            // Uses the current version, the new ID for the SET clause; @Original_ID below carries
            // the old one for WHERE.
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@NAME";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "NAME";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@USEMODIFIED";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 2;
            param.IsNullable = true;
            param.SourceColumn = "USEMODIFIED";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@REVISION";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "REVISION";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@SOURCE";
            param.Size = 2147483647;
            param.IsNullable = true;
            param.SourceColumn = "SOURCE";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@MSOURCE";
            param.Size = 2147483647;
            param.IsNullable = true;
            param.SourceColumn = "MSOURCE";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PLACE";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PLACE";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PARAM1";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PARAM1";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PARAM2";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PARAM2";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PARAM3";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PARAM3";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PARAM4";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PARAM4";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PARAM5";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PARAM5";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@UUSER";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "UUSER";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@Original_ID";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "ID";
            // Only the ID is compared, so edits made by others to other columns since the fill are
            // overwritten without notice. A row already gone from the database affects zero rows,
            // which the adapter reports as a concurrency error.
            param.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(param);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitConnection() {
            // Not opened here. Its string comes from the application's Firebird setting, a
            // different source from the DataCache string that FillTable and UpdateTable use when
            // no transaction is given.
            this._connection = new global::FirebirdSql.Data.FirebirdClient.FbConnection();
            this._connection.ConnectionString = global::FenroNo.Properties.Settings.Default.Firebird;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitCommandCollection() {
            // A single slot: index 0 is the only query this adapter runs.
            this._commandCollection = new global::FirebirdSql.Data.FirebirdClient.FbCommand[1];
            this._commandCollection[0] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._commandCollection[0].Connection = this.Connection;
            // Selects all 18 mapped columns with no WHERE and no ORDER BY, so each fill loads the
            // whole table in whatever order the database returns.
            this._commandCollection[0].CommandText = @"SELECT ID, NAME, USEMODIFIED, REVISION, SOURCE, MSOURCE, PLACE, PARAM1, PARAM2, PARAM3, PARAM4, PARAM5, CDATE, UDATE, CUSER, UUSER, VISIBLE, ORDR
FROM     REPORT";
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(FBDataSet.REPORTDataTable dataTable) {
            // SelectCommand is set on every call. FillTable puts the same command back on the
            // adapter's own connection when it ends.
            this.Adapter.SelectCommand = this.CommandCollection[0];
            // When ClearBeforeFill is false, fetched rows are added to those already present. If
            // the table has a primary key, rows with matching keys are refreshed in place instead
            // of duplicated.
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            // Returns the number of rows added or refreshed. The adapter opens and closes the
            // connection around the query if it was closed.
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(FBDataSet.REPORTDataTable dataTable) {
            // Each row goes to the insert, update or delete command according to its RowState, and
            // unchanged rows are skipped. Returns the count of rows written; rows that succeed
            // have their changes accepted.
            return this.Adapter.Update(dataTable);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(FBDataSet dataSet) {
            // Writes only the dataset's REPORT table and leaves its other tables alone.
            return this.Adapter.Update(dataSet, "REPORT");
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow dataRow) {
            // Wraps the one row in an array. The row's state still picks the command, and an
            // unchanged row yields 0.
            return this.Adapter.Update(new global::System.Data.DataRow[] {
                        dataRow});
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow[] dataRows) {
            // Rows are sent in array order, so the caller controls, for example, whether a delete
            // runs before an insert that reuses the same ID.
            return this.Adapter.Update(dataRows);
        }

        public override void FillTable(System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction)
        {
            // With a transaction, its own connection is used, so the read sees that transaction's
            // uncommitted work. Without one, a new connection is made from DataCache's string, not
            // the settings string the default connection uses.
            FirebirdSql.Data.FirebirdClient.FbConnection connection = transaction != null ? transaction.Connection : new FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString);
            // This rebinds the shared select command for this fill only.
            CommandCollection[0].Connection = connection;
            CommandCollection[0].Transaction = transaction;
            // Assigned here because the adapter has no SelectCommand until one of the two fill
            // methods sets it, and Fill(REPORTDataTable) may never have run.
            Adapter.SelectCommand = CommandCollection[0];
            try
            {
                // Unlike Fill(REPORTDataTable), this never clears the table, so rows already
                // present stay and are appended to or refreshed by primary key.
                Adapter.Fill(table);
            }
            finally
            {
                // Runs even when Fill throws. Connection here is the adapter's default connection,
                // built lazily if needed, and it is passed alongside the connection just used, the
                // transaction and the select command.
                Release(Connection, connection, transaction, CommandCollection[0]);
            }
        }

        public override void UpdateTable(System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction)
        {
            // Makes the same choice as FillTable: the transaction's own connection, or a fresh one
            // from DataCache's string.
            FirebirdSql.Data.FirebirdClient.FbConnection connection = transaction != null ? transaction.Connection : new FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString);
            // All three commands are rebound for this call. Any one left on an old connection
            // would fail only when a row in that state shows up.
            Adapter.UpdateCommand.Connection = connection;
            Adapter.UpdateCommand.Transaction = transaction;
            Adapter.InsertCommand.Connection = connection;
            Adapter.InsertCommand.Transaction = transaction;
            Adapter.DeleteCommand.Connection = connection;
            Adapter.DeleteCommand.Transaction = transaction;
            try
            {
                // Rows are routed by RowState as in the Update overloads. A zero-row update or
                // delete throws a concurrency error, and the finally block still runs.
                Adapter.Update(table);
            }
            finally
            {
                // All three commands go to Release together, whichever of them the table's rows
                // actually used.
                Release(Connection, connection, transaction, Adapter.UpdateCommand, Adapter.InsertCommand, Adapter.DeleteCommand);
            }
        }
    }
}
