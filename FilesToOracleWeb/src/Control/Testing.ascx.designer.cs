namespace FilesToOracleWeb.Control {
    
    
    public partial class Testing {
        
        /// <summary>
        /// deTestingDatePath control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::DevExpress.Web.ASPxEditors.ASPxDateEdit deTestingDatePath;
        
        /// <summary>
        /// deTestingDateFile control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::DevExpress.Web.ASPxEditors.ASPxDateEdit deTestingDateFile;
    }
}
