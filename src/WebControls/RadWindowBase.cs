/*
 * Holds the settings common to the manager and its windows. Each is stored in view state under a
 * key equal to its property name, with a getter that falls back to a default when nothing is
 * stored. RadWindow reads them all into its client definition, where GetIconUrl and
 * GetMinimizeIconUrl resolve the two icon URLs. Nothing here renders, and the abstract rendering
 * members of RadControl are left to subclasses.
 */
using System;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
    /// <summary>
    /// Settings shared by the manager, whose values serve windows without a definition, and by
    /// each RadWindow, whose values serve its own definition.
    /// </summary>
    public abstract class RadWindowBase : Telerik.RadWindowUtils.RadControl
    {
        protected const string WINDOW_MANAGER_RESOURCE_NAME = "WindowManager.html";
        protected const string WINDOW_MANAGER_INITIALIZE_RESOURCE_NAME = "WindowManagerInitialize.js";

        /// <summary>
        /// Kept apart from RadControlsDir. Changing that folder does not move the skins, whose
        /// default repeats '~/RadControls/'.
        /// </summary>
        [DefaultValue("~/RadControls/Window/Skins/"), Category("Appearance"), Description("Gets or sets the folder that holds the skins.")]
        public string SkinsPath
        {
            get
            {
                // The default here and the one in the DefaultValue attribute must match, because
                // the designer compares against the attribute to decide what to write into the
                // page markup.
                return ((string)this.GetValueFromViewState("SkinsPath", "~/RadControls/Window/Skins/"));
            }

            set
            {
                this.ViewState["SkinsPath"] = value;
            }
        }

        /// <summary>
        /// Holds a function name, not code. RadWindow sends it as a quoted string, so it reaches
        /// the client as text rather than as a function reference.
        /// </summary>
        [DefaultValue(""), Category("Behavior"), Description("Gets or sets the name of the client function called with the window and the argument given to its Close.")]
        public string ClientCallBackFunction
        {
            get
            {
                return ((string)this.GetValueFromViewState("ClientCallBackFunction", ""));
            }

            set
            {
                this.ViewState["ClientCallBackFunction"] = value;
            }
        }

        /// <summary>
        /// As with the other client handlers, an empty name still goes into the definition as an
        /// empty string.
        /// </summary>
        [DefaultValue(""), Category("Behavior"), Description("Gets or sets the name of the client function called when a window shows.")]
        public string OnClientShow
        {
            get
            {
                return ((string)this.GetValueFromViewState("OnClientShow", ""));
            }

            set
            {
                this.ViewState["OnClientShow"] = value;
            }
        }

        [DefaultValue(""), Category("Behavior"), Description("Gets or sets the name of the client function called when a window closes.")]
        public string OnClientClose
        {
            get
            {
                return ((string)this.GetValueFromViewState("OnClientClose", ""));
            }

            set
            {
                this.ViewState["OnClientClose"] = value;
            }
        }

        [DefaultValue(""), Category("Behavior"), Description("Gets or sets the name of the client function called when the content of a window has loaded.")]
        public string OnClientPageLoad
        {
            get
            {
                return ((string)this.GetValueFromViewState("OnClientPageLoad", ""));
            }

            set
            {
                this.ViewState["OnClientPageLoad"] = value;
            }
        }

        /// <summary>
        /// Stored as entered. GetIconUrl resolves it when the definition is built, so '~/' paths
        /// are allowed here.
        /// </summary>
        [DefaultValue(""), Category("Appearance"), Description("Gets or sets the URL of the icon in the titlebar.")]
        public string IconUrl
        {
            get
            {
                return ((string)this.GetValueFromViewState("IconUrl", ""));
            }

            set
            {
                this.ViewState["IconUrl"] = value;
            }
        }

        [DefaultValue(""), Category("Appearance"), Description("Gets or sets the URL of the icon of the minimized window.")]
        public string MinimizeIconUrl
        {
            get
            {
                return ((string)this.GetValueFromViewState("MinimizeIconUrl", ""));
            }

            set
            {
                this.ViewState["MinimizeIconUrl"] = value;
            }
        }

        /// <summary>
        /// A Unit is a value type, so view state holds a boxed copy and the getter unboxes it.
        /// Unit.Empty stays empty and renders as "" in the definition.
        /// </summary>
        [DefaultValue(typeof(Unit), ""), Category("Layout"), Description("Gets or sets the left of the window; empty centres it.")]
        public Unit Left
        {
            get
            {
                return ((Unit)this.GetValueFromViewState("Left", Unit.Empty));
            }

            set
            {
                this.ViewState["Left"] = value;
            }
        }

        [DefaultValue(typeof(Unit), ""), Category("Layout"), Description("Gets or sets the top of the window; empty centres it.")]
        public Unit Top
        {
            get
            {
                return ((Unit)this.GetValueFromViewState("Top", Unit.Empty));
            }

            set
            {
                this.ViewState["Top"] = value;
            }
        }

        [DefaultValue(""), Category("Appearance"), Description("Gets or sets the title of the window; empty takes the title of its page.")]
        public string Title
        {
            get
            {
                return ((string)this.GetValueFromViewState("Title", ""));
            }

            set
            {
                this.ViewState["Title"] = value;
            }
        }

        /// <summary>
        /// Only the ID is stored. No check is made here that the element exists or that
        /// MinimizeMode asks for a zone.
        /// </summary>
        [DefaultValue(""), Category("Behavior"), Description("Gets or sets the ID of the element that holds minimized windows when MinimizeMode is MinimizeZone.")]
        public string MinimizeZoneId
        {
            get
            {
                return ((string)this.GetValueFromViewState("MinimizeZoneId", ""));
            }

            set
            {
                this.ViewState["MinimizeZoneId"] = value;
            }
        }

        /// <summary>
        /// The flags can be combined. RadWindow sends the combined value as one integer, so the
        /// client receives a bit mask.
        /// </summary>
        [DefaultValue(RadWindowBehaviorFlags.None), Category("Behavior"), Description("Gets or sets the behavior (Minimize, Maximize or Pin) applied when the window first shows.")]
        public RadWindowBehaviorFlags InitialBehavior
        {
            get
            {
                return ((RadWindowBehaviorFlags)this.GetValueFromViewState("InitialBehavior", RadWindowBehaviorFlags.None));
            }

            set
            {
                this.ViewState["InitialBehavior"] = value;
            }
        }

        /// <summary>
        /// Defaults to the enum's Default member, not None, so a new window allows whatever that
        /// member holds.
        /// </summary>
        [DefaultValue(RadWindowBehaviorFlags.Default), Category("Behavior"), Description("Gets or sets the buttons and actions that the window allows.")]
        public RadWindowBehaviorFlags Behavior
        {
            get
            {
                return ((RadWindowBehaviorFlags)this.GetValueFromViewState("Behavior", RadWindowBehaviorFlags.Default));
            }

            set
            {
                this.ViewState["Behavior"] = value;
            }
        }

        /// <summary>
        /// Sent to the client as the integer behind the enum member.
        /// </summary>
        [DefaultValue(RadWindowMinimizeModes.Default), Category("Behavior"), Description("Gets or sets where a minimized window is put.")]
        public RadWindowMinimizeModes MinimizeMode
        {
            get
            {
                return ((RadWindowMinimizeModes)this.GetValueFromViewState("MinimizeMode", RadWindowMinimizeModes.Default));
            }

            set
            {
                this.ViewState["MinimizeMode"] = value;
            }
        }

        [DefaultValue(false), Category("Behavior"), Description("Gets or sets a value indicating whether the page behind the window is covered while it shows.")]
        public bool Modal
        {
            get
            {
                return ((bool)this.GetValueFromViewState("Modal", false));
            }

            set
            {
                this.ViewState["Modal"] = value;
            }
        }

        /// <summary>
        /// Defaults to true, so only an explicit false changes it. The attribute and the getter
        /// both say true.
        /// </summary>
        [DefaultValue(true), Category("Appearance"), Description("Gets or sets a value indicating whether the statusbar shows.")]
        public bool VisibleStatusbar
        {
            get
            {
                return ((bool)this.GetValueFromViewState("VisibleStatusbar", true));
            }

            set
            {
                this.ViewState["VisibleStatusbar"] = value;
            }
        }

        [DefaultValue(true), Category("Appearance"), Description("Gets or sets a value indicating whether the titlebar shows.")]
        public bool VisibleTitlebar
        {
            get
            {
                return ((bool)this.GetValueFromViewState("VisibleTitlebar", true));
            }

            set
            {
                this.ViewState["VisibleTitlebar"] = value;
            }
        }

        /// <summary>
        /// Only tells the client to show the window after load. The server renders the definition
        /// whether or not this is set.
        /// </summary>
        [DefaultValue(false), Category("Behavior"), Description("Gets or sets a value indicating whether the window shows once the page has loaded.")]
        public bool VisibleOnPageLoad
        {
            get
            {
                return ((bool)this.GetValueFromViewState("VisibleOnPageLoad", false));
            }

            set
            {
                this.ViewState["VisibleOnPageLoad"] = value;
            }
        }

        /// <summary>
        /// Sent beside Left and Top as a plain ID string. Nothing here maps it to a ClientID, so it
        /// must be the ID the element has in the browser.
        /// </summary>
        [DefaultValue(""), Category("Layout"), Description("Gets or sets the ID of the element from which Left and Top count.")]
        public string OffsetElementId
        {
            get
            {
                return ((string)this.GetValueFromViewState("OffsetElementId", ""));
            }

            set
            {
                this.ViewState["OffsetElementId"] = value;
            }
        }

        /// <summary>
        /// Like OffsetElementId, this ID goes to the client unchanged.
        /// </summary>
        [DefaultValue(""), Category("Behavior"), Description("Gets or sets the ID of the element whose click shows the window.")]
        public string OpenerElementId
        {
            get
            {
                return ((string)this.GetValueFromViewState("OpenerElementId", ""));
            }

            set
            {
                this.ViewState["OpenerElementId"] = value;
            }
        }

        [DefaultValue(false), Category("Behavior"), Description("Gets or sets a value indicating whether closing the window removes it from the page.")]
        public bool DestroyOnClose
        {
            get
            {
                return ((bool)this.GetValueFromViewState("DestroyOnClose", false));
            }

            set
            {
                this.ViewState["DestroyOnClose"] = value;
            }
        }

        [DefaultValue(false), Category("Behavior"), Description("Gets or sets a value indicating whether the content reloads each time the window shows.")]
        public bool ReloadOnShow
        {
            get
            {
                return ((bool)this.GetValueFromViewState("ReloadOnShow", false));
            }

            set
            {
                this.ViewState["ReloadOnShow"] = value;
            }
        }

        [DefaultValue(true), Category("Behavior"), Description("Gets or sets a value indicating whether the content shows while it loads.")]
        public bool ShowContentDuringLoad
        {
            get
            {
                return ((bool)this.GetValueFromViewState("ShowContentDuringLoad", true));
            }

            set
            {
                this.ViewState["ShowContentDuringLoad"] = value;
            }
        }

        /// <summary>
        /// Resolves on each call, so a change to IconUrl or to the application path takes effect at
        /// once. An empty URL stays empty.
        /// </summary>
        public string GetIconUrl()
        {
            return this.ResolveAbsoluteUrl(this.IconUrl);
        }

        /// <summary>
        /// Same rule as GetIconUrl, applied to MinimizeIconUrl.
        /// </summary>
        public string GetMinimizeIconUrl()
        {
            return this.ResolveAbsoluteUrl(this.MinimizeIconUrl);
        }
    }
}
