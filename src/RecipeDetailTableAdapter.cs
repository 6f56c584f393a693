namespace FenroNo{
    
    
    /// <summary>
    /// Reads the RecipeDetail table of the old ttk.mdb through a single OleDbDataAdapter, for the one-time
    /// import into the new database. Only the columns the import copies are selected.
    /// </summary>
    public class RecipeDetailTableAdapter {
        private System.Data.OleDb.OleDbDataAdapter adapter;
        
        private System.Data.OleDb.OleDbConnection connection;
        
        public RecipeDetailTableAdapter(System.Data.OleDb.OleDbConnection connection) {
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
            this.adapter = new System.Data.OleDb.OleDbDataAdapter("select `Id`, `ProductId`, `ProcessId`, `RecipeId`, `OrderNumber`, `Brutto`, `Netto`, `Total`, `NettoFlag`, `TotalFlag`, `SemiFlag`, `Text` from `RecipeDetail` order by `OrderNumber`", this.Connection);
        }
    }
}
