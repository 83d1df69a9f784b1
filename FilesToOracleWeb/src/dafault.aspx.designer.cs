namespace FilesToOracleWeb {
    
    
    public partial class dafault {
        
        /// <summary>
        /// Master property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        public new FilesToOracleWeb.main Master {
            get {
                return ((FilesToOracleWeb.main)(base.Master));
            }
        }
        
        /// <summary>
        /// errLbl control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl errLbl;
        
        /// <summary>
        /// aspxPCTabs control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::DevExpress.Web.ASPxTabControl.ASPxPageControl aspxPCTabs;
        
        /// <summary>
        /// LoadersChooseTable control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::FilesToOracleWeb.Control.LoadersChooseTable LoadersChooseTable;
        
        /// <summary>
        /// dirChooseTable control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::FilesToOracleWeb.Control.dirChooseTable dirChooseTable;
        
        /// <summary>
        /// MailsTableLEFT control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::FilesToOracleWeb.Control.MailsTableLEFT MailsTableLEFT;
        
        /// <summary>
        /// ProceduresTable control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::FilesToOracleWeb.Control.ProceduresTable ProceduresTable;
        
        /// <summary>
        /// aspxPCRightPart control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::DevExpress.Web.ASPxTabControl.ASPxPageControl aspxPCRightPart;
        
        /// <summary>
        /// CreateOrEdit control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::FilesToOracleWeb.Control.CreateOrEdit CreateOrEdit;
        
        /// <summary>
        /// Testing control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::FilesToOracleWeb.Control.Testing Testing;
        
        /// <summary>
        /// UserTab control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::FilesToOracleWeb.Control.UserTab UserTab;
        
        /// <summary>
        /// SchedulerAndMail control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::FilesToOracleWeb.Control.SchedulerAndMail SchedulerAndMail;
    }
}
