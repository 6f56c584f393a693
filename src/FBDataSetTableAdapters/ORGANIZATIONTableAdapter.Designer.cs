#pragma warning disable 1591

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
    public class ORGANIZATIONTableAdapter : TableAdapter
	{
        private global::FirebirdSql.Data.FirebirdClient.FbDataAdapter _adapter;

        private global::FirebirdSql.Data.FirebirdClient.FbConnection _connection;

        private global::FirebirdSql.Data.FirebirdClient.FbCommand[] _commandCollection;

        private bool _clearBeforeFill;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public ORGANIZATIONTableAdapter() {
            this.ClearBeforeFill = true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private global::FirebirdSql.Data.FirebirdClient.FbDataAdapter Adapter
        {
            get
            {
                if ((this._adapter == null))
                {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        internal global::FirebirdSql.Data.FirebirdClient.FbConnection Connection
        {
            get
            {
                if ((this._connection == null))
                {
                    this.InitConnection();
                }
                return this._connection;
            }
            set
            {
                this._connection = value;
                if ((this.Adapter.InsertCommand != null))
                {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if ((this.Adapter.DeleteCommand != null))
                {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if ((this.Adapter.UpdateCommand != null))
                {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1))
                {
                    if ((this.CommandCollection[i] != null))
                    {
                        this.CommandCollection[i].Connection = value;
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
            tableMapping.DataSetTable = "ORGANIZATION";
            tableMapping.ColumnMappings.Add("ID", "ID");
            tableMapping.ColumnMappings.Add("NAME", "NAME");
            tableMapping.ColumnMappings.Add("OBJECTNAME", "OBJECTNAME");
            tableMapping.ColumnMappings.Add("ADDRES1", "ADDRES1");
            tableMapping.ColumnMappings.Add("ADDRES2", "ADDRES2");
            tableMapping.ColumnMappings.Add("PHONE", "PHONE");
            tableMapping.ColumnMappings.Add("INN", "INN");
            tableMapping.ColumnMappings.Add("NAME1", "NAME1");
            tableMapping.ColumnMappings.Add("FAMILY1", "FAMILY1");
            tableMapping.ColumnMappings.Add("FATHER1", "FATHER1");
            tableMapping.ColumnMappings.Add("JOBTITLE1", "JOBTITLE1");
            tableMapping.ColumnMappings.Add("NAME2", "NAME2");
            tableMapping.ColumnMappings.Add("FAMILY2", "FAMILY2");
            tableMapping.ColumnMappings.Add("FATHER2", "FATHER2");
            tableMapping.ColumnMappings.Add("JOBTITLE2", "JOBTITLE2");
            tableMapping.ColumnMappings.Add("NAME3", "NAME3");
            tableMapping.ColumnMappings.Add("FAMILY3", "FAMILY3");
            tableMapping.ColumnMappings.Add("FATHER3", "FATHER3");
            tableMapping.ColumnMappings.Add("JOBTITLE3", "JOBTITLE3");
            tableMapping.ColumnMappings.Add("ISDEFAULT", "ISDEFAULT");
            tableMapping.ColumnMappings.Add("BRANCH", "BRANCH");
            tableMapping.ColumnMappings.Add("NAME4", "NAME4");
            tableMapping.ColumnMappings.Add("FAMILY4", "FAMILY4");
            tableMapping.ColumnMappings.Add("FATHER4", "FATHER4");
            tableMapping.ColumnMappings.Add("JOBTITLE4", "JOBTITLE4");
            tableMapping.ColumnMappings.Add("CDATE", "CDATE");
            tableMapping.ColumnMappings.Add("UDATE", "UDATE");
            tableMapping.ColumnMappings.Add("CUSER", "CUSER");
            tableMapping.ColumnMappings.Add("UUSER", "UUSER");
            tableMapping.ColumnMappings.Add("REGINFO", "REGINFO");
            tableMapping.ColumnMappings.Add("WORKTIME", "WORKTIME");
            tableMapping.ColumnMappings.Add("BANKCARD", "BANKCARD");
            tableMapping.ColumnMappings.Add("SYNID", "SYNID");
            tableMapping.ColumnMappings.Add("UID", "UID");
            this._adapter.TableMappings.Add(tableMapping);
            this._adapter.DeleteCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.DeleteCommand.Connection = this.Connection;
            this._adapter.DeleteCommand.CommandText = "DELETE FROM \"ORGANIZATION\" WHERE ((\"ID\" = @Original_ID))";
            this._adapter.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            global::FirebirdSql.Data.FirebirdClient.FbParameter param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@Original_ID";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "ID";
            param.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(param);
            this._adapter.InsertCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.InsertCommand.Connection = this.Connection;
            this._adapter.InsertCommand.CommandText = @"INSERT INTO ""ORGANIZATION"" (""ID"", ""NAME"", ""OBJECTNAME"", ""ADDRES1"", ""ADDRES2"", ""PHONE"", ""INN"", ""NAME1"", ""FAMILY1"", ""FATHER1"", ""JOBTITLE1"", ""NAME2"", ""FAMILY2"", ""FATHER2"", ""JOBTITLE2"", ""NAME3"", ""FAMILY3"", ""FATHER3"", ""JOBTITLE3"", ""ISDEFAULT"", ""BRANCH"", ""NAME4"", ""FAMILY4"", ""FATHER4"", ""JOBTITLE4"", ""CDATE"", ""UDATE"", ""CUSER"", ""UUSER"", ""REGINFO"", ""WORKTIME"", ""BANKCARD"", ""SYNID"", ""UID"") VALUES (@ID, @NAME, @OBJECTNAME, @ADDRES1, @ADDRES2, @PHONE, @INN, @NAME1, @FAMILY1, @FATHER1, @JOBTITLE1, @NAME2, @FAMILY2, @FATHER2, @JOBTITLE2, @NAME3, @FAMILY3, @FATHER3, @JOBTITLE3, @ISDEFAULT, @BRANCH, @NAME4, @FAMILY4, @FATHER4, @JOBTITLE4, @CDATE, @UDATE, @CUSER, @UUSER, @REGINFO, @WORKTIME, @BANKCARD, @SYNID, @UID)";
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
            param.ParameterName = "@OBJECTNAME";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "OBJECTNAME";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@ADDRES1";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "ADDRES1";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@ADDRES2";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "ADDRES2";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PHONE";
            param.Size = 100;
            param.IsNullable = true;
            param.SourceColumn = "PHONE";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@INN";
            param.Size = 100;
            param.IsNullable = true;
            param.SourceColumn = "INN";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@NAME1";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "NAME1";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FAMILY1";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FAMILY1";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FATHER1";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FATHER1";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@JOBTITLE1";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "JOBTITLE1";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@NAME2";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "NAME2";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FAMILY2";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FAMILY2";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FATHER2";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FATHER2";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@JOBTITLE2";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "JOBTITLE2";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@NAME3";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "NAME3";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FAMILY3";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FAMILY3";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FATHER3";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FATHER3";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@JOBTITLE3";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "JOBTITLE3";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@ISDEFAULT";
            param.DbType = global::System.Data.DbType.Int16;
            param.Size = 2;
            param.IsNullable = true;
            param.SourceColumn = "ISDEFAULT";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@BRANCH";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "BRANCH";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@NAME4";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "NAME4";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FAMILY4";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FAMILY4";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FATHER4";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FATHER4";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@JOBTITLE4";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "JOBTITLE4";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@CDATE";
            param.DbType = global::System.Data.DbType.DateTime;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "CDATE";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@UDATE";
            param.DbType = global::System.Data.DbType.DateTime;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "UDATE";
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
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@REGINFO";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "REGINFO";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@WORKTIME";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "WORKTIME";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@BANKCARD";
            param.DbType = global::System.Data.DbType.Int16;
            param.Size = 2;
            param.IsNullable = true;
            param.SourceColumn = "BANKCARD";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@SYNID";
            param.Size = 20;
            param.IsNullable = true;
            param.SourceColumn = "SYNID";
            this._adapter.InsertCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@UID";
            param.Size = 16;
            param.DbType = global::System.Data.DbType.Binary;
            param.IsNullable = true;
            param.SourceColumn = "UID";
            this._adapter.InsertCommand.Parameters.Add(param);
            this._adapter.UpdateCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.UpdateCommand.Connection = this.Connection;
            this._adapter.UpdateCommand.CommandText = @"UPDATE ""ORGANIZATION"" SET ""ID"" = @ID, ""NAME"" = @NAME, ""OBJECTNAME"" = @OBJECTNAME, ""ADDRES1"" = @ADDRES1, ""ADDRES2"" = @ADDRES2, ""PHONE"" = @PHONE, ""INN"" = @INN, ""NAME1"" = @NAME1, ""FAMILY1"" = @FAMILY1, ""FATHER1"" = @FATHER1, ""JOBTITLE1"" = @JOBTITLE1, ""NAME2"" = @NAME2, ""FAMILY2"" = @FAMILY2, ""FATHER2"" = @FATHER2, ""JOBTITLE2"" = @JOBTITLE2, ""NAME3"" = @NAME3, ""FAMILY3"" = @FAMILY3, ""FATHER3"" = @FATHER3, ""JOBTITLE3"" = @JOBTITLE3, ""ISDEFAULT"" = @ISDEFAULT, ""BRANCH"" = @BRANCH, ""NAME4"" = @NAME4, ""FAMILY4"" = @FAMILY4, ""FATHER4"" = @FATHER4, ""JOBTITLE4"" = @JOBTITLE4, ""CDATE"" = @CDATE, ""UDATE"" = @UDATE, ""CUSER"" = @CUSER, ""UUSER"" = @UUSER, ""REGINFO"" = @REGINFO, ""WORKTIME"" = @WORKTIME, ""BANKCARD"" = @BANKCARD, ""SYNID"" = @SYNID, ""UID"" = @UID WHERE ((""ID"" = @Original_ID))";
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
            param.ParameterName = "@OBJECTNAME";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "OBJECTNAME";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@ADDRES1";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "ADDRES1";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@ADDRES2";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "ADDRES2";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@PHONE";
            param.Size = 100;
            param.IsNullable = true;
            param.SourceColumn = "PHONE";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@INN";
            param.Size = 100;
            param.IsNullable = true;
            param.SourceColumn = "INN";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@NAME1";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "NAME1";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FAMILY1";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FAMILY1";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FATHER1";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FATHER1";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@JOBTITLE1";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "JOBTITLE1";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@NAME2";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "NAME2";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FAMILY2";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FAMILY2";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FATHER2";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FATHER2";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@JOBTITLE2";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "JOBTITLE2";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@NAME3";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "NAME3";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FAMILY3";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FAMILY3";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FATHER3";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FATHER3";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@JOBTITLE3";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "JOBTITLE3";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@ISDEFAULT";
            param.DbType = global::System.Data.DbType.Int16;
            param.Size = 2;
            param.IsNullable = true;
            param.SourceColumn = "ISDEFAULT";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@BRANCH";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "BRANCH";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@NAME4";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "NAME4";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FAMILY4";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FAMILY4";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@FATHER4";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "FATHER4";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@JOBTITLE4";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "JOBTITLE4";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@CDATE";
            param.DbType = global::System.Data.DbType.DateTime;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "CDATE";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@UDATE";
            param.DbType = global::System.Data.DbType.DateTime;
            param.Size = 8;
            param.IsNullable = true;
            param.SourceColumn = "UDATE";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@CUSER";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "CUSER";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@UUSER";
            param.DbType = global::System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            param.SourceColumn = "UUSER";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@REGINFO";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "REGINFO";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@WORKTIME";
            param.Size = 254;
            param.IsNullable = true;
            param.SourceColumn = "WORKTIME";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@BANKCARD";
            param.DbType = global::System.Data.DbType.Int16;
            param.Size = 2;
            param.IsNullable = true;
            param.SourceColumn = "BANKCARD";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@SYNID";
            param.Size = 20;
            param.IsNullable = true;
            param.SourceColumn = "SYNID";
            this._adapter.UpdateCommand.Parameters.Add(param);
            param = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            param.ParameterName = "@UID";
            param.Size = 16;
            param.DbType = global::System.Data.DbType.Binary;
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
            this._commandCollection[0].Connection = this.Connection;
            this._commandCollection[0].CommandText = @"SELECT ID, NAME, OBJECTNAME, ADDRES1, ADDRES2, PHONE, INN, NAME1, FAMILY1, FATHER1, JOBTITLE1, NAME2, FAMILY2, FATHER2, JOBTITLE2, NAME3, FAMILY3, FATHER3, JOBTITLE3, ISDEFAULT, BRANCH, NAME4, 
                  FAMILY4, FATHER4, JOBTITLE4, CDATE, UDATE, CUSER, UUSER, REGINFO, WORKTIME, BANKCARD, SYNID, UID
FROM     ORGANIZATION";
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(FBDataSet.ORGANIZATIONDataTable dataTable) {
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
        public virtual int Update(FBDataSet.ORGANIZATIONDataTable dataTable) {
            return this.Adapter.Update(dataTable);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(FBDataSet dataSet) {
            return this.Adapter.Update(dataSet, "ORGANIZATION");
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
            FirebirdSql.Data.FirebirdClient.FbConnection conn = transaction != null ? transaction.Connection : new FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString);
            CommandCollection[0].Connection = conn;
            CommandCollection[0].Transaction = transaction;
            Adapter.SelectCommand = CommandCollection[0];
            try
            {
                Adapter.Fill(table);
            }
            finally
            {
                Release(Connection, conn, transaction, CommandCollection[0]);
            }
        }
        
        public override void UpdateTable(System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction)
        {
            FirebirdSql.Data.FirebirdClient.FbConnection conn = transaction != null ? transaction.Connection : new FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString);
            Adapter.UpdateCommand.Connection = conn;
            Adapter.UpdateCommand.Transaction = transaction;
            Adapter.InsertCommand.Connection = conn;
            Adapter.InsertCommand.Transaction = transaction;
            Adapter.DeleteCommand.Connection = conn;
            Adapter.DeleteCommand.Transaction = transaction;
            try
            {
                Adapter.Update(table);
            }
            finally
            {
                Release(Connection, conn, transaction, Adapter.UpdateCommand, Adapter.InsertCommand, Adapter.DeleteCommand);
            }
        }
    }
}

#pragma warning restore 1591
