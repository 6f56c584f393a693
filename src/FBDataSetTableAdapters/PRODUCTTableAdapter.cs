/*
 * Moves rows between the PRODUCT table of a Firebird database and the typed PRODUCT table of
 * FBDataSet, using one FbDataAdapter that carries a SELECT, INSERT, UPDATE and DELETE statement.
 * The adapter, the default connection and the select command are each built lazily on first
 * access. Building the adapter or the select command reads the Connection property, so the default
 * connection, taken from the Firebird setting, is created before them. Fill and the Update
 * overloads run on that default connection. FillTable and UpdateTable point the same commands at a
 * transaction's connection or at a new one from DataCache for a single call, then pass everything
 * to Release. Database rows are matched only by ID, using the ID value as it was loaded.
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
    public class PRODUCTTableAdapter : TableAdapter {
        
        /// <summary>
        /// Created on first read of Adapter by InitAdapter. After that it holds the single INSERT,
        /// UPDATE and DELETE command set that every save in this class goes through.
        /// </summary>
        private global::FirebirdSql.Data.FirebirdClient.FbDataAdapter _adapter;
        
        /// <summary>
        /// Default connection, created on first read of Connection or replaced through its setter.
        /// FillTable and UpdateTable also read it, so it gets built even when those methods run on
        /// another connection.
        /// </summary>
        private global::FirebirdSql.Data.FirebirdClient.FbConnection _connection;
        
        /// <summary>
        /// Holds the select command at index 0, created on first read of CommandCollection. The
        /// same instance is reused by Fill and FillTable, so a connection or transaction stored on
        /// it by one call stays there until something reassigns it.
        /// </summary>
        private global::FirebirdSql.Data.FirebirdClient.FbCommand[] _commandCollection;

        /// <summary>
        /// Backing flag for ClearBeforeFill. Only Fill checks it; FillTable never clears the table
        /// it fills.
        /// </summary>
        private bool _clearBeforeFill;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public PRODUCTTableAdapter() {
            // Defaults to clearing, so a repeated Fill replaces the table's contents rather than
            // adding the same rows again.
            this.ClearBeforeFill = true;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private global::FirebirdSql.Data.FirebirdClient.FbDataAdapter Adapter {
            // Building the adapter also builds the default connection, because InitAdapter reads
            // Connection for each of its three commands.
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
            // The connection is created but not opened here. The data adapter opens a closed
            // connection for a Fill or Update and closes it again afterwards.
            get {
                if ((this._connection == null)) {
                    this.InitConnection();
                }
                return this._connection;
            }
            // The field is stored first, so if the next lines trigger InitAdapter or
            // InitCommandCollection, the commands they create read the new value rather than
            // building a default one.
            set {
                this._connection = value;
                // Reading Adapter here builds the adapter if it does not exist yet, so the null
                // checks only skip commands that were removed after the adapter was built.
                if ((this.Adapter.InsertCommand != null)) {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if ((this.Adapter.DeleteCommand != null)) {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if ((this.Adapter.UpdateCommand != null)) {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                // Reading CommandCollection likewise builds the select command on demand, which
                // means the connection change also reaches selects that have never run.
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    if ((this.CommandCollection[i] != null)) {
                        ((global::FirebirdSql.Data.FirebirdClient.FbCommand)(this.CommandCollection[i])).Connection = value;
                    }
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        protected global::FirebirdSql.Data.FirebirdClient.FbCommand[] CommandCollection {
            // InitCommandCollection reads Connection, so the first access to this property also
            // creates the default connection if none was set.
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
            // When true, Fill empties the target table before loading. When false, loaded rows are
            // added to the rows already there, or, where the table has a primary key, rows with a
            // matching key are refreshed instead.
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
            // Builds the adapter with all three write commands in one go, so UpdateTable can set
            // their Connection and Transaction without checking for null.
            this._adapter = new global::FirebirdSql.Data.FirebirdClient.FbDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            // The data adapter names its first result set "Table" by default. This mapping routes
            // that result into the dataset table called PRODUCT.
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "PRODUCT";
            // Each source column maps to a dataset column of the same name. A column renamed in
            // the SELECT needs a matching change here and in the parameters' SourceColumn values.
            tableMapping.ColumnMappings.Add("ID", "ID");
            tableMapping.ColumnMappings.Add("NAME", "NAME");
            tableMapping.ColumnMappings.Add("UNIT", "UNIT");
            tableMapping.ColumnMappings.Add("GRAMM", "GRAMM");
            tableMapping.ColumnMappings.Add("BUYPRICE", "BUYPRICE");
            tableMapping.ColumnMappings.Add("WHITE", "WHITE");
            tableMapping.ColumnMappings.Add("GREASE", "GREASE");
            tableMapping.ColumnMappings.Add("CH", "CH");
            tableMapping.ColumnMappings.Add("DRY", "DRY");
            tableMapping.ColumnMappings.Add("SUGER", "SUGER");
            tableMapping.ColumnMappings.Add("FAT", "FAT");
            tableMapping.ColumnMappings.Add("SALT", "SALT");
            tableMapping.ColumnMappings.Add("STATE", "STATE");
            tableMapping.ColumnMappings.Add("PRODUCTTYPE", "PRODUCTTYPE");
            tableMapping.ColumnMappings.Add("FOLDERID", "FOLDERID");
            tableMapping.ColumnMappings.Add("REMARK", "REMARK");
            tableMapping.ColumnMappings.Add("ALKO", "ALKO");
            tableMapping.ColumnMappings.Add("SYNID", "SYNID");
            tableMapping.ColumnMappings.Add("VITA", "VITA");
            tableMapping.ColumnMappings.Add("VITB", "VITB");
            tableMapping.ColumnMappings.Add("VITB1", "VITB1");
            tableMapping.ColumnMappings.Add("VITB2", "VITB2");
            tableMapping.ColumnMappings.Add("VITC", "VITC");
            tableMapping.ColumnMappings.Add("VITD", "VITD");
            tableMapping.ColumnMappings.Add("VITE", "VITE");
            tableMapping.ColumnMappings.Add("VITPP", "VITPP");
            tableMapping.ColumnMappings.Add("MINCA", "MINCA");
            tableMapping.ColumnMappings.Add("MINK", "MINK");
            tableMapping.ColumnMappings.Add("MINMG", "MINMG");
            tableMapping.ColumnMappings.Add("MINFE", "MINFE");
            tableMapping.ColumnMappings.Add("MINNA", "MINNA");
            tableMapping.ColumnMappings.Add("MINP", "MINP");
            tableMapping.ColumnMappings.Add("CDATE", "CDATE");
            tableMapping.ColumnMappings.Add("UDATE", "UDATE");
            tableMapping.ColumnMappings.Add("CUSER", "CUSER");
            tableMapping.ColumnMappings.Add("UUSER", "UUSER");
            tableMapping.ColumnMappings.Add("CODE", "CODE");
            tableMapping.ColumnMappings.Add("PARTS", "PARTS");
            tableMapping.ColumnMappings.Add("UID", "UID");
            this._adapter.TableMappings.Add(tableMapping);
            // Deletes are keyed by ID alone, and no other column is compared. A row that someone
            // else changed after it was loaded is still deleted.
            this._adapter.DeleteCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.DeleteCommand.Connection = this.Connection;
            this._adapter.DeleteCommand.CommandText = "DELETE FROM PRODUCT\r\nWHERE     (ID = @Original_ID)";
            this._adapter.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            global::FirebirdSql.Data.FirebirdClient.FbParameter parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            // The placeholder in the command text and ParameterName must match, or the statement
            // receives no value for the key.
            parameter.ParameterName = "@Original_ID";
            parameter.DbType = global::System.Data.DbType.Int32;
            // The size of 4 bytes matches the Int32 DbType. The numeric columns below follow the
            // same pattern, with 4 for Int32 and 8 for Decimal or DateTime.
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ID";
            // Original makes the parameter take the ID as it was when loaded, not as it was
            // edited. For example, a row loaded with ID 7 and changed to ID 9 still deletes
            // database row 7.
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(parameter);
            // The insert writes every mapped column except CDATE, UDATE and CODE. Values the row
            // holds in those three columns are not sent, so what they contain after an insert is
            // decided by the database.
            this._adapter.InsertCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.InsertCommand.Connection = this.Connection;
            this._adapter.InsertCommand.CommandText = @"INSERT INTO PRODUCT
                  (ID, NAME, UNIT, GRAMM, BUYPRICE, WHITE, GREASE, CH, DRY, SUGER, FAT, SALT, STATE, PRODUCTTYPE, FOLDERID, REMARK, ALKO, SYNID, VITA, VITB, VITB1, VITB2, VITC, VITD, VITE, VITPP, MINCA, MINK, MINMG,
                  MINFE, MINNA, MINP, CUSER, UUSER, PARTS, UID)
VALUES (@ID, @NAME, @UNIT, @GRAMM, @BUYPRICE, @WHITE, @GREASE, @CH, @DRY, @SUGER, @FAT, @SALT, @STATE, @PRODUCTTYPE, @FOLDERID, @REMARK, @ALKO, @SYNID, @VITA, @VITB, @VITB1, @VITB2,
                  @VITC, @VITD, @VITE, @VITPP, @MINCA, @MINK, @MINMG, @MINFE, @MINNA, @MINP, @CUSER, @UUSER, @PARTS, @UID)";
            this._adapter.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            // ID is sent from the row itself, so a new row must already carry its ID value when
            // Update runs; nothing here reads a generated key back.
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@ID";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ID";
            // Insert parameters keep the default SourceVersion, Current, so they take each
            // column's edited value.
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            // No DbType is set for NAME, so the provider infers the type from the value it
            // receives. Size caps the parameter at 254, the same way 15 does for UNIT and 20 for
            // SYNID.
            parameter.ParameterName = "@NAME";
            parameter.Size = 254;
            parameter.IsNullable = true;
            parameter.SourceColumn = "NAME";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@UNIT";
            parameter.Size = 15;
            parameter.IsNullable = true;
            parameter.SourceColumn = "UNIT";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@GRAMM";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "GRAMM";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@BUYPRICE";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "BUYPRICE";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@WHITE";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "WHITE";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@GREASE";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "GREASE";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@CH";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "CH";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@DRY";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "DRY";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@SUGER";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "SUGER";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@FAT";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "FAT";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@SALT";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "SALT";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@STATE";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "STATE";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PRODUCTTYPE";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PRODUCTTYPE";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@FOLDERID";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "FOLDERID";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@REMARK";
            // This size is int.MaxValue, which leaves REMARK values effectively without a length
            // cap on the parameter.
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "REMARK";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@ALKO";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ALKO";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@SYNID";
            parameter.Size = 20;
            parameter.IsNullable = true;
            parameter.SourceColumn = "SYNID";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITA";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITA";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITB";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITB";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITB1";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITB1";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITB2";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITB2";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITC";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITC";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITD";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITD";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITE";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITE";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITPP";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITPP";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MINCA";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MINCA";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MINK";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MINK";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MINMG";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MINMG";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MINFE";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MINFE";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MINNA";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MINNA";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MINP";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MINP";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@CUSER";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "CUSER";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@UUSER";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "UUSER";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PARTS";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PARTS";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@UID";
            // UID is sent as raw bytes, with the size fixed at 16.
            parameter.DbType = global::System.Data.DbType.Binary;
            parameter.Size = 16;
            parameter.IsNullable = true;
            parameter.SourceColumn = "UID";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            // Built in the same way as the insert parameters, with one difference. Unlike the
            // insert, the update also writes CDATE and UDATE, so the values held in the row
            // overwrite those columns in the database.
            this._adapter.UpdateCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._adapter.UpdateCommand.Connection = this.Connection;
            // SET ID = @ID together with WHERE ID = @Original_ID lets an edited key move the
            // database row. For example, loaded ID 7 edited to 9 updates row 7 so that it becomes
            // row 9.
            this._adapter.UpdateCommand.CommandText = @"UPDATE PRODUCT
SET          ID = @ID, NAME = @NAME, UNIT = @UNIT, GRAMM = @GRAMM, BUYPRICE = @BUYPRICE, WHITE = @WHITE, GREASE = @GREASE, CH = @CH, DRY = @DRY, SUGER = @SUGER, FAT = @FAT, SALT = @SALT,
                  STATE = @STATE, PRODUCTTYPE = @PRODUCTTYPE, FOLDERID = @FOLDERID, REMARK = @REMARK, ALKO = @ALKO, SYNID = @SYNID, VITA = @VITA, VITB = @VITB, VITB1 = @VITB1, VITB2 = @VITB2,
                  VITC = @VITC, VITD = @VITD, VITE = @VITE, VITPP = @VITPP, MINCA = @MINCA, MINK = @MINK, MINMG = @MINMG, MINFE = @MINFE, MINNA = @MINNA, MINP = @MINP, CDATE = @CDATE, UDATE = @UDATE,
                  CUSER = @CUSER, UUSER = @UUSER, PARTS = @PARTS, UID = @UID
WHERE  (ID = @Original_ID)";
            this._adapter.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@ID";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ID";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            // The string parameters of the update repeat the insert's settings, so a change to a
            // column's type or length has to be made in both blocks.
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@NAME";
            parameter.Size = 254;
            parameter.IsNullable = true;
            parameter.SourceColumn = "NAME";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@UNIT";
            parameter.Size = 15;
            parameter.IsNullable = true;
            parameter.SourceColumn = "UNIT";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@GRAMM";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "GRAMM";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@BUYPRICE";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "BUYPRICE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@WHITE";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "WHITE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@GREASE";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "GREASE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@CH";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "CH";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@DRY";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "DRY";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@SUGER";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "SUGER";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@FAT";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "FAT";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@SALT";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "SALT";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@STATE";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "STATE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PRODUCTTYPE";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PRODUCTTYPE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@FOLDERID";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "FOLDERID";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@REMARK";
            parameter.Size = 2147483647;
            parameter.IsNullable = true;
            parameter.SourceColumn = "REMARK";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@ALKO";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ALKO";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@SYNID";
            parameter.Size = 20;
            parameter.IsNullable = true;
            parameter.SourceColumn = "SYNID";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITA";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITA";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITB";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITB";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITB1";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITB1";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITB2";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITB2";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITC";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITC";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITD";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITD";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITE";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@VITPP";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "VITPP";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MINCA";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MINCA";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MINK";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MINK";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MINMG";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MINMG";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MINFE";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MINFE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MINNA";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MINNA";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@MINP";
            parameter.DbType = global::System.Data.DbType.Decimal;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "MINP";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            // CDATE and UDATE are DateTime parameters that appear only in the update. CODE appears
            // in neither write statement, so it is read by the SELECT but never saved.
            parameter.ParameterName = "@CDATE";
            parameter.DbType = global::System.Data.DbType.DateTime;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "CDATE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@UDATE";
            parameter.DbType = global::System.Data.DbType.DateTime;
            parameter.Size = 8;
            parameter.IsNullable = true;
            parameter.SourceColumn = "UDATE";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@CUSER";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "CUSER";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@UUSER";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "UUSER";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@PARTS";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "PARTS";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@UID";
            parameter.DbType = global::System.Data.DbType.Binary;
            parameter.Size = 16;
            parameter.IsNullable = true;
            parameter.SourceColumn = "UID";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            // Added after all the SET parameters, so the update binds 38 current column values and
            // then the original ID used by the WHERE clause.
            parameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter();
            parameter.ParameterName = "@Original_ID";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.Size = 4;
            parameter.IsNullable = true;
            parameter.SourceColumn = "ID";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(parameter);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitConnection() {
            // The connection string comes from the application settings entry named Firebird.
            // FillTable and UpdateTable use the one from DataCache instead.
            this._connection = new global::FirebirdSql.Data.FirebirdClient.FbConnection();
            this._connection.ConnectionString = global::FenroNo.Properties.Settings.Default.Firebird;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitCommandCollection() {
            // Only one query exists, so index 0 is the sole select, and both Fill and FillTable
            // use it.
            this._commandCollection = new global::FirebirdSql.Data.FirebirdClient.FbCommand[1];
            this._commandCollection[0] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._commandCollection[0].Connection = this.Connection;
            // Selects every mapped column, including CODE, which neither write statement sends
            // back.
            this._commandCollection[0].CommandText = "SELECT ID, NAME, UNIT, GRAMM, BUYPRICE, WHITE, GREASE, CH, DRY, SUGER, FAT, SALT, " +
                @"STATE, PRODUCTTYPE, FOLDERID, REMARK, ALKO, SYNID, VITA, VITB, VITB1, VITB2, VITC, VITD, VITE, VITPP, MINCA, MINK, MINMG, 
                  MINFE, MINNA, MINP, CDATE, UDATE, CUSER, UUSER, CODE, PARTS, UID
FROM     PRODUCT";
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(FenroNo.FBDataSet.PRODUCTDataTable dataTable) {
            // SelectCommand is set again on each call, so this Fill always runs the query held at
            // index 0, with whatever connection and transaction that command currently has.
            this.Adapter.SelectCommand = this.CommandCollection[0];
            if ((this.ClearBeforeFill == true)) {
                // Clear only runs when ClearBeforeFill is true; otherwise loaded rows are added
                // to, or refresh, the rows already in the table.
                dataTable.Clear();
            }
            // Returns the number of rows added or refreshed. If the connection was closed, the
            // adapter opens it for the query and closes it again.
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(FenroNo.FBDataSet.PRODUCTDataTable dataTable) {
            // For each changed row, the adapter runs the INSERT, UPDATE or DELETE command
            // according to the row's state. If a command affects zero rows, for example when a
            // deleted row's ID no longer exists in the database, it throws DBConcurrencyException.
            return this.Adapter.Update(dataTable);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(FenroNo.FBDataSet dataSet) {
            // Saves only the PRODUCT table of the dataset; changes to other tables in it are left
            // alone.
            return this.Adapter.Update(dataSet, "PRODUCT");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow dataRow) {
            // The row is wrapped in a one-element array so that it goes through the same array
            // overload of the adapter. The return value is 1 if the row was saved and 0 if it had
            // no changes.
            return this.Adapter.Update(new global::System.Data.DataRow[] {
                        dataRow});
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow[] dataRows) {
            // Returns the count of rows saved. Rows that are already unchanged are skipped and not
            // counted.
            return this.Adapter.Update(dataRows);
        }

        public override void FillTable(System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction)
        {
            // With a transaction, the select runs on that transaction's connection, so it can see
            // uncommitted changes made in it. Without one, a new connection is built from
            // DataCache's connection string, and the adapter opens and closes it around the query.
            var connection = transaction != null ? transaction.Connection : new FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString);
            // The connection and transaction are stored on the shared select command for this
            // fill only; a later Fill call runs on the one from the Connection property.
            this.CommandCollection[0].Connection = connection;
            // A null transaction here also clears any transaction left on the shared command by an
            // earlier call.
            this.CommandCollection[0].Transaction = transaction;
            this.Adapter.SelectCommand = this.CommandCollection[0];

            try
            {
                // The table is not cleared first, whatever ClearBeforeFill says, so rows are added
                // to, or refresh, what the table already holds.
                this.Adapter.Fill(table);
            }
            finally
            {
                // The finally block runs whether Fill succeeds or throws. It passes Release the
                // default connection, the connection used for this fill, the transaction and the
                // select command. Reading Connection here creates the default connection if it did
                // not yet exist.
                Release(this.Connection, connection, transaction, this.CommandCollection[0]);
            }
        }

        public override void UpdateTable(System.Data.DataTable table, FirebirdSql.Data.FirebirdClient.FbTransaction transaction)
        {
            // The connection is chosen by the same rule as in FillTable. Reading Adapter in the
            // lines below builds the adapter first, which sets each command to the default
            // connection before these assignments replace it.
            var connection = transaction != null ? transaction.Connection : new FirebirdSql.Data.FirebirdClient.FbConnection(DataCache.ConnectionString);
            // These assignments are undone when this returns, so later Update calls do not reuse
            // this connection and transaction.
            this.Adapter.UpdateCommand.Connection = connection;
            // All three commands receive the same transaction, so the inserts, updates and deletes
            // of one call either all run inside it or, with null, all run outside any transaction.
            // Nothing in this class commits or rolls back.
            this.Adapter.UpdateCommand.Transaction = transaction;
            this.Adapter.InsertCommand.Connection = connection;
            this.Adapter.InsertCommand.Transaction = transaction;
            this.Adapter.DeleteCommand.Connection = connection;
            this.Adapter.DeleteCommand.Transaction = transaction;
            try
            {
                // If one row's command throws, for example with DBConcurrencyException when a row
                // no longer matches by ID, the rows saved before it stay saved on the connection
                // or transaction, and the rows after it are not sent.
                this.Adapter.Update(table);
            }
            finally
            {
                // Release receives all three write commands whether or not the update threw, along
                // with the default connection, the connection used for this update and the
                // transaction.
                Release(this.Connection, connection, transaction, this.Adapter.UpdateCommand, this.Adapter.InsertCommand, this.Adapter.DeleteCommand);
            }
        }
    }
}
#pragma warning restore 1591
