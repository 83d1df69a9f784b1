namespace FilesToOracleWeb.Control {
    
    
    public partial class LoadersChooseTable {
    }
}
