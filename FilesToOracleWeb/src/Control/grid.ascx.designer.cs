namespace FilesToOracleWeb.Control {
    
    
    public partial class grid {
    }
}
