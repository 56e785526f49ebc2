/*
 * Represents one window inside a manager. Its settings, read from view state, become a JavaScript
 * object literal, and Render writes nothing but a script tag that passes that literal to
 * AddDefinition on the client object named by the parent's ClientID. It lists no script files or
 * stylesheets, so the shared render helpers write nothing for it.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;

namespace Telerik.WebControls
{
    /// <summary>
    /// One window of a RadWindowManager: it renders only a script that hands its definition to
    /// the client manager, which opens it by its ID.
    /// </summary>
    [ToolboxItem(false)]
    public class RadWindow : RadWindowBase
    {
        [DefaultValue(false), Category("Behavior"), Description("Gets or sets a value indicating whether the splash template shows while the content loads.")]
        public bool Splash
        {
            get
            {
                return ((bool)this.GetValueFromViewState("Splash", false));
            }

            set
            {
                this.ViewState["Splash"] = value;
            }
        }

        [DefaultValue(""), Category("Behavior"), Description("Gets or sets the URL that the window opens.")]
        public string NavigateUrl
        {
            get
            {
                // Stored as entered; InitScript resolves it, so a '~/page.aspx' value is allowed
                // here.
                return ((string)this.GetValueFromViewState("NavigateUrl", ""));
            }

            set
            {
                this.ViewState["NavigateUrl"] = value;
            }
        }

        protected internal override string InitScript
        {
            get
            {
                // Name and value pairs in output order. A new setting needs both entries added
                // together, or every later pair shifts. Width, Height, Left and Top go in as Unit
                // strings, so they come out quoted, for example "300px", or "" when unset.
                object[] settings = new object[]
                {
                    "Name", this.ID,
                    "NavigateUrl", this.ResolveAbsoluteUrl(this.NavigateUrl),
                    "Splash", this.Splash,
                    "ClientCallBackFunction", this.ClientCallBackFunction,
                    "OnClientShow", this.OnClientShow,
                    "OnClientClose", this.OnClientClose,
                    "OnClientPageLoad", this.OnClientPageLoad,
                    "IconUrl", this.GetIconUrl(),
                    "MinimizeIconUrl", this.GetMinimizeIconUrl(),
                    "Width", this.Width.ToString(),
                    "Height", this.Height.ToString(),
                    "Left", this.Left.ToString(),
                    "Top", this.Top.ToString(),
                    "Title", this.Title,
                    "MinimizeZoneId", this.MinimizeZoneId,
                    "InitialBehavior", (int)this.InitialBehavior,
                    "Behavior", (int)this.Behavior,
                    "MinimizeMode", (int)this.MinimizeMode,
                    "Modal", this.Modal,
                    "VisibleStatusbar", this.VisibleStatusbar,
                    "VisibleTitlebar", this.VisibleTitlebar,
                    "VisibleOnPageLoad", this.VisibleOnPageLoad,
                    "OffsetElementId", this.OffsetElementId,
                    "OpenerElementId", this.OpenerElementId,
                    "DestroyOnClose", this.DestroyOnClose,
                    "ReloadOnShow", this.ReloadOnShow,
                    "ShowContentDuringLoad", this.ShowContentDuringLoad
                };
                StringBuilder definition = new StringBuilder();
                for (int i = 0; i < settings.Length; i += 2)
                {
                    object value = settings[i + 1];
                    // Strings are quoted and escaped. Anything else goes through ToString and
                    // lower case, so True gives true and the enum casts give plain digits. A null
                    // value, such as an unset ID, is not a string and goes to ToString.
                    string text = value is string ? "\"" + HttpUtility.JavaScriptStringEncode((string)value) + "\"" : value.ToString().ToLower();
                    // The first pair gets no leading comma, giving for example
                    // Name:"w1",NavigateUrl:"/app/a.aspx",Splash:false. The doubled braces in the
                    // format below write the literal's own braces.
                    definition.AppendFormat("{0}{1}:{2}", i == 0 ? "" : ",", settings[i], text);
                }

                // The manager's init script, rendered before its windows, has made the client manager.
                return string.Format("window[\"{0}\"].AddDefinition({{{1}}});", this.Parent.ClientID, definition);
            }
        }

        protected internal override string[] JavaScriptFiles
        {
            get
            {
                // With no scripts of its own, RenderScriptFiles writes nothing, and the file loop
                // in CheckWorkingConditions passes straight on to the host check.
                return new string[0];
            }
        }

        internal override string CssFileName
        {
            get
            {
                return "";
            }
        }

        protected override string[] ControlCssFiles
        {
            get
            {
                return new string[0];
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Replaces WebControl rendering entirely: no outer tag, attributes or child controls
            // are written, only the script.
            writer.Write("<script type='text/javascript'>" + this.InitScript + "</script>");
        }
    }
}
