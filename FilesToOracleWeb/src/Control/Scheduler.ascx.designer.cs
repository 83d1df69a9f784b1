namespace FilesToOracleWeb.Control {
    
    
    public partial class Scheduler {
        
        /// <summary>
        /// schedlMonthDay control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::DevExpress.Web.ASPxEditors.ASPxSpinEdit schedlMonthDay;
        
        /// <summary>
        /// teSchedl control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::DevExpress.Web.ASPxEditors.ASPxTimeEdit teSchedl;
    }
}
