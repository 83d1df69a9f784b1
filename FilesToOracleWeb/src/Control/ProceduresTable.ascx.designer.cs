namespace FilesToOracleWeb.Control {
    
    
    public partial class ProceduresTable {
    }
}
