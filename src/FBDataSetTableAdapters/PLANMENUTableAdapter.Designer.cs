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
    public class PLANMENUTableAdapter : TableAdapter {
        private FirebirdSql.Data.FirebirdClient.FbDataAdapter _adapter;
        private FirebirdSql.Data.FirebirdClient.FbConnection _connection;
        private FirebirdSql.Data.FirebirdClient.FbCommand[] _commandCollection;
        private bool _clearBeforeFill;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public PLANMENUTableAdapter() {
            this.ClearBeforeFill = true;
        }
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
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    if ((this.CommandCollection[i] != null)) {
                        ((global::FirebirdSql.Data.FirebirdClient.FbCommand)(this.CommandCollection[i])).Connection = value;
                    }
                }
            }
        }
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
            this._adapter = new FirebirdSql.Data.FirebirdClient.FbDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "PLANMENU";
            tableMapping.ColumnMappings.Add("ID", "ID");
            tableMapping.ColumnMappings.Add("PLANDATE", "PLANDATE");
            tableMapping.ColumnMappings.Add("NUMBER", "NUMBER");
            tableMapping.ColumnMappings.Add("ORGANIZATIONID", "ORGANIZATIONID");
            tableMapping.ColumnMappings.Add("SYNID", "SYNID");
            tableMapping.ColumnMappings.Add("AMOUNT", "AMOUNT");
            tableMapping.ColumnMappings.Add("CDATE", "CDATE");
            tableMapping.ColumnMappings.Add("UDATE", "UDATE");
            tableMapping.ColumnMappings.Add("CUSER", "CUSER");
            tableMapping.ColumnMappings.Add("UUSER", "UUSER");
            tableMapping.ColumnMappings.Add("UID", "UID");
            this._adapter.TableMappings.Add(tableMapping);
            this._adapter.DeleteCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.DeleteCommand.Connection = this.Connection;
            this._adapter.DeleteCommand.CommandText = "DELETE FROM PLANMENU\r\nWHERE     (ID = @Original_ID)";
            this._adapter.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter1.ParameterName = "@Original_ID";
            fbParameter1.DbType = global::System.Data.DbType.Int32;
            fbParameter1.Size = 4;
            fbParameter1.IsNullable = true;
            fbParameter1.SourceColumn = "ID";
            fbParameter1.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(fbParameter1);
            this._adapter.InsertCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.InsertCommand.Connection = this.Connection;
            this._adapter.InsertCommand.CommandText = "INSERT INTO PLANMENU\r\n                      (ID, PLANDATE, NUMBER, ORGANIZATIONID, SYNID, AMOUNT, CUSER, UUSER, UID)\r\nVALUES     (@ID, @PLANDATE, @NUMBER, @ORGANIZATIONID, @SYNID, @AMOUNT, @CUSER, @UUSER, @UID)";
            this._adapter.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter2 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter2.ParameterName = "@ID";
            fbParameter2.DbType = global::System.Data.DbType.Int32;
            fbParameter2.Size = 4;
            fbParameter2.IsNullable = true;
            fbParameter2.SourceColumn = "ID";
            this._adapter.InsertCommand.Parameters.Add(fbParameter2);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter3 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter3.ParameterName = "@PLANDATE";
            fbParameter3.DbType = global::System.Data.DbType.DateTime;
            fbParameter3.Size = 4;
            fbParameter3.IsNullable = true;
            fbParameter3.SourceColumn = "PLANDATE";
            this._adapter.InsertCommand.Parameters.Add(fbParameter3);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter4 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter4.ParameterName = "@NUMBER";
            fbParameter4.DbType = global::System.Data.DbType.Int32;
            fbParameter4.Size = 4;
            fbParameter4.IsNullable = true;
            fbParameter4.SourceColumn = "NUMBER";
            this._adapter.InsertCommand.Parameters.Add(fbParameter4);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter5 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter5.ParameterName = "@ORGANIZATIONID";
            fbParameter5.DbType = global::System.Data.DbType.Int32;
            fbParameter5.Size = 4;
            fbParameter5.IsNullable = true;
            fbParameter5.SourceColumn = "ORGANIZATIONID";
            this._adapter.InsertCommand.Parameters.Add(fbParameter5);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter6 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter6.ParameterName = "@SYNID";
            fbParameter6.Size = 20;
            fbParameter6.IsNullable = true;
            fbParameter6.SourceColumn = "SYNID";
            this._adapter.InsertCommand.Parameters.Add(fbParameter6);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter7 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter7.ParameterName = "@AMOUNT";
            fbParameter7.DbType = global::System.Data.DbType.Decimal;
            fbParameter7.Size = 8;
            fbParameter7.IsNullable = true;
            fbParameter7.SourceColumn = "AMOUNT";
            this._adapter.InsertCommand.Parameters.Add(fbParameter7);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter8 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter8.ParameterName = "@CUSER";
            fbParameter8.DbType = global::System.Data.DbType.Int32;
            fbParameter8.Size = 4;
            fbParameter8.IsNullable = true;
            fbParameter8.SourceColumn = "CUSER";
            this._adapter.InsertCommand.Parameters.Add(fbParameter8);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter9 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter9.ParameterName = "@UUSER";
            fbParameter9.DbType = global::System.Data.DbType.Int32;
            fbParameter9.Size = 4;
            fbParameter9.IsNullable = true;
            fbParameter9.SourceColumn = "UUSER";
            this._adapter.InsertCommand.Parameters.Add(fbParameter9);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter10 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter10.ParameterName = "@UID";
            fbParameter10.DbType = global::System.Data.DbType.Binary;
            fbParameter10.Size = 16;
            fbParameter10.IsNullable = true;
            fbParameter10.SourceColumn = "UID";
            this._adapter.InsertCommand.Parameters.Add(fbParameter10);
            this._adapter.UpdateCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.UpdateCommand.Connection = this.Connection;
            this._adapter.UpdateCommand.CommandText = "UPDATE    PLANMENU\r\nSET              ID = @ID, PLANDATE = @PLANDATE, NUMBER = @NUMBER, ORGANIZATIONID = @ORGANIZATIONID, SYNID = @SYNID, AMOUNT = @AMOUNT, \r\n                      UUSER = @UUSER, UID = @UID\r\nWHERE     (ID = @Original_ID)";
            this._adapter.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter11 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter11.ParameterName = "@ID";
            fbParameter11.DbType = global::System.Data.DbType.Int32;
            fbParameter11.Size = 4;
            fbParameter11.IsNullable = true;
            fbParameter11.SourceColumn = "ID";
            this._adapter.UpdateCommand.Parameters.Add(fbParameter11);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter12 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter12.ParameterName = "@PLANDATE";
            fbParameter12.DbType = global::System.Data.DbType.DateTime;
            fbParameter12.Size = 4;
            fbParameter12.IsNullable = true;
            fbParameter12.SourceColumn = "PLANDATE";
            this._adapter.UpdateCommand.Parameters.Add(fbParameter12);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter13 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter13.ParameterName = "@NUMBER";
            fbParameter13.DbType = global::System.Data.DbType.Int32;
            fbParameter13.Size = 4;
            fbParameter13.IsNullable = true;
            fbParameter13.SourceColumn = "NUMBER";
            this._adapter.UpdateCommand.Parameters.Add(fbParameter13);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter14 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter14.ParameterName = "@ORGANIZATIONID";
            fbParameter14.DbType = global::System.Data.DbType.Int32;
            fbParameter14.Size = 4;
            fbParameter14.IsNullable = true;
            fbParameter14.SourceColumn = "ORGANIZATIONID";
            this._adapter.UpdateCommand.Parameters.Add(fbParameter14);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter15 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter15.ParameterName = "@SYNID";
            fbParameter15.Size = 20;
            fbParameter15.IsNullable = true;
            fbParameter15.SourceColumn = "SYNID";
            this._adapter.UpdateCommand.Parameters.Add(fbParameter15);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter16 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter16.ParameterName = "@AMOUNT";
            fbParameter16.DbType = global::System.Data.DbType.Decimal;
            fbParameter16.Size = 8;
            fbParameter16.IsNullable = true;
            fbParameter16.SourceColumn = "AMOUNT";
            this._adapter.UpdateCommand.Parameters.Add(fbParameter16);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter17 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter17.ParameterName = "@UUSER";
            fbParameter17.DbType = global::System.Data.DbType.Int32;
            fbParameter17.Size = 4;
            fbParameter17.IsNullable = true;
            fbParameter17.SourceColumn = "UUSER";
            this._adapter.UpdateCommand.Parameters.Add(fbParameter17);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter18 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter18.ParameterName = "@UID";
            fbParameter18.DbType = global::System.Data.DbType.Binary;
            fbParameter18.Size = 16;
            fbParameter18.IsNullable = true;
            fbParameter18.SourceColumn = "UID";
            this._adapter.UpdateCommand.Parameters.Add(fbParameter18);
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter19 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            fbParameter19.ParameterName = "@Original_ID";
            fbParameter19.DbType = global::System.Data.DbType.Int32;
            fbParameter19.Size = 4;
            fbParameter19.IsNullable = true;
            fbParameter19.SourceColumn = "ID";
            fbParameter19.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(fbParameter19);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitConnection() {
            this._connection = new FirebirdSql.Data.FirebirdClient.FbConnection();
            this._connection.ConnectionString = global::FenroNo.Properties.Settings.Default.Firebird;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitCommandCollection() {
            this._commandCollection = new FirebirdSql.Data.FirebirdClient.FbCommand[1];
            this._commandCollection[0] = new FirebirdSql.Data.FirebirdClient.FbCommand();
            this._commandCollection[0].Connection = this.Connection;
            this._commandCollection[0].CommandText = "SELECT     ID, PLANDATE, NUMBER, ORGANIZATIONID, SYNID, AMOUNT, CDATE, UDATE, CU" +
                "SER, UUSER, UID FROM PLANMENU";
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(FBDataSet.PLANMENUDataTable dataTable) {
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
        public virtual int Update(FBDataSet.PLANMENUDataTable dataTable) {
            return this.Adapter.Update(dataTable);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(FBDataSet dataSet) {
            return this.Adapter.Update(dataSet, "PLANMENU");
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
        public override void FillTable(System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction)
        {
            
            FirebirdSql.Data.FirebirdClient.FbConnection connection = transaction != null ? transaction.Connection : new FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString);
            this.CommandCollection[0].Connection = connection;
            this.CommandCollection[0].Transaction = transaction;
            this.Adapter.SelectCommand = this.CommandCollection[0];
            try
            {
                this.Adapter.Fill(table);
            }
            finally
            {
                Release(this.Connection, connection, transaction, this.CommandCollection[0]);
            }
        }
        
        public override void UpdateTable(System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction)
        {
            FirebirdSql.Data.FirebirdClient.FbConnection connection = transaction != null ? transaction.Connection : new FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString);
            this.Adapter.UpdateCommand.Connection = connection;
            this.Adapter.UpdateCommand.Transaction = transaction;
            this.Adapter.InsertCommand.Connection = connection;
            this.Adapter.InsertCommand.Transaction = transaction;
            this.Adapter.DeleteCommand.Connection = connection;
            this.Adapter.DeleteCommand.Transaction = transaction;
            try
            {
                this.Adapter.Update(table);
            }
            finally
            {
                Release(this.Connection, connection, transaction, this.Adapter.UpdateCommand, this.Adapter.InsertCommand, this.Adapter.DeleteCommand);
            }
        }
    }
}

#pragma warning restore 1591
