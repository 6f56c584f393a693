namespace FenroNo{
    
    
    /// <summary>
    /// Reads the Recipe table of the old ttk.mdb through a single OleDbDataAdapter, for the one-time
    /// import into the new database. Only the columns the import copies are selected.
    /// </summary>
    public class RecipeTableAdapter {
        private System.Data.OleDb.OleDbDataAdapter adapter;
        
        private System.Data.OleDb.OleDbConnection connection;
        
        public RecipeTableAdapter(System.Data.OleDb.OleDbConnection connection) {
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
            this.adapter = new System.Data.OleDb.OleDbDataAdapter("select `Id`, `Number`, `OrganizationId`, `Price`, `ProductId`, `ProductTotal`, `RecipeDate`, `Total`, `IsDefault`, `Color`, `Taste`, `Consist`, `ProductView`, `Tech` from `Recipe` order by `Id`", this.Connection);
        }
    }
}
