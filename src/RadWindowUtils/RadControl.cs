/*
 * Gives the window controls their shared plumbing: typed reads of view state with defaults, paths
 * built from RadControlsDir and the request's application path, and writers for the version
 * comment, script tags and stylesheet links. Subclasses supply the script files, stylesheets and
 * init script through the abstract members, and the render helpers and CheckWorkingConditions loop
 * over those lists. Paths are worked out from HttpContext.Current, so these helpers need a live
 * request.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.RadWindowUtils
{
    /// <summary>
    /// Base of the window controls: view state values, the paths of the RadControls folder, the
    /// script and stylesheet links, and the checks that decide whether a control renders.
    /// </summary>
    public abstract class RadControl : WebControl
    {
        public static string EndWithSlash(string path)
        {
            return Utility.VerifyTrailingSlash(path);
        }

        /// <summary>
        /// A key that was never set, or that holds null, yields the default. Callers cast the
        /// result, so the default must have the property's type.
        /// </summary>
        protected object GetValueFromViewState(string name, object defaultValue)
        {
            object value = ViewState[name];
            return value != null ? value : defaultValue;
        }

        [DefaultValue(""), Category("Appearance"), Description("Gets or sets the name of the skin used.")]
        public virtual string Skin
        {
            get { return (string)GetValueFromViewState("Skin", ""); }
            set { ViewState["Skin"] = value; }
        }

        [DefaultValue("~/RadControls/"), Category("Behavior"), Description("Gets or sets the folder that holds the client scripts, skins and localization files.")]
        public string RadControlsDir
        {
            get { return (string)GetValueFromViewState("RadControlsDir", "~/RadControls/"); }
            set { ViewState["RadControlsDir"] = value; }
        }

        protected string ApplicationPath
        {
            get { return Utility.VerifyTrailingSlash(HttpContext.Current.Request.ApplicationPath); }
        }

        private string ScriptsDir
        {
            // The result starts with RadControlsDir, so by default it stays app-relative ('~/')
            // until ResolveAbsoluteUrl runs on it.
            get { return EndWithSlash(RadControlsDir) + "Window/Scripts/"; }
        }

        protected string ResolveAbsoluteUrl(string url)
        {
            // Empty, absolute and http(s) URLs stay as they are; "~/" and relative paths are
            // made absolute for this application.
            if (url.Length == 0 || url.StartsWith("/") || url.StartsWith("http://") || url.StartsWith("https://"))
                return url;
            if (url.StartsWith("~/"))
                url = url.Substring(2);
            // With ApplicationPath '/app/', both '~/x.aspx' and 'x.aspx' become '/app/x.aspx'.
            return ApplicationPath + url;
        }

        protected string GetResourcePath(string name)
        {
            // Builds a manifest resource name in the namespace of RadWindowManager, for example
            // 'Telerik.WebControls.Resources.WindowManager.html'.
            return typeof(Telerik.WebControls.RadWindowManager).Namespace + ".Resources." + name;
        }

        protected internal abstract string InitScript { get; }

        protected internal abstract string[] JavaScriptFiles { get; }

        internal abstract string CssFileName { get; }

        protected abstract string[] ControlCssFiles { get; }

        protected void RenderVersionStamp(HtmlTextWriter writer)
        {
            AssemblyName name = typeof(RadControl).Assembly.GetName();
            // Writes an HTML comment with the assembly's name and version into the page.
            writer.Write("<!-- {0} {1} -->", name.Name, name.Version);
        }

        protected void RenderScriptFiles(HtmlTextWriter writer)
        {
            foreach (string file in JavaScriptFiles)
                writer.Write("<script type=\"text/javascript\" src=\"{0}\"></script>", ResolveAbsoluteUrl(ScriptsDir + file));
        }

        protected void RenderRuntimeSkin(HtmlTextWriter writer)
        {
            foreach (string file in ControlCssFiles)
                writer.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\" />", file);
        }

        protected bool CheckWorkingConditions(out string message)
        {
            HttpRequest request = HttpContext.Current.Request;
            // Every script file must exist on disk. The first missing one ends the check, with the
            // file name and script folder put in place of @1 and @2.
            foreach (string file in JavaScriptFiles)
            {
                if (!File.Exists(request.MapPath(ResolveAbsoluteUrl(ScriptsDir + file))))
                {
                    message = ExceptionString.MissingRadControlsDir.Replace("@1", file).Replace("@2", ScriptsDir);
                    return false;
                }
            }

            // No licence key is held here, so every request is a trial: only the host name
            // localhost renders, behind the trial notice.
            if (request.Url.Host == "localhost")
            {
                // Success still sets a message, the non-fatal notice.
                message = ExceptionString.LicenseNonFatalErrorMessage;
                return true;
            }

            // Any other host fails the check with the non-valid licence message.
            message = ExceptionString.LicenseNonValidLicenseMessage;
            return false;
        }
    }
}
