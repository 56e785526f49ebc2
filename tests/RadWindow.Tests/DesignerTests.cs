using System;
using System.ComponentModel;
using System.Web.UI.Design;
using Telerik.WebControls;
using Xunit;

public class DesignerTests
{
    // Mono's ControlDesigner cannot be constructed, so this checks what a designer host would
    // load from the manager's attributes: its designer and its toolbox bitmap.
    [Fact]
    public void TheManagersDesignerAndToolboxBitmapAreThere()
    {
        DesignerAttribute designer = (DesignerAttribute)Attribute.GetCustomAttribute(typeof(RadWindowManager), typeof(DesignerAttribute), false);
        Assert.True(typeof(ControlDesigner).IsAssignableFrom(Type.GetType(designer.DesignerTypeName, true)));
        Assert.NotNull(typeof(RadWindowManager).Assembly.GetManifestResourceStream(typeof(RadWindowManager), "Resources.RadWindow.bmp"));
    }
}
