namespace FilesToOracleWeb.Control {
    
    
    public partial class templateData {
    }
}
