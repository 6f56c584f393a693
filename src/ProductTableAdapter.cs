namespace FenroNo{
    
    
    /// <summary>
    /// Reads the Product table of the old ttk.mdb through a single OleDbDataAdapter, for the one-time
    /// import into the new database. Only the columns the import copies are selected.
    /// </summary>
    public class ProductTableAdapter {
        private System.Data.OleDb.OleDbDataAdapter adapter;
        
        private System.Data.OleDb.OleDbConnection connection;
        
        public ProductTableAdapter(System.Data.OleDb.OleDbConnection connection) {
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
            this.adapter = new System.Data.OleDb.OleDbDataAdapter("select `Id`, `Name`, `Alko`, `BuyPrice`, `Ch`, `Dry`, `Fat`, `FolderId`, `Gramm`, `ProductType`, `Grease`, `Salt`, `State`, `Suger`, `Unit`, `White`, `Remark` from `Product` order by `Name`", this.Connection);
        }
    }
}
