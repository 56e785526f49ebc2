using System;
using System.Web.UI.Design;

namespace Telerik.WebControls.Design
{
    /// <summary>
    /// The manager draws nothing at design time (it is 0x0 and its render needs a request), so the
    /// designer shows the placeholder of ControlDesigner.
    /// </summary>
    public class WindowManagerDesigner : ControlDesigner
    {
        public override string GetDesignTimeHtml()
        {
            return this.CreatePlaceHolderDesignTimeHtml();
        }
    }
}
