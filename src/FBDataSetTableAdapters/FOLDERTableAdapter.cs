/*
 * Reads and writes rows of the Firebird FOLDER table through an FbDataAdapter, pairing each result
 * column with the same-named column of the typed FOLDER table. The adapter, its default connection
 * and the single full-table SELECT are each built on first access, so any member may be called
 * first. Reading the adapter also reads Connection, so the connection string from the Firebird
 * setting is consumed then at the latest. Fill and the Update overloads run on whatever connection
 * the shared command objects currently hold. FillTable and UpdateTable, overriding the base
 * TableAdapter, point those same objects at a caller's transaction, or at a new connection built
 * from DataCache.ConnectionString, for one call and hand them to Release in a finally block.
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
    public class FOLDERTableAdapter : TableAdapter {
        
        /// <summary>
        /// Created by InitAdapter on the first read of Adapter. It holds the table mapping and the
        /// INSERT, UPDATE and DELETE commands, while its SelectCommand is assigned anew by each
        /// fill method.
        /// </summary>
        private global::FirebirdSql.Data.FirebirdClient.FbDataAdapter _adapter;
        
        /// <summary>
        /// Default connection, built from the Firebird setting on the first read of Connection or
        /// replaced through its setter. Fill and the Update overloads reach the database through it
        /// unless a command has been rebound elsewhere.
        /// </summary>
        private global::FirebirdSql.Data.FirebirdClient.FbConnection _connection;
        
        /// <summary>
        /// One-element array built by InitCommandCollection. Index 0 is the full-table SELECT that
        /// Fill and FillTable both hand to the adapter, so its Connection and Transaction are
        /// shared state between them.
        /// </summary>
        private global::FirebirdSql.Data.FirebirdClient.FbCommand[] _commandCollection;

        /// <summary>
        /// Read only by Fill. FillTable ignores it and always adds to the table it is given.
        /// </summary>
        private bool _clearBeforeFill;
        /// <summary>
        /// Turns ClearBeforeFill on, so a plain Fill replaces the table's contents rather than
        /// adding to them. Nothing touches the database here, because the adapter, connection and
        /// commands are all created lazily.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public FOLDERTableAdapter() {
            this.ClearBeforeFill = true;
        }
        
        /// <summary>
        /// Builds the adapter and its three write commands on first use. That build reads
        /// Connection, so the default connection object is created at that moment if it did not
        /// exist yet.
        /// </summary>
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
        
        /// <summary>
        /// The getter creates a settings-based connection on first use. The setter stores the new
        /// value before it reads Adapter, so an adapter built during this call binds its commands
        /// straight to the new value. It then moves the existing write commands and the SELECT over
        /// as well.
        /// </summary>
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
                // Rebinds the SELECT too, so a later Fill runs on the new connection. Reading
                // CommandCollection here builds it if needed, and the build binds it through
                // Connection, which already returns the new value.
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    if (((this.CommandCollection[i] != null) 
                                && (this.CommandCollection[i] != null))) {
                        this.CommandCollection[i].Connection = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// Protected so derived adapters can reach the SELECT. On its first read it binds to
        /// Connection as it stands at that moment.
        /// </summary>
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
        
        /// <summary>
        /// When false, Fill leaves the current rows in place and the adapter adds the fetched rows
        /// to them. Rows whose primary key matches are refreshed if the table defines a key, so
        /// repeated fills without a key let the table grow with duplicates.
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
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitAdapter() {
            this._adapter = new global::FirebirdSql.Data.FirebirdClient.FbDataAdapter();
            // The adapter names an unnamed result set "Table" by default. This mapping routes that
            // result to the typed FOLDER table and pairs each result column with the DataTable
            // column of the same name.
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "FOLDER";
            tableMapping.ColumnMappings.Add("ID", "ID");
            tableMapping.ColumnMappings.Add("NAME", "NAME");
            tableMapping.ColumnMappings.Add("PRODUCTVIEW", "PRODUCTVIEW");
            tableMapping.ColumnMappings.Add("COLOR", "COLOR");
            tableMapping.ColumnMappings.Add("CONSIST", "CONSIST");
            tableMapping.ColumnMappings.Add("TASTE", "TASTE");
            tableMapping.ColumnMappings.Add("DRY", "DRY");
            tableMapping.ColumnMappings.Add("GREASE", "GREASE");
            tableMapping.ColumnMappings.Add("SUGER", "SUGER");
            tableMapping.ColumnMappings.Add("SALT", "SALT");
            tableMapping.ColumnMappings.Add("GERBER", "GERBER");
            tableMapping.ColumnMappings.Add("KMA", "KMA");
            tableMapping.ColumnMappings.Add("BGKP", "BGKP");
            tableMapping.ColumnMappings.Add("ECOLI", "ECOLI");
            tableMapping.ColumnMappings.Add("SAUREUS", "SAUREUS");
            tableMapping.ColumnMappings.Add("PROTEUS", "PROTEUS");
            tableMapping.ColumnMappings.Add("PATOGEN", "PATOGEN");
            tableMapping.ColumnMappings.Add("PARENTID", "PARENTID");
            tableMapping.ColumnMappings.Add("PRODUCTTYPE", "PRODUCTTYPE");
            tableMapping.ColumnMappings.Add("REMARK", "REMARK");
            tableMapping.ColumnMappings.Add("DRYK", "DRYK");
            tableMapping.ColumnMappings.Add("SYNID", "SYNID");
            tableMapping.ColumnMappings.Add("SALTMAX", "SALTMAX");
            tableMapping.ColumnMappings.Add("BIOSANPIN", "BIOSANPIN");
            // CDATE, UDATE and CODE are mapped for reading, but neither the INSERT nor the UPDATE
            // below writes them. Edits to these columns in the DataTable therefore never reach the
            // database through this adapter.
            tableMapping.ColumnMappings.Add("CDATE", "CDATE");
            tableMapping.ColumnMappings.Add("UDATE", "UDATE");
            tableMapping.ColumnMappings.Add("CUSER", "CUSER");
            tableMapping.ColumnMappings.Add("UUSER", "UUSER");
            tableMapping.ColumnMappings.Add("CODE", "CODE");
            tableMapping.ColumnMappings.Add("STORECOND", "STORECOND");
            tableMapping.ColumnMappings.Add("UID", "UID");
            this._adapter.TableMappings.Add(tableMapping);
            // The DELETE matches on the key alone and compares no other column. A row changed in
            // the database since it was filled is still deleted.
            this._adapter.DeleteCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.DeleteCommand.Connection = this.Connection;
            this._adapter.DeleteCommand.CommandText = "DELETE FROM FOLDER\r\nWHERE     (ID = @Original_ID)";
            this._adapter.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            global::FirebirdSql.Data.FirebirdClient.FbParameter par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@Original_ID";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 4;
            par1.IsNullable = true;
            par1.SourceColumn = "ID";
            // The Original version makes this parameter take the ID the row had when it was loaded
            // or last accepted. A row whose ID was edited before deletion is therefore still found
            // by its stored key.
            par1.SourceVersion = System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(par1);
            this._adapter.InsertCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.InsertCommand.Connection = this.Connection;
            // ID is sent from the row's current value like every other listed column, so the key
            // comes from the DataRow. CDATE, UDATE and CODE are not listed, so their stored values
            // do not come from the row.
            this._adapter.InsertCommand.CommandText = @"INSERT INTO FOLDER
                  (ID, NAME, PRODUCTVIEW, COLOR, CONSIST, TASTE, DRY, GREASE, SUGER, SALT, GERBER, KMA, BGKP, ECOLI, SAUREUS, PROTEUS, PATOGEN, PARENTID, PRODUCTTYPE, REMARK, DRYK, SYNID, SALTMAX, 
                  BIOSANPIN, CUSER, UUSER, STORECOND, UID)
VALUES (@ID, @NAME, @PRODUCTVIEW, @COLOR, @CONSIST, @TASTE, @DRY, @GREASE, @SUGER, @SALT, @GERBER, @KMA, @BGKP, @ECOLI, @SAUREUS, @PROTEUS, @PATOGEN, @PARENTID, @PRODUCTTYPE, 
                  @REMARK, @DRYK, @SYNID, @SALTMAX, @BIOSANPIN, @CUSER, @UUSER, @STORECOND, @UID)";
            this._adapter.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            // Each parameter names a SourceColumn and leaves SourceVersion at its default. When
            // Update runs this command, the adapter therefore copies that column's current value
            // from the row being written into the parameter.
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@ID";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 4;
            par1.IsNullable = true;
            par1.SourceColumn = "ID";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@NAME";
            par1.Size = 254;
            par1.IsNullable = true;
            par1.SourceColumn = "NAME";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@PRODUCTVIEW";
            par1.Size = 2147483647;
            par1.IsNullable = true;
            par1.SourceColumn = "PRODUCTVIEW";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@COLOR";
            par1.Size = 2147483647;
            par1.IsNullable = true;
            par1.SourceColumn = "COLOR";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@CONSIST";
            par1.Size = 2147483647;
            par1.IsNullable = true;
            par1.SourceColumn = "CONSIST";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@TASTE";
            par1.Size = 2147483647;
            par1.IsNullable = true;
            par1.SourceColumn = "TASTE";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@DRY";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 2;
            par1.IsNullable = true;
            par1.SourceColumn = "DRY";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@GREASE";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 2;
            par1.IsNullable = true;
            par1.SourceColumn = "GREASE";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@SUGER";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 2;
            par1.IsNullable = true;
            par1.SourceColumn = "SUGER";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@SALT";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 2;
            par1.IsNullable = true;
            par1.SourceColumn = "SALT";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@GERBER";
            par1.DbType = System.Data.DbType.Decimal;
            par1.Size = 8;
            par1.IsNullable = true;
            par1.SourceColumn = "GERBER";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@KMA";
            par1.Size = 50;
            par1.IsNullable = true;
            par1.SourceColumn = "KMA";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@BGKP";
            par1.Size = 50;
            par1.IsNullable = true;
            par1.SourceColumn = "BGKP";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@ECOLI";
            par1.Size = 50;
            par1.IsNullable = true;
            par1.SourceColumn = "ECOLI";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@SAUREUS";
            par1.Size = 50;
            par1.IsNullable = true;
            par1.SourceColumn = "SAUREUS";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@PROTEUS";
            par1.Size = 50;
            par1.IsNullable = true;
            par1.SourceColumn = "PROTEUS";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@PATOGEN";
            par1.Size = 50;
            par1.IsNullable = true;
            par1.SourceColumn = "PATOGEN";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@PARENTID";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 4;
            par1.IsNullable = true;
            par1.SourceColumn = "PARENTID";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@PRODUCTTYPE";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 4;
            par1.IsNullable = true;
            par1.SourceColumn = "PRODUCTTYPE";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@REMARK";
            par1.Size = 2147483647;
            par1.IsNullable = true;
            par1.SourceColumn = "REMARK";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@DRYK";
            par1.DbType = System.Data.DbType.Decimal;
            par1.Size = 8;
            par1.IsNullable = true;
            par1.SourceColumn = "DRYK";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@SYNID";
            par1.Size = 20;
            par1.IsNullable = true;
            par1.SourceColumn = "SYNID";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@SALTMAX";
            par1.DbType = System.Data.DbType.Decimal;
            par1.Size = 8;
            par1.IsNullable = true;
            par1.SourceColumn = "SALTMAX";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@BIOSANPIN";
            par1.Size = 20;
            par1.IsNullable = true;
            par1.SourceColumn = "BIOSANPIN";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            // CUSER is written only by the INSERT. The UPDATE sets UUSER but leaves CUSER out, so
            // the value stored at creation is not overwritten by later saves.
            par1.ParameterName = "@CUSER";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 4;
            par1.IsNullable = true;
            par1.SourceColumn = "CUSER";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@UUSER";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 4;
            par1.IsNullable = true;
            par1.SourceColumn = "UUSER";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@STORECOND";
            par1.Size = 2147483647;
            par1.IsNullable = true;
            par1.SourceColumn = "STORECOND";
            this._adapter.InsertCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@UID";
            par1.DbType = System.Data.DbType.Binary;
            par1.Size = 16;
            par1.IsNullable = true;
            par1.SourceColumn = "UID";
            this._adapter.InsertCommand.Parameters.Add(par1);
            this._adapter.UpdateCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.UpdateCommand.Connection = this.Connection;
            // The UPDATE sets ID = @ID but finds the row by @Original_ID, so an edited key is
            // written onto the stored row it came from. Like the DELETE, it compares no other
            // column, so concurrent changes to other columns are overwritten.
            this._adapter.UpdateCommand.CommandText = @"UPDATE FOLDER
SET          ID = @ID, NAME = @NAME, PRODUCTVIEW = @PRODUCTVIEW, COLOR = @COLOR, CONSIST = @CONSIST, TASTE = @TASTE, DRY = @DRY, GREASE = @GREASE, SUGER = @SUGER, SALT = @SALT, 
                  GERBER = @GERBER, KMA = @KMA, BGKP = @BGKP, ECOLI = @ECOLI, SAUREUS = @SAUREUS, PROTEUS = @PROTEUS, PATOGEN = @PATOGEN, PARENTID = @PARENTID, PRODUCTTYPE = @PRODUCTTYPE, 
                  REMARK = @REMARK, DRYK = @DRYK, SYNID = @SYNID, SALTMAX = @SALTMAX, BIOSANPIN = @BIOSANPIN, UUSER = @UUSER, STORECOND = @STORECOND, UID = @UID
WHERE  (ID = @Original_ID)";
            this._adapter.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@ID";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 4;
            par1.IsNullable = true;
            par1.SourceColumn = "ID";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@NAME";
            par1.Size = 254;
            par1.IsNullable = true;
            par1.SourceColumn = "NAME";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@PRODUCTVIEW";
            par1.Size = 2147483647;
            par1.IsNullable = true;
            par1.SourceColumn = "PRODUCTVIEW";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@COLOR";
            par1.Size = 2147483647;
            par1.IsNullable = true;
            par1.SourceColumn = "COLOR";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@CONSIST";
            par1.Size = 2147483647;
            par1.IsNullable = true;
            par1.SourceColumn = "CONSIST";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@TASTE";
            par1.Size = 2147483647;
            par1.IsNullable = true;
            par1.SourceColumn = "TASTE";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@DRY";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 2;
            par1.IsNullable = true;
            par1.SourceColumn = "DRY";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@GREASE";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 2;
            par1.IsNullable = true;
            par1.SourceColumn = "GREASE";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@SUGER";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 2;
            par1.IsNullable = true;
            par1.SourceColumn = "SUGER";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@SALT";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 2;
            par1.IsNullable = true;
            par1.SourceColumn = "SALT";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@GERBER";
            par1.DbType = System.Data.DbType.Decimal;
            par1.Size = 8;
            par1.IsNullable = true;
            par1.SourceColumn = "GERBER";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@KMA";
            par1.Size = 50;
            par1.IsNullable = true;
            par1.SourceColumn = "KMA";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@BGKP";
            par1.Size = 50;
            par1.IsNullable = true;
            par1.SourceColumn = "BGKP";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@ECOLI";
            par1.Size = 50;
            par1.IsNullable = true;
            par1.SourceColumn = "ECOLI";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@SAUREUS";
            par1.Size = 50;
            par1.IsNullable = true;
            par1.SourceColumn = "SAUREUS";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@PROTEUS";
            par1.Size = 50;
            par1.IsNullable = true;
            par1.SourceColumn = "PROTEUS";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@PATOGEN";
            par1.Size = 50;
            par1.IsNullable = true;
            par1.SourceColumn = "PATOGEN";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@PARENTID";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 4;
            par1.IsNullable = true;
            par1.SourceColumn = "PARENTID";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@PRODUCTTYPE";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 4;
            par1.IsNullable = true;
            par1.SourceColumn = "PRODUCTTYPE";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@REMARK";
            par1.Size = 2147483647;
            par1.IsNullable = true;
            par1.SourceColumn = "REMARK";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@DRYK";
            par1.DbType = System.Data.DbType.Decimal;
            par1.Size = 8;
            par1.IsNullable = true;
            par1.SourceColumn = "DRYK";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@SYNID";
            par1.Size = 20;
            par1.IsNullable = true;
            par1.SourceColumn = "SYNID";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@SALTMAX";
            par1.DbType = System.Data.DbType.Decimal;
            par1.Size = 8;
            par1.IsNullable = true;
            par1.SourceColumn = "SALTMAX";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@BIOSANPIN";
            par1.Size = 20;
            par1.IsNullable = true;
            par1.SourceColumn = "BIOSANPIN";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@UUSER";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 4;
            par1.IsNullable = true;
            par1.SourceColumn = "UUSER";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@STORECOND";
            par1.Size = 2147483647;
            par1.IsNullable = true;
            par1.SourceColumn = "STORECOND";
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@Original_ID";
            par1.DbType = System.Data.DbType.Int32;
            par1.Size = 4;
            par1.IsNullable = true;
            par1.SourceColumn = "ID";
            // Reads the ID the row was loaded with rather than its edited value. This is what lets
            // the WHERE clause locate the row after its ID has changed in the DataTable.
            par1.SourceVersion = System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(par1);
            par1 = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            par1.ParameterName = "@UID";
            par1.DbType = System.Data.DbType.Binary;
            par1.Size = 16;
            par1.IsNullable = true;
            par1.SourceColumn = "UID";
            this._adapter.UpdateCommand.Parameters.Add(par1);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitConnection() {
            // Only creates the connection object and assigns the string from the Firebird setting.
            // It is not opened here. DataAdapter opens a closed connection for each Fill or Update
            // and closes it again afterwards.
            this._connection = new global::FirebirdSql.Data.FirebirdClient.FbConnection();
            this._connection.ConnectionString = global::FenroNo.Properties.Settings.Default.Firebird;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitCommandCollection() {
            // Holds one SELECT with no WHERE clause, so every fill loads all FOLDER rows. Its
            // column list includes CDATE, UDATE and CODE, which the write commands omit.
            this._commandCollection = new global::FirebirdSql.Data.FirebirdClient.FbCommand[1];
            this._commandCollection[0] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            // Binding through Connection creates the default connection here if none exists yet,
            // so building the SELECT alone is enough to read the Firebird setting.
            this._commandCollection[0].Connection = this.Connection;
            this._commandCollection[0].CommandText = @"SELECT ID, NAME, PRODUCTVIEW, COLOR, CONSIST, TASTE, DRY, GREASE, SUGER, SALT, GERBER, KMA, BGKP, ECOLI, SAUREUS, PROTEUS, PATOGEN, PARENTID, PRODUCTTYPE, REMARK, DRYK, SYNID, SALTMAX, 
                  BIOSANPIN, CDATE, UDATE, CUSER, UUSER, CODE, STORECOND, UID
FROM     FOLDER";
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(FBDataSet.FOLDERDataTable dataTable) {
            // Rebinds the SELECT on every call. FillTable puts the shared command back on the
            // adapter's own connection when it ends.
            this.Adapter.SelectCommand = this.CommandCollection[0];
            // Clears only while ClearBeforeFill is set, which is the constructor default. The
            // clear happens before the read, so if the read then throws, the table is left empty.
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            // Runs on whatever connection and transaction CommandCollection[0] holds at this
            // moment. That is the settings connection unless the Connection setter or an earlier
            // FillTable and its Release left it bound elsewhere. Returns the count the adapter
            // reports for rows added or refreshed.
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(FBDataSet.FOLDERDataTable dataTable) {
            // Sends each changed row through the INSERT, UPDATE or DELETE chosen by its RowState,
            // on the commands' current connection. With the adapter's default settings, a command
            // that affects no row stops the call with a DBConcurrencyException. Each row that
            // succeeds has its changes accepted and reads as Unchanged afterwards.
            return this.Adapter.Update(dataTable);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(FBDataSet dataSet) {
            // Passes the name FOLDER, so the set must hold a table of that name or the adapter
            // throws. Rows in every other table of the set are not sent.
            return this.Adapter.Update(dataSet, "FOLDER");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow dataRow) {
            // Wraps the single row in an array so the same per-row dispatch as the other overloads
            // applies. A row whose RowState is Unchanged sends nothing, and the call returns 0.
            return this.Adapter.Update(new global::System.Data.DataRow[] {
                        dataRow});
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow[] dataRows) {
            // Every row is written with this adapter's FOLDER commands, whatever table it belongs
            // to. Each row is expected to carry the columns the parameters name as SourceColumn.
            return this.Adapter.Update(dataRows);
        }

        /// <summary>
        /// Fills any DataTable passed in and never clears it first. When a transaction is passed,
        /// the read runs inside it. Otherwise it uses a new connection built from
        /// DataCache.ConnectionString instead of the settings connection, so the two paths reach
        /// different databases if those strings differ.
        /// </summary>
        public override void FillTable(System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction) {
            // A transaction brings its own connection, which keeps the read within that
            // transaction's work and lets it see changes the transaction has not yet committed.
            // Without one, a fresh connection object is made for this call only.
            FirebirdSql.Data.FirebirdClient.FbConnection cnn = ((transaction != null) ? transaction.Connection : new FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString));
            // The SELECT command object is shared, so this connection and transaction are set on
            // it for this fill only.
            CommandCollection[0].Connection = cnn;  
            // Assigning null on the no-transaction path also clears a transaction left on the
            // shared command by an earlier call. The SELECT then runs outside any caller
            // transaction.
            CommandCollection[0].Transaction = transaction;  
            // Reading Adapter here may build it. That build binds the write commands to the
            // default Connection, not to cnn, so only the SELECT is moved onto cnn for this fill.
            Adapter.SelectCommand = CommandCollection[0];
            try {
                // The adapter opens cnn if it is closed and closes it again afterwards, so a fresh
                // connection is not left open. A connection owned by a transaction is already open
                // and stays open.
                Adapter.Fill(table);
            }
            finally {
                // Runs even when Fill throws. Reading Connection here creates the default settings
                // connection if it was never built, and only then is it passed to Release together
                // with the connection actually used.
                Release(Connection, cnn, transaction, CommandCollection[0]);
            }
        }
        
        /// <summary>
        /// Writes the table's pending changes inside the caller's transaction when one is given.
        /// Otherwise it uses a fresh connection from DataCache.ConnectionString, whereas the Update
        /// overloads use the settings connection.
        /// </summary>
        public override void UpdateTable(System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction) {
            // Chooses the connection the same way as FillTable. Reading Adapter on the following
            // lines builds it first if needed, binding its commands to Connection before they are
            // moved onto cnn.
            FirebirdSql.Data.FirebirdClient.FbConnection cnn = ((transaction != null) ? transaction.Connection : new FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString));
            // All three commands are rebound because DataAdapter.Update picks one per row by its
            // RowState. A command left on another connection or transaction would run outside the
            // caller's work. They are rebound for this call only.
            Adapter.UpdateCommand.Connection = cnn; Adapter.UpdateCommand.Transaction = transaction;
            Adapter.InsertCommand.Connection = cnn; Adapter.InsertCommand.Transaction = transaction;
            Adapter.DeleteCommand.Connection = cnn; Adapter.DeleteCommand.Transaction = transaction;
            try {
                // Changes are applied one row at a time. With the adapter's defaults, a row whose
                // command affects nothing raises DBConcurrencyException and ends the call. When a
                // transaction was passed, rows sent before the failure remain in it until the
                // caller commits or rolls back.
                Adapter.Update(table);
            }
            finally {
                // Runs even if Update throws. It hands the default connection, the connection
                // actually used, the transaction and all three rebound commands to Release.
                Release(Connection, cnn, transaction, Adapter.UpdateCommand, Adapter.InsertCommand, Adapter.DeleteCommand);
            }
        }
    }
}
