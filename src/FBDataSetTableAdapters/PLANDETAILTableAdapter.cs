/*
 * Reads and writes the database table PLANDETAIL for a DataTable with the same eight columns, such
 * as FBDataSet.PLANDETAIL. A static column list gives the name and Firebird type of each column
 * for the mappings and for the insert and update parameters, while the SQL text names the same
 * columns separately. FillTable and UpdateTable attach the shared adapter's commands to the
 * caller's transaction, or to a fresh connection when there is none.
 */
using System.Collections.Generic;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace FenroNo.FBDataSetTableAdapters {
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    public class PLANDETAILTableAdapter : global::FenroNo.TableAdapter {
        /// <summary>
        /// Built on first access through Adapter and kept for the life of this instance. Its
        /// commands are rebound to a connection on every FillTable or UpdateTable call.
        /// </summary>
        private FbDataAdapter _adapter;

        // Столбцы таблицы PLANDETAIL и типы их параметров.
        private static readonly KeyValuePair<string, FbDbType>[] columns = {
                new KeyValuePair<string, FbDbType>("ID", FbDbType.Integer),
                new KeyValuePair<string, FbDbType>("PLANMENUID", FbDbType.Integer),
                new KeyValuePair<string, FbDbType>("ORDERNUMBER", FbDbType.Integer),
                new KeyValuePair<string, FbDbType>("PRODUCTID", FbDbType.Integer),
                new KeyValuePair<string, FbDbType>("NUMBER", FbDbType.Double),
                new KeyValuePair<string, FbDbType>("PRICE", FbDbType.Double),
                new KeyValuePair<string, FbDbType>("AMOUNT", FbDbType.Double),
                new KeyValuePair<string, FbDbType>("COST", FbDbType.Double) };

        private FbDataAdapter Adapter {
            get {
                if ((this._adapter == null)) {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }

        private void InitAdapter() {
            this._adapter = new FbDataAdapter();
            var tableMapping = new global::System.Data.Common.DataTableMapping("Table", "PLANDETAIL");
            foreach (var column in columns)
                tableMapping.ColumnMappings.Add(column.Key, column.Key);
            this._adapter.TableMappings.Add(tableMapping);
            this._adapter.SelectCommand = new FbCommand("SELECT ID, PLANMENUID, ORDERNUMBER, PRODUCTID, NUMBER, PRICE, AMOUNT, COST FROM PLANDETAIL");
            this._adapter.DeleteCommand = new FbCommand("DELETE FROM PLANDETAIL WHERE (ID = @Original_ID)");
            this._adapter.InsertCommand = new FbCommand("INSERT INTO PLANDETAIL (ID, PLANMENUID, ORDERNUMBER, PRODUCTID, NUMBER, PRICE, AMOUNT, COST) VALUES (@ID, @PLANMENUID, @ORDERNUMBER, @PRODUCTID, @NUMBER, @PRICE, @AMOUNT, @COST)");
            this._adapter.UpdateCommand = new FbCommand("UPDATE PLANDETAIL SET ID = @ID, PLANMENUID = @PLANMENUID, ORDERNUMBER = @ORDERNUMBER, PRODUCTID = @PRODUCTID, NUMBER = @NUMBER, PRICE = @PRICE, AMOUNT = @AMOUNT, COST = @COST WHERE (ID = @Original_ID)");
            foreach (var column in columns) {
                // Each parameter takes its value from the same-named column of the row being
                // saved, so the types listed here must match the columns: Integer for the int
                // columns, Double for the double ones.
                this._adapter.InsertCommand.Parameters.Add("@" + column.Key, column.Value, 0, column.Key);
                this._adapter.UpdateCommand.Parameters.Add("@" + column.Key, column.Value, 0, column.Key);
            }
            // Строка ищется по ключу, прочитанному из базы.
            this._adapter.UpdateCommand.Parameters.Add("@Original_ID", FbDbType.Integer, 0, "ID").SourceVersion = DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add("@Original_ID", FbDbType.Integer, 0, "ID").SourceVersion = DataRowVersion.Original;
        }

        public override void FillTable(DataTable table, FbTransaction transaction) {
            // With a transaction, its already open connection is used. Without one, each call
            // creates a new connection from DataCache.ConnectionString, which the adapter opens
            // for the call and closes afterward.
            FbConnection connection = transaction != null ? transaction.Connection : new FbConnection(DataCache.ConnectionString);
            this.Adapter.SelectCommand.Connection = connection;
            this.Adapter.SelectCommand.Transaction = transaction;
            // Rows whose ID is already in the table are refreshed in place, because ID is the
            // table's primary key.
            this.Adapter.Fill(table);
        }

        public override void UpdateTable(DataTable table, FbTransaction transaction) {
            FbConnection connection = transaction != null ? transaction.Connection : new FbConnection(DataCache.ConnectionString);
            this.Adapter.UpdateCommand.Connection = connection;
            this.Adapter.UpdateCommand.Transaction = transaction;
            this.Adapter.InsertCommand.Connection = connection;
            this.Adapter.InsertCommand.Transaction = transaction;
            this.Adapter.DeleteCommand.Connection = connection;
            this.Adapter.DeleteCommand.Transaction = transaction;
            // Plan lines that the data set marked deleted by cascade from a PLANMENU row are still
            // pending here, since the relation does not accept children with their parent. This
            // call sends a DELETE for each of them, and an UPDATE or DELETE that matches no
            // database row throws DBConcurrencyException.
            this.Adapter.Update(table);
        }
    }
}
