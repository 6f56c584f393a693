namespace FenroNo{
    
    
    /// <summary>
    /// Reads the Organization table of the old ttk.mdb through a single OleDbDataAdapter, for the one-time
    /// import into the new database. Only the columns the import copies are selected.
    /// </summary>
    public class OrgTableAdapter {
        private System.Data.OleDb.OleDbDataAdapter adapter;
        
        private System.Data.OleDb.OleDbConnection connection;
        
        public OrgTableAdapter(System.Data.OleDb.OleDbConnection connection) {
            this.connection = connection;
            this.InitAdapter();
        }
        
        public System.Data.OleDb.OleDbDataAdapter Adapter {
            get {
                return this.adapter;
            }
        }
        
        public System.Data.OleDb.OleDbConnection Connection {
            get {
                return this.connection;
            }
        }
        
        private void InitAdapter() {
            this.adapter = new System.Data.OleDb.OleDbDataAdapter("select `Id`, `Name`, `Addres1`, `Addres2`, `Branch`, `Family1`, `Family2`, `Family3`, `Family4`, `Father1`, `Father2`, `Father3`, `Father4`, `Inn`, `JobTitle1`, `JobTitle2`, `JobTitle3`, `JobTitle4`, `Name1`, `Name2`, `Name3`, `Name4`, `ObjectName`, `Phone`, `IsDefault` from `Organization` order by `Name`", this.Connection);
        }
    }
}
