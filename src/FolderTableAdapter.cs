/*
 * Wraps one OleDbDataAdapter that reads and writes the Folder table through a connection the
 * caller supplies. The constructor stores the connection and then builds four commands on it. The
 * select command loads every column ordered by Name. The insert, update and delete commands use
 * positional ? markers, each bound to a column of a DataRow, so the adapter's Update call can turn
 * added, modified and deleted rows back into SQL statements. Callers reach the adapter and
 * connection only through the two read-only properties; nothing here opens, closes or disposes the
 * connection.
 */
namespace FenroNo{
    
    
    /// <summary>
    /// Holds no data itself; its only job is to hand out an adapter whose commands match the Folder
    /// schema, so callers Fill and Update DataTables through the Adapter property.
    /// </summary>
    public class FolderTableAdapter {
        /// <summary>
        /// Assigned once, in InitAdapter, and never replaced afterwards, so every caller of Adapter
        /// shares the same instance and the same command objects.
        /// </summary>
        private System.Data.OleDb.OleDbDataAdapter adapter;
        
        /// <summary>
        /// Supplied by the caller and shared by all four commands; the class never closes or
        /// disposes it, so its lifetime stays with whoever passed it in.
        /// </summary>
        private System.Data.OleDb.OleDbConnection connection;
        
        /// <summary>
        /// The field must be set before InitAdapter runs, because every command reads
        /// this.Connection; reversing the two lines would bind all commands to a null connection.
        /// </summary>
        public FolderTableAdapter(System.Data.OleDb.OleDbConnection connection) {
            this.connection = connection;
            this.InitAdapter();
        }
        
        /// <summary>
        /// Returns the shared adapter rather than a copy, so changes a caller makes to its commands
        /// or parameters affect every later use of this instance.
        /// </summary>
        public System.Data.OleDb.OleDbDataAdapter Adapter {
            get {
                return this.adapter;
            }
        }
        
        /// <summary>
        /// Returns the same connection object passed to the constructor.
        /// </summary>
        public System.Data.OleDb.OleDbConnection Connection {
            get {
                return this.connection;
            }
        }
        
        /// <summary>
        /// Positional ? markers in OleDb are bound by their place in the Parameters collection, not
        /// by name. In each command below, the order of the Add calls must therefore match the
        /// order of the ? markers in its SQL text; the parameter names are only labels.
        /// </summary>
        private void InitAdapter() {
            // The select uses *, so the loaded columns follow the table itself, while insert and
            // update list their columns explicitly; a new Folder column is read on Fill but is not
            // written back until it is added to both commands.
            this.adapter = new System.Data.OleDb.OleDbDataAdapter("select * from Folder order by Name", this.Connection);
            this.adapter.DeleteCommand = new System.Data.OleDb.OleDbCommand();
            this.adapter.DeleteCommand.Connection = this.Connection;
            // Identifiers are quoted with backticks, and the only filter is the key, so a delete
            // succeeds whatever other fields hold in the database.
            this.adapter.DeleteCommand.CommandText = "DELETE FROM `Folder` WHERE ((`Id` = ?))";
            this.adapter.DeleteCommand.CommandType = System.Data.CommandType.Text;
            // Uses the Original version of Id because a deleted DataRow has no Current version to
            // read; a row loaded with Id 4 and then deleted sends DELETE ... WHERE Id = 4. Size,
            // precision and scale are 0 and Value is null, since the adapter fills each value from
            // the source column per row.
            this.adapter.DeleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Id", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, 0, 0, "Id", System.Data.DataRowVersion.Original, false, null));
            this.adapter.InsertCommand = new System.Data.OleDb.OleDbCommand();
            this.adapter.InsertCommand.Connection = this.Connection;
            // The insert writes Id explicitly, so every added row must already carry its Id value
            // before Update is called. The 23 column names match the 23 markers and the 23
            // parameters added next, one to one, in the same order.
            this.adapter.InsertCommand.CommandText = @"INSERT INTO `Folder` (`Id`, `Name`, `ProductType`, `ProductView`, `Color`, `Consist`, `Taste`, `Dry`, `Grease`, `Suger`, `Salt`, `Gerber`, `Kma`, `Bgkp`, `Ecoli`, `Saureus`, `Proteus`, `Patogen`, `ParentId`, `Remark`, `DryK`, `SaltMax`, `BioSanpin` ) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            this.adapter.InsertCommand.CommandType = System.Data.CommandType.Text;
            // Insert parameters all read the Current row version, because a newly added row has no
            // Original version.
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Id", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, 0, 0, "Id", System.Data.DataRowVersion.Current, false, null));
            // VarWChar is used for the shorter Unicode text columns and LongVarWChar for the
            // long-text ones; the OleDbType chosen for each parameter decides how the provider
            // sends the value, so it should match the column's type in the table.
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Name", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Name", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("ProductType", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, 0, 0, "ProductType", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("ProductView", System.Data.OleDb.OleDbType.LongVarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "ProductView", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Color", System.Data.OleDb.OleDbType.LongVarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Color", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Consist", System.Data.OleDb.OleDbType.LongVarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Consist", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Taste", System.Data.OleDb.OleDbType.LongVarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Taste", System.Data.DataRowVersion.Current, false, null));
            // The four flags from Dry through Salt are sent as Boolean, and Gerber, DryK and
            // SaltMax are sent as Double.
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Dry", System.Data.OleDb.OleDbType.Boolean, 0, System.Data.ParameterDirection.Input, 0, 0, "Dry", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Grease", System.Data.OleDb.OleDbType.Boolean, 0, System.Data.ParameterDirection.Input, 0, 0, "Grease", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Suger", System.Data.OleDb.OleDbType.Boolean, 0, System.Data.ParameterDirection.Input, 0, 0, "Suger", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Salt", System.Data.OleDb.OleDbType.Boolean, 0, System.Data.ParameterDirection.Input, 0, 0, "Salt", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Gerber", System.Data.OleDb.OleDbType.Double, 0, System.Data.ParameterDirection.Input, 0, 0, "Gerber", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Kma", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Kma", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Bgkp", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Bgkp", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Ecoli", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Ecoli", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Saureus", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Saureus", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Proteus", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Proteus", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Patogen", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Patogen", System.Data.DataRowVersion.Current, false, null));
            // ParentId is a plain Integer value copied from the row; nothing here checks that it
            // refers to an existing Folder.
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("ParentId", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, 0, 0, "ParentId", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Remark", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Remark", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("DryK", System.Data.OleDb.OleDbType.Double, 0, System.Data.ParameterDirection.Input, 0, 0, "DryK", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("SaltMax", System.Data.OleDb.OleDbType.Double, 0, System.Data.ParameterDirection.Input, 0, 0, "SaltMax", System.Data.DataRowVersion.Current, false, null));
            this.adapter.InsertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("BioSanpin", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "BioSanpin", System.Data.DataRowVersion.Current, false, null));
            // The update command gets its own OleDbCommand on the same connection, separate from
            // the insert command.
            this.adapter.UpdateCommand = new System.Data.OleDb.OleDbCommand();
            this.adapter.UpdateCommand.Connection = this.Connection;
            // Id is not in the SET list, so a changed key is never written: a row whose Id is
            // edited from 3 to 7 updates the record with Id 3 and leaves its Id at 3. The WHERE
            // clause compares only Id, so the update overwrites the stored values whatever they
            // were when the row was loaded.
            this.adapter.UpdateCommand.CommandText = @"UPDATE `Folder` SET `Name` = ?, `ProductType` = ?, `ProductView` = ?, `Color` = ?, `Consist` = ?, `Taste` = ?, `Dry` = ?, `Grease` = ?, `Suger` = ?, `Salt` = ?, `Gerber` = ?, `Kma` = ?, `Bgkp` = ?, `Ecoli` = ?, `Saureus` = ?, `Proteus` = ?, `Patogen` = ?, `ParentId` = ?, `Remark` = ?, `DryK` = ?, `SaltMax` = ?, `BioSanpin` = ? WHERE ((`Id` = ?))";
            this.adapter.UpdateCommand.CommandType = System.Data.CommandType.Text;
            // The 22 SET parameters come first, in the same order as the SET list, and read the
            // Current version so the edited values are written.
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Name", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Name", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("ProductType", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, 0, 0, "ProductType", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("ProductView", System.Data.OleDb.OleDbType.LongVarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "ProductView", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Color", System.Data.OleDb.OleDbType.LongVarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Color", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Consist", System.Data.OleDb.OleDbType.LongVarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Consist", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Taste", System.Data.OleDb.OleDbType.LongVarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Taste", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Dry", System.Data.OleDb.OleDbType.Boolean, 0, System.Data.ParameterDirection.Input, 0, 0, "Dry", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Grease", System.Data.OleDb.OleDbType.Boolean, 0, System.Data.ParameterDirection.Input, 0, 0, "Grease", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Suger", System.Data.OleDb.OleDbType.Boolean, 0, System.Data.ParameterDirection.Input, 0, 0, "Suger", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Salt", System.Data.OleDb.OleDbType.Boolean, 0, System.Data.ParameterDirection.Input, 0, 0, "Salt", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Gerber", System.Data.OleDb.OleDbType.Double, 0, System.Data.ParameterDirection.Input, 0, 0, "Gerber", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Kma", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Kma", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Bgkp", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Bgkp", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Ecoli", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Ecoli", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Saureus", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Saureus", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Proteus", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Proteus", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Patogen", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Patogen", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("ParentId", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, 0, 0, "ParentId", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Remark", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "Remark", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("DryK", System.Data.OleDb.OleDbType.Double, 0, System.Data.ParameterDirection.Input, 0, 0, "DryK", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("SaltMax", System.Data.OleDb.OleDbType.Double, 0, System.Data.ParameterDirection.Input, 0, 0, "SaltMax", System.Data.DataRowVersion.Current, false, null));
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("BioSanpin", System.Data.OleDb.OleDbType.VarWChar, 0, System.Data.ParameterDirection.Input, 0, 0, "BioSanpin", System.Data.DataRowVersion.Current, false, null));
            // Added last because its marker is the final ? in the WHERE clause. It reads the
            // Original version of Id, the value as loaded, to find the record to change; moving it
            // earlier would shift every value into the wrong column.
            this.adapter.UpdateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Id", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, 0, 0, "Id", System.Data.DataRowVersion.Original, false, null));
        }
    }
}
