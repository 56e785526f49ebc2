<%@ Page Language="C#" %>
<%@ Import Namespace="System.ComponentModel" %>
<%@ Register TagPrefix="rad" Namespace="Telerik.WebControls" Assembly="RadWindow" %>
<script runat="server">
    // Each query string key sets a property of the manager, or of the window W1 when it starts with "W1.".
    protected void Page_Load(object sender, EventArgs e)
    {
        foreach (string key in Request.QueryString.AllKeys)
        {
            object target = key.StartsWith("W1.") ? (object)Manager.Windows["W1"] : Manager;
            PropertyDescriptor property = TypeDescriptor.GetProperties(target)[key.Replace("W1.", "")];
            property.SetValue(target, property.Converter.ConvertFromInvariantString(Request.QueryString[key]));
        }
        Manager.Shortcuts.Add(new WindowShortcut("EscapeActiveWindow", "CTRL+SHIFT+Q"));
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Test page</title></head>
<body>
<form id="form1" runat="server">
    <button type="button" id="opener">Open</button>
    <div id="zone"></div>
    <div id="offset" style="margin:50px">Offset</div>
    <rad:RadWindowManager ID="Manager" runat="server">
        <Windows>
            <rad:RadWindow ID="W1" runat="server" NavigateUrl="Content.htm" />
        </Windows>
        <ConfirmTemplate><div class="rwPopup" id="markupConfirm">{Message}<button type="button" class="rwOk">Yes</button><button type="button" class="rwCancel">No</button></div></ConfirmTemplate>
    </rad:RadWindowManager>
    <div style="height:3000px"></div>
</form>
</body>
</html>
