namespace FilesToOracleWeb.Control {
    
    
    public partial class SchedulerAndMail {
        
        /// <summary>
        /// MailsTableCURR control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::FilesToOracleWeb.Control.MailsTableCURR MailsTableCURR;
        
        /// <summary>
        /// Scheduler control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::FilesToOracleWeb.Control.Scheduler Scheduler;
    }
}
