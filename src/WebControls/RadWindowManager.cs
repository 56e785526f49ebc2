/*
 * Renders the shared client-side window manager: an absolutely positioned wrapper that holds the
 * window templates, an embedded markup block and an initialization script, followed by the child
 * window controls. Render drives the output. It calls BuildTemplates, which renders custom
 * templates or falls back to entries in the skin's CoreTemplates.xml, and InitScript, which fills
 * an embedded script template with the control's settings in a fixed argument order. Most settings
 * are kept in ViewState so they persist across postbacks, while Windows and Shortcuts are held in
 * fields. GetBaseSkin supplies the skin folder URL that templates, stylesheets and the script
 * share.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using Telerik.WebControls.Design;
using System.Web.UI.WebControls;
using System.Xml;
using Telerik.WebControls;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security;

namespace Telerik.WebControls
{
    [ParseChildren(true), Designer(typeof(WindowManagerDesigner)), ToolboxData("<{0}:RadWindowManager runat=\"server\"></{0}:RadWindowManager>"), PersistChildren(false)]
    [Description("RadWindowManager"), ToolboxBitmap(typeof(RadWindowManager), "Resources.RadWindow.bmp")]
    public class RadWindowManager : RadWindowBase, INamingContainer
    {
        /// <summary>
        /// Starts with the three shortcuts added by the constructor; InitScript sends the whole
        /// list to the client as an array literal.
        /// </summary>
        private WindowShortcutCollection _Shortcuts = new WindowShortcutCollection();

        /// <summary>
        /// The field initializer runs before this body, so Shortcuts is already a collection when
        /// the defaults are appended.
        /// </summary>
        public RadWindowManager()
        {
            Shortcuts.Add(new WindowShortcut("FocusNextWindow", "CTRL+TAB"));
            Shortcuts.Add(new WindowShortcut("MinimizeAll", "CTRL+F2"));
            Shortcuts.Add(new WindowShortcut("EscapeActiveWindow", "ESC"));
        }
        
        /// <summary>
        /// Filled from inner markup. When it is null, BuildTemplates may take the matching entry
        /// from CoreTemplates.xml instead.
        /// </summary>
        private ITemplate _AlertTemplate;
        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false), Description("The alert template of RadWindow.")]
        [NotifyParentProperty(true)]
        public ITemplate AlertTemplate
        {
            get
            {
                return this._AlertTemplate;
            }

            set
            {
                this._AlertTemplate = value;
            }
        }

        private ITemplate _ConfirmTemplate;
        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false), Description("The footer template of RadWindow.")]
        [NotifyParentProperty(true)]
        public ITemplate ConfirmTemplate
        {
            get
            {
                return this._ConfirmTemplate;
            }

            set
            {
                this._ConfirmTemplate = value;
            }
        }

        private ITemplate _MinimizeTemplate;
        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false), Description("The minimize template of RadWindow.")]
        [NotifyParentProperty(true)]
        public ITemplate MinimizeTemplate
        {
            get
            {
                return this._MinimizeTemplate;
            }

            set
            {
                this._MinimizeTemplate = value;
            }
        }

        private ITemplate _PromptTemplate;
        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false), Description("The prompt template of RadWindow.")]
        [NotifyParentProperty(true)]
        public ITemplate PromptTemplate
        {
            get
            {
                return this._PromptTemplate;
            }

            set
            {
                this._PromptTemplate = value;
            }
        }

        private ITemplate _SplashTemplate;
        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false), Description("The minimize template of RadWindow.")]
        [NotifyParentProperty(true)]
        public ITemplate SplashTemplate
        {
            get
            {
                return this._SplashTemplate;
            }

            set
            {
                this._SplashTemplate = value;
            }
        }

        /// <summary>
        /// Kept in ViewState, so a value set in code persists across postbacks; false is the
        /// default handed to the getter.
        /// </summary>
        [DefaultValue(false), Bindable(true), Browsable(true), Category("Behavior"), Description("Gets or sets a value indicating whether window  objects' state (size, location, behavior) will be persisted in a client cookie to restore state over page postbacks.")]
        public bool PreserveClientState
        {
            get
            {
                return ((bool)this.GetValueFromViewState("PreserveClientState", false));
            }

            set
            {
                this.ViewState["PreserveClientState"] = value;
            }
        }

        /// <summary>
        /// Besides its client-side meaning, this decides whether BuildTemplates loads the alert,
        /// confirm and prompt templates from CoreTemplates.xml when no custom one is given.
        /// </summary>
        [DefaultValue(true), Bindable(true), Browsable(true), Category("Behavior"), Description("Gets or sets a value indicating whether RadWindow versions of the standard the browser popups (alert, prompt and confirm) will be sent to the client (optimizes rendering size if they will not be used).")]
        public bool EnableStandardPopups
        {
            get
            {
                return ((bool)this.GetValueFromViewState("EnableStandardPopups", true));
            }

            set
            {
                this.ViewState["EnableStandardPopups"] = value;
            }
        }

        [DefaultValue(true), Bindable(true), Browsable(true), Category("Appearance"), Description("Gets or sets a value indicating whether on IE a transparent IFrame will be set behind each client window, so as to avoid dropdowns and list elements on the page to 'show through' the window's titlebar.")]
        public bool Overlay
        {
            get
            {
                return ((bool)this.GetValueFromViewState("Overlay", true));
            }

            set
            {
                this.ViewState["Overlay"] = value;
            }
        }

        private WindowCollection _Windows;
        [DefaultValue(null), PersistenceMode(PersistenceMode.InnerProperty), Category("Data"), Description("Property is used to access the Window collection.")]
        public virtual WindowCollection Windows
        {
            get
            {
                // Created on first read with this manager as its owner, so Add and Insert on the
                // collection also put the windows among this control's child controls.
                if (this._Windows == null)
                {
                    this._Windows = new WindowCollection(this);
                }
                 
                return this._Windows;
            }
        }

        [DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), Bindable(false), Category("Behavior"), Description("Property is used to allow associating keyboard shortcuts with RadWindowManager client commands.")]
        public WindowShortcutCollection Shortcuts
        {
            get
            {
                return this._Shortcuts;
            }
        }

        [DefaultValue(false), Bindable(true), Browsable(true), Category("Appearance"), Description("Specifies whether default browser windows should be used, instead of the RadWindow object on the client")]
        public bool UseClassicWindows
        {
            get
            {
                return ((bool)this.GetValueFromViewState("UseClassicWindows", false));
            }

            set
            {
                this.ViewState["UseClassicWindows"] = value;
            }
        }

        [Bindable(true), DefaultValue("en-US"), Browsable(true), Description("Specifies the localization (language) to be used for a RadWindow"), Category("Appearance")]
        public string Language
        {
            get
            {
                return ((string)this.GetValueFromViewState("Language", "en-US"));
            }

            set
            {
                this.ViewState["Language"] = value;
            }
        }

        [DefaultValue("Default"), Description("Gets or sets the name of the skin used."), Category("Appearance")]
        public override string Skin
        {
            get
            {
                // An empty base value reads as "Default", which gives GetBaseSkin a folder name
                // when no skin was set.
                if (base.Skin.Length == 0)
                {
                    return "Default";
                }

                return base.Skin;
            }

            set
            {
                base.Skin = value;
            }
        }

        [DefaultValue(false), Bindable(false), Category("Behavior"), Description("If true, the window manager will allow only a single active non-minimized window. All other windows are automatically minimized.")]
        public bool SingleNonMinimizedWindow
        {
            get
            {
                return ((bool)this.GetValueFromViewState("SingleNonMinimizedWindow", false));
            }

            set
            {
                this.ViewState["SingleNonMinimizedWindow"] = value;
            }
        }

        /// <summary>
        /// A writer over a StringBuilder, so rendered template HTML is captured as text instead of
        /// going to the page.
        /// </summary>
        private HtmlTextWriter CreateRenderContext(StringBuilder tempStream)
        {
            return new HtmlTextWriter(new StringWriter(tempStream));
        }

        /// <summary>
        /// Skin folder URL. Callers append file names to it directly, such as "CoreTemplates.xml"
        /// and "Window.css".
        /// </summary>
        protected internal string GetBaseSkin()
        {
            return this.ResolveAbsoluteUrl(Telerik.RadWindowUtils.RadControl.EndWithSlash(this.SkinsPath) + Telerik.RadWindowUtils.RadControl.EndWithSlash(this.Skin));
        }

        /// <summary>
        /// Escapes each listed character as '%' plus its lowercase hex ASCII code, so "&lt;b&gt;"
        /// becomes "%3cb%3e" and can sit in an HTML attribute value. '%' is handled first so the
        /// '%' signs added by later escapes are not escaped again. Decoding walks the list
        /// backwards, which turns "%25" back into '%' last, so "%253c" decodes to "%3c" rather than
        /// "&lt;".
        /// </summary>
        private string FormatContent(string content, bool Encode)
        {
            char[] specialChars = new char[] { '%', '<', '>', '!', '"', '#', '$', '&', '\'', '(', ')', ',', ':', ';', '=', '?', '[', ']', '\\', '^', '`', '{', '|', '}', '~', '+' };
            byte[] charCodes = Encoding.ASCII.GetBytes(specialChars);
            if (Encode)
            {
                for (int i = 0; i < charCodes.Length; i++)
                {
                    content = content.Replace(specialChars[i].ToString(), "%" + charCodes[i].ToString("x"));
                }
            }
            else
            {
                for (int i = charCodes.Length - 1; i >= 0; i--)
                {
                    content = content.Replace("%" + charCodes[i].ToString("x"), specialChars[i].ToString());
                }
            }

            return content;
        }

        private string BuildTemplates()
        {
            // The splash template is included only when at least one window uses a splash;
            // otherwise slot 0 stays null in both arrays and is skipped.
            bool hasSplash = false;
            foreach (RadWindow window in this.Windows)
            {
                if (window.Splash)
                {
                    hasSplash = true;
                    break;
                }
            }

            // The two arrays are parallel: templateNames[i] names templates[i] and becomes part of
            // its hidden input's id.
            ITemplate[] templates = new ITemplate[]
            {
                hasSplash ? this.SplashTemplate : null,
                this.MinimizeTemplate,
                this.AlertTemplate,
                this.ConfirmTemplate,
                this.PromptTemplate
            };
            string[] templateNames = new string[]
            {
                hasSplash ? "SplashTemplate" : null,
                "MinimizeTemplate",
                "AlertTemplate",
                "ConfirmTemplate",
                "PromptTemplate"
            };

            StringBuilder result = new StringBuilder();
            // Loaded at most once per call, when the first template needing a fallback is reached.
            XmlDocument coreTemplates = null;
            for (int i = 0; i < templates.Length; i++)
            {
                string content = "";
                if (templates[i] != null)
                {
                    // Throwaway container that the template is instantiated into, so its output
                    // can be rendered to a string. An empty render leaves content empty, and
                    // nothing is emitted for it.
                    Control container = new RepeaterItem(0, ListItemType.Header);
                    templates[i].InstantiateIn(container);
                    StringBuilder rendered = new StringBuilder(string.Empty);
                    container.RenderControl(this.CreateRenderContext(rendered));
                    if (rendered.Length > 0)
                    {
                        content = rendered.ToString();
                    }
                }
                else if (this.EnableStandardPopups || templateNames[i] == "MinimizeTemplate" || templateNames[i] == "SplashTemplate")
                {
                    // The fallback applies when standard popups are enabled, and for the minimize
                    // and splash templates regardless; a null name marks the skipped splash slot.
                    if (templateNames[i] != null)
                    {
                        if (coreTemplates == null)
                        {
                            try
                            {
                                string templatesPath = this.GetBaseSkin() + "CoreTemplates.xml";
                                // A skin on a full http or https URL is fetched by XmlReader from
                                // that URL; any other path is mapped to a file on disk.
                                if (!templatesPath.StartsWith("http://") && !templatesPath.StartsWith("https://"))
                                {
                                    templatesPath = HttpContext.Current.Request.MapPath(templatesPath);
                                }

                                coreTemplates = new XmlDocument();
                                XmlReaderSettings settings = new XmlReaderSettings();
                                // A DTD in the file is ignored rather than processed.
                                settings.DtdProcessing = DtdProcessing.Ignore;
                                using (XmlReader reader = XmlReader.Create(templatesPath, settings))
                                {
                                    coreTemplates.Load(reader);
                                }
                            }
                            catch (SecurityException)
                            {
                                // A security failure ends the whole method with null, dropping
                                // every template built so far and not just this one.
                                return null;
                            }
                            catch (Exception)
                            {
                                // Any other failure, such as a missing file or malformed XML, is
                                // rethrown with the skin path in the message, and the original
                                // exception is not attached.
                                throw new Exception("Cannot find file " + this.GetBaseSkin() + "CoreTemplates.xml.Please make sure it is there, or provide HTML code for the window templates using the MinimizeTemplate, AlertTemplate, ConfirmTemplate, PromptTemplate properties of RadWindowManager");
                            }
                        }

                        // Child elements are matched by name, ignoring case; when several match,
                        // the last one wins.
                        foreach (XmlNode node in coreTemplates.DocumentElement.ChildNodes)
                        {
                            if (node.Name.ToLower() == templateNames[i].ToLower())
                            {
                                content = node.InnerText;
                            }
                        }
                    }
                }

                if (content != "")
                {
                    // The id is ClientID, "_" and the template name, such as "Mgr1_AlertTemplate".
                    // The value goes through FormatContent so quotes and angle brackets cannot
                    // close the attribute.
                    result.AppendFormat("<input type=\"hidden\" id=\"{0}_{1}\" value=\"{2}\" />", this.ClientID, templateNames[i], this.FormatContent(content, true));
                }
            }

            return result.ToString();
        }

        protected internal override string InitScript
        {
            get
            {
                // The localization script comes first. It is built from the language and the
                // Window folder under RadControlsDir, with a leading "~/" resolved against the
                // application root.
                string localization = new Telerik.RadWindowUtils.LocalizationBuilder(this.Language, Telerik.RadWindowUtils.Utility.FixPath(Telerik.RadWindowUtils.Utility.VerifyTrailingSlash(this.RadControlsDir)) + "Window").ToString();
                // The embedded text is a string.Format pattern, so any literal brace in it has to
                // be doubled.
                StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetResourcePath(WINDOW_MANAGER_INITIALIZE_RESOURCE_NAME)));
                string scriptTemplate = reader.ReadToEnd();
                // An entry's position is its format index: ClientID is {0} and
                // ShowContentDuringLoad is {33}, so inserting or moving an entry shifts every
                // later placeholder. Booleans are lowercased into JavaScript literals and "en-US"
                // becomes "en_US". Enums go as numbers, with RadWindowBehaviorFlags.Default as
                // 127, and Shortcuts is already an array literal.
                object[] args = new object[]
                {
                    this.ClientID,
                    this.ApplicationPath,
                    this.GetBaseSkin(),
                    this.Language.Replace("-", "_"),
                    this.UseClassicWindows.ToString().ToLower(),
                    this.ClientCallBackFunction,
                    this.SingleNonMinimizedWindow.ToString().ToLower(),
                    this.PreserveClientState.ToString().ToLower(),
                    this.Shortcuts.ToString(),
                    this.OnClientShow,
                    this.OnClientClose,
                    this.OnClientPageLoad,
                    this.GetIconUrl(),
                    this.GetMinimizeIconUrl(),
                    this.Width.ToString(),
                    this.Height.ToString(),
                    this.Left.ToString(),
                    this.Top.ToString(),
                    this.Title,
                    this.MinimizeZoneId,
                    (int)this.InitialBehavior,
                    (int)this.Behavior,
                    (int)this.MinimizeMode,
                    this.Modal.ToString().ToLower(),
                    this.VisibleStatusbar.ToString().ToLower(),
                    this.VisibleTitlebar.ToString().ToLower(),
                    this.VisibleOnPageLoad.ToString().ToLower(),
                    this.OffsetElementId,
                    this.OpenerElementId,
                    this.DestroyOnClose.ToString().ToLower(),
                    this.Overlay.ToString().ToLower(),
                    this.EnableStandardPopups.ToString().ToLower(),
                    this.ReloadOnShow.ToString().ToLower(),
                    this.ShowContentDuringLoad.ToString().ToLower()
                };
                string script = localization + string.Format(scriptTemplate, args);
                reader.Close();
                return script;
            }
        }

        protected internal override string[] JavaScriptFiles
        {
            get
            {
                return new string[] { "RadWindowClient.js" };
            }
        }

        internal override string CssFileName
        {
            get
            {
                return "Window.css";
            }
        }

        protected override string[] ControlCssFiles
        {
            get
            {
                // Stylesheet URL inside the current skin folder.
                return new string[] { this.GetBaseSkin() + "Window.css" };
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string message = string.Empty;
            bool canRender = this.CheckWorkingConditions(out message);
            // A non-empty message is written even when rendering goes on, so a notice appears
            // ahead of the control's output.
            if (message != string.Empty)
            {
                writer.Write(message);
            }

            if (!canRender)
            {
                return;
            }

            // The absolutely positioned wrapper keeps the manager's hidden content out of the page
            // flow; its id is ClientID plus "_wrapper".
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_wrapper");
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "position:absolute");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            this.RenderVersionStamp(writer);
            this.RenderScriptFiles(writer);

            Label templatesLabel = new Label();
            // Inserted at index 0 so base.Render writes the templates, markup and script ahead of
            // the child windows.
            this.Controls.AddAt(0, templatesLabel);
            templatesLabel.Text = this.BuildTemplates();
            this.RenderRuntimeSkin(writer);

            string resourcePath = this.GetResourcePath(WINDOW_MANAGER_RESOURCE_NAME);
            StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourcePath));
            templatesLabel.Text += reader.ReadToEnd();
            reader.Close();
            // The CDATA markers sit inside JavaScript comments, so the block parses both as HTML
            // script and as XHTML.
            templatesLabel.Text = templatesLabel.Text + "<script type='text/javascript'>/*<![CDATA[*/\r\n" + this.InitScript + "\r\n/*]]>*/</script>";

            // Each window takes the manager's RadControlsDir just before rendering, replacing its
            // own value.
            foreach (RadWindow window in this.Windows)
            {
                window.RadControlsDir = this.RadControlsDir;
            }

            // Zero width and height, so the control's own box takes no space on the page.
            this.Style["width"] = "0px";
            this.Style["height"] = "0px";
            base.Render(writer);
            // Closes the wrapper div, which keeps everything base.Render wrote inside it.
            writer.RenderEndTag();
        }
    }
}
