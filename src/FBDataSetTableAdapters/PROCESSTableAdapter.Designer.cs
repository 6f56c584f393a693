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
    public class PROCESSTableAdapter : global::FenroNo.TableAdapter {
        private global::FirebirdSql.Data.FirebirdClient.FbDataAdapter _adapter;
        private global::FirebirdSql.Data.FirebirdClient.FbConnection _connection;
        private global::FirebirdSql.Data.FirebirdClient.FbCommand[] _commandCollection;
        private bool _clearBeforeFill;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public PROCESSTableAdapter() {
            this.ClearBeforeFill = true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private global::FirebirdSql.Data.FirebirdClient.FbDataAdapter Adapter {
            get {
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
                if ((this._connection == null)) {
                    this.InitConnection();
                }
                return this._connection;
            }
            set {
                this._connection = value;
                if ((this.Adapter.InsertCommand != null)) {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if ((this.Adapter.DeleteCommand != null)) {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if ((this.Adapter.UpdateCommand != null)) {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                if ((this.CommandCollection != null)) {
                    for (int i = 0; (i < this.CommandCollection.Length); i++) {
                        if ((this.CommandCollection[i] != null)) {
                            ((global::FirebirdSql.Data.FirebirdClient.FbCommand)(this.CommandCollection[i])).Connection = value;
                        }
                    }
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        protected global::FirebirdSql.Data.FirebirdClient.FbCommand[] CommandCollection {
            get {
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
            this._adapter = new global::FirebirdSql.Data.FirebirdClient.FbDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "PROCESS";
            tableMapping.ColumnMappings.Add("ID", "ID");
            tableMapping.ColumnMappings.Add("NAME", "NAME");
            tableMapping.ColumnMappings.Add("PRODUCTID", "PRODUCTID");
            tableMapping.ColumnMappings.Add("COLDPROC", "COLDPROC");
            tableMapping.ColumnMappings.Add("HOTPROC", "HOTPROC");
            tableMapping.ColumnMappings.Add("FINALPROC", "FINALPROC");
            tableMapping.ColumnMappings.Add("WHITE", "WHITE");
            tableMapping.ColumnMappings.Add("GREASE", "GREASE");
            tableMapping.ColumnMappings.Add("CH", "CH");
            tableMapping.ColumnMappings.Add("ISDEFAULT", "ISDEFAULT");
            tableMapping.ColumnMappings.Add("UID", "UID");
            this._adapter.TableMappings.Add(tableMapping);
            this._adapter.DeleteCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.DeleteCommand.Connection = this.Connection;
            this._adapter.DeleteCommand.CommandText = @"DELETE FROM PROCESS
WHERE     (ID = @Original_ID)";
            this._adapter.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            global::FirebirdSql.Data.FirebirdClient.FbParameter param;
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@Original_ID";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "ID";
            param.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(param);
            this._adapter.InsertCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.InsertCommand.Connection = this.Connection;
            this._adapter.InsertCommand.CommandText = "INSERT INTO \"PROCESS\" (\"ID\", \"NAME\", \"PRODUCTID\", \"COLDPROC\", \"HOTPROC\", \"FINALPRO" +
                "C\", \"WHITE\", \"GREASE\", \"CH\", \"ISDEFAULT\", \"UID\") VALUES (@ID, @NAME, @PRODUCTID" +
                ", @COLDPROC, @HOTPROC, @FINALPROC, @WHITE, @GREASE, @CH, @ISDEFAULT, @UID)";
            this._adapter.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@ID";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "ID";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@NAME";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "NAME";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PRODUCTID";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PRODUCTID";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@COLDPROC";
            param.DbType = global::System.Data.DbType.Double;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "COLDPROC";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@HOTPROC";
            param.DbType = global::System.Data.DbType.Double;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "HOTPROC";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FINALPROC";
            param.DbType = global::System.Data.DbType.Double;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "FINALPROC";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@WHITE";
            param.DbType = global::System.Data.DbType.Double;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "WHITE";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@GREASE";
            param.DbType = global::System.Data.DbType.Double;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "GREASE";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@CH";
            param.DbType = global::System.Data.DbType.Double;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "CH";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@ISDEFAULT";
            param.DbType = global::System.Data.DbType.Int16;
            param.Size = 2;
            param.IsNullable = true;
            param.SourceColumn = "ISDEFAULT";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@UID";
            param.DbType = global::System.Data.DbType.Binary;
            param.Size = 16;
            param.IsNullable = true;
            param.SourceColumn = "UID";
            this._adapter.InsertCommand.Parameters.Add(param);
            this._adapter.UpdateCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.UpdateCommand.Connection = this.Connection;
            this._adapter.UpdateCommand.CommandText = @"UPDATE    PROCESS
SET              ID = @ID, NAME = @NAME, PRODUCTID = @PRODUCTID, COLDPROC = @COLDPROC, HOTPROC = @HOTPROC, FINALPROC = @FINALPROC,
                      WHITE = @WHITE, GREASE = @GREASE, CH = @CH, ISDEFAULT = @ISDEFAULT, UID = @UID
WHERE     (ID = @Original_ID)";
            this._adapter.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@ID";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "ID";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@NAME";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "NAME";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PRODUCTID";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "PRODUCTID";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@COLDPROC";
            param.DbType = global::System.Data.DbType.Decimal;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "COLDPROC";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@HOTPROC";
            param.DbType = global::System.Data.DbType.Decimal;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "HOTPROC";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FINALPROC";
            param.DbType = global::System.Data.DbType.Decimal;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "FINALPROC";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@WHITE";
            param.DbType = global::System.Data.DbType.Decimal;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "WHITE";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@GREASE";
            param.DbType = global::System.Data.DbType.Decimal;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "GREASE";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@CH";
            param.DbType = global::System.Data.DbType.Decimal;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "CH";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@ISDEFAULT";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 2;
            param.IsNullable = true;
            param.SourceColumn = "ISDEFAULT";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@UID";
            param.DbType = global::System.Data.DbType.Binary;
            param.Size = 16;
            param.IsNullable = true;
            param.SourceColumn = "UID";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@Original_ID";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "ID";
            param.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(param);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitConnection() {
            this._connection = new global::FirebirdSql.Data.FirebirdClient.FbConnection();
            this._connection.ConnectionString = global::FenroNo.Properties.Settings.Default.Firebird;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitCommandCollection() {
            this._commandCollection = new global::FirebirdSql.Data.FirebirdClient.FbCommand[1];
            this._commandCollection[0] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            ((global::FirebirdSql.Data.FirebirdClient.FbCommand)(this._commandCollection[0])).Connection = this.Connection;
            ((global::FirebirdSql.Data.FirebirdClient.FbCommand)(this._commandCollection[0])).CommandText = "SELECT \"ID\", \"NAME\", \"PRODUCTID\", \"COLDPROC\", \"HOTPROC\", \"FINALPROC\", \"WHIT" +
                "E\", \"GREASE\", \"CH\", \"ISDEFAULT\", \"UID\" FROM \"PROCESS\"";
            ((global::FirebirdSql.Data.FirebirdClient.FbCommand)(this._commandCollection[0])).CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(FBDataSet.PROCESSDataTable dataTable) {
            this.Adapter.SelectCommand = this.CommandCollection[0];
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(FBDataSet.PROCESSDataTable dataTable) {
            return this.Adapter.Update(dataTable);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(FBDataSet dataSet) {
            return this.Adapter.Update(dataSet, "PROCESS");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow dataRow) {
            return this.Adapter.Update(new global::System.Data.DataRow[] {
                        dataRow});
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow[] dataRows) {
            return this.Adapter.Update(dataRows);
        }
        
        public override void FillTable(System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction) {
            var connection = transaction != null
                ? transaction.Connection
                : new global::FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString);

            this.CommandCollection[0].Connection = connection;
            this.CommandCollection[0].Transaction = transaction;
            this.Adapter.SelectCommand = this.CommandCollection[0];

            try {
                this.Adapter.Fill(table);
            }
            finally {
                Release(this.Connection, connection, transaction, this.CommandCollection[0]);
            }
        }

        public override void UpdateTable(System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction) {
            var connection = transaction != null
                ? transaction.Connection
                : new global::FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString);

            this.Adapter.UpdateCommand.Connection  = connection;
            this.Adapter.InsertCommand.Connection  = connection;
            this.Adapter.DeleteCommand.Connection  = connection;

            this.Adapter.UpdateCommand.Transaction = transaction;
            this.Adapter.InsertCommand.Transaction = transaction;
            this.Adapter.DeleteCommand.Transaction = transaction;

            try {
                this.Adapter.Update(table);
            }
            finally {
                Release(this.Connection, connection, transaction, this.Adapter.UpdateCommand, this.Adapter.InsertCommand, this.Adapter.DeleteCommand);
            }
        }
    }
}

#pragma warning restore 1591
