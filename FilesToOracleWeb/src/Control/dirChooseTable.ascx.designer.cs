namespace FilesToOracleWeb.Control {
    
    
    public partial class dirChooseTable {
    }
}
