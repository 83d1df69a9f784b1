namespace FilesToOracleWeb.Control {
    
    
    public partial class MailsTableLEFT {
    }
}
