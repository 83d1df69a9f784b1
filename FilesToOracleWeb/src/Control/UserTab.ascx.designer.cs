namespace FilesToOracleWeb.Control {
    
    
    public partial class UserTab {
    }
}
