namespace FilesToOracleWeb.Control {
    
    
    public partial class CreateOrEdit {
        
        /// <summary>
        /// templateData control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::FilesToOracleWeb.Control.templateData templateData;
        
        /// <summary>
        /// aspxDEPathCheck control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::DevExpress.Web.ASPxEditors.ASPxDateEdit aspxDEPathCheck;
        
        /// <summary>
        /// templateData1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::FilesToOracleWeb.Control.templateData templateData1;
        
        /// <summary>
        /// aspxFileCheck control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::DevExpress.Web.ASPxEditors.ASPxDateEdit aspxFileCheck;
        
        /// <summary>
        /// stInterval control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::DevExpress.Web.ASPxEditors.ASPxTimeEdit stInterval;
    }
}
