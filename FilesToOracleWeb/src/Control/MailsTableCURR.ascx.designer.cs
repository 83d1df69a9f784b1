namespace FilesToOracleWeb.Control {
    
    
    public partial class MailsTableCURR {
    }
}
