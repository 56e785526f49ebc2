<%@ Page Language="C#" %>
<%@ Register TagPrefix="rad" Namespace="Telerik.WebControls" Assembly="RadWindow" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        // A shortcut added in code: CTRL+M minimizes every shown window.
        this.Manager.Shortcuts.Add(new WindowShortcut("MinimizeAll", "CTRL+M"));
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Window manager example</title></head>
<body>
<form id="form1" runat="server">
    <button type="button" id="splashOpener">Splash window</button>
    <button type="button" onclick="radopen('Content.htm', 'Other')">radopen</button>
    <button type="button" onclick="radalert('Hello!')">radalert</button>
    <button type="button" onclick="radconfirm('Go on?', function (answer) { radalert('You said ' + answer); })">radconfirm</button>
    <button type="button" onclick="radprompt('Your name?', function (name) { radalert('Hello ' + name); })">radprompt</button>
    <rad:RadWindowManager ID="Manager" runat="server">
        <Windows>
            <rad:RadWindow ID="Welcome" runat="server" VisibleOnPageLoad="true" NavigateUrl="~/Content.htm" Left="40px" Top="80px" />
            <rad:RadWindow ID="SplashWindow" runat="server" Splash="true" ShowContentDuringLoad="false" OpenerElementId="splashOpener" NavigateUrl="~/Content.htm" Title="Splash" />
        </Windows>
        <ConfirmTemplate>
            <div class="rwPopup"><p>{Message}</p><button type="button" class="rwOk">Yes</button> <button type="button" class="rwCancel">No</button></div>
        </ConfirmTemplate>
    </rad:RadWindowManager>
</form>
</body>
</html>
