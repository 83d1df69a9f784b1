// Stand-in for the commercial page and editor controls that no registry serves:
// plain server controls, so that the designer fields and the markup can hold them.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxTabControl
{
    /// <summary>A panel that renders its children.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class ASPxPageControl : Panel { }
}

namespace DevExpress.Web.ASPxEditors
{
    public class ASPxDateEdit : TextBox { }
    public class ASPxTimeEdit : TextBox { }
    public class ASPxSpinEdit : TextBox { }
}
