// The client of the window manager. The init script of each RadWindowManager creates one
// RadWindowManager here with its settings, each RadWindow hands it its definition, and windows
// are built from the hidden window markup that the manager renders.

function RadWindowManager(id, settings)
{
    this.Id = id;
    this.Settings = settings;
    this.Definitions = {};
    this.Windows = [];
    this.ActiveWindow = null;
    this.ZIndex = 3000;
    this.PopupCount = 0;
    RadWindowManager.Current = this;
    var manager = this;
    document.addEventListener("keydown", function (e) { manager.OnKeyDown(e); });
    window.addEventListener("load", function () { manager.OnLoad(); });
    window.addEventListener("pagehide", function () { manager.SaveState(); });
}

RadWindowManager.prototype.AddDefinition = function (definition)
{
    this.Definitions[definition.Name] = definition;
};

RadWindowManager.prototype.OnLoad = function ()
{
    for (var name in this.Definitions)
    {
        var definition = this.Definitions[name];
        var opener = document.getElementById(definition.OpenerElementId);
        if (opener)
        {
            opener.addEventListener("click", this.Open.bind(this, null, name));
        }
        if (definition.VisibleOnPageLoad)
        {
            this.Open(null, name);
        }
    }
    this.LoadState();
};

RadWindowManager.prototype.Open = function (url, name)
{
    // A window opened by a name without a definition takes the manager's settings.
    var settings = this.Definitions[name] || this.Settings;
    if (this.Settings.UseClassicWindows)
    {
        return window.open(url || settings.NavigateUrl, name, "width=" + (parseInt(settings.Width) || 400) + ",height=" + (parseInt(settings.Height) || 300) +
            ",left=" + (parseInt(settings.Left) || 0) + ",top=" + (parseInt(settings.Top) || 0));
    }
    var radWindow = this.GetWindowByName(name);
    if (!radWindow)
    {
        radWindow = new RadWindow(this, name, settings);
        this.Windows.push(radWindow);
    }
    radWindow.Url = url || radWindow.Url;
    radWindow.Show();
    return radWindow;
};

RadWindowManager.prototype.GetWindowByName = function (name)
{
    for (var i = 0; i < this.Windows.length; i++)
    {
        if (this.Windows[i].Name == name)
        {
            return this.Windows[i];
        }
    }
    return null;
};

RadWindowManager.prototype.GetActiveWindow = function ()
{
    return this.ActiveWindow;
};

RadWindowManager.prototype.GetShownWindows = function ()
{
    return this.Windows.filter(function (radWindow) { return radWindow.IsVisible; });
};

RadWindowManager.prototype.SetActive = function (radWindow)
{
    this.ActiveWindow = radWindow;
    this.ZIndex += 2;
    radWindow.Element.style.zIndex = this.ZIndex;
    if (radWindow.ModalLayer)
    {
        radWindow.ModalLayer.style.zIndex = this.ZIndex - 1;
    }
    if (this.Settings.SingleNonMinimizedWindow)
    {
        this.GetShownWindows().forEach(function (other) { if (other != radWindow) other.Minimize(); });
    }
};

// Decodes the manager's percent-encoding of a template and fills in its placeholders; null when
// the page has no such template.
RadWindowManager.prototype.GetTemplate = function (name, values)
{
    var input = document.getElementById(this.Id + "_" + name);
    if (!input)
    {
        return null;
    }
    return input.value.replace(/%([0-9a-f]{2})/g, function (match, code) { return String.fromCharCode(parseInt(code, 16)); })
        .replace(/\{(Message|Title|Icon)\}/g, function (match, key) { return values[key]; });
};

RadWindowManager.prototype.Popup = function (template, message, callback)
{
    callback = callback || function () {};
    var html = this.GetTemplate(template, { Message: message, Title: this.Settings.Title, Icon: this.Settings.MinimizeIconUrl });
    if (html == null)
    {
        // No template on the page: the browser's own alert, confirm or prompt.
        return callback(window[template.replace("Template", "").toLowerCase()](message));
    }
    var settings = {};
    for (var key in this.Settings)
    {
        settings[key] = this.Settings[key];
    }
    settings.Modal = settings.DestroyOnClose = true;
    settings.VisibleStatusbar = false;
    settings.Behavior = 36;
    settings.Width = "320";
    settings.Height = "130";
    var popup = new RadWindow(this, template + ++this.PopupCount, settings);
    popup.Html = html;
    popup.Callback = callback;
    this.Windows.push(popup);
    popup.Show();
    return popup;
};

RadWindowManager.prototype.OnKeyDown = function (e)
{
    var key = e.key == "Escape" ? "ESC" : e.key.toUpperCase();
    var shortcuts = this.Settings.Shortcuts;
    for (var i = 0; i < shortcuts.length; i++)
    {
        var parts = shortcuts[i][1].toUpperCase().split("+");
        if (parts.pop() == key && (parts.indexOf("CTRL") >= 0) == e.ctrlKey && (parts.indexOf("ALT") >= 0) == e.altKey &&
            (parts.indexOf("SHIFT") >= 0) == e.shiftKey && this[shortcuts[i][0]])
        {
            e.preventDefault();
            this[shortcuts[i][0]]();
        }
    }
};

RadWindowManager.prototype.FocusNextWindow = function ()
{
    var shown = this.GetShownWindows();
    if (shown.length)
    {
        this.SetActive(shown[(shown.indexOf(this.ActiveWindow) + 1) % shown.length]);
    }
};

RadWindowManager.prototype.MinimizeAll = function ()
{
    this.GetShownWindows().forEach(function (radWindow) { radWindow.Minimize(); });
};

RadWindowManager.prototype.EscapeActiveWindow = function ()
{
    if (this.ActiveWindow)
    {
        this.ActiveWindow.Close();
    }
};

// The state of each shown window: left, top, width, height, minimized, maximized, pinned.
RadWindowManager.prototype.SaveState = function ()
{
    if (!this.Settings.PreserveClientState)
    {
        return;
    }
    var state = {};
    this.GetShownWindows().forEach(function (radWindow)
    {
        var style = radWindow.Element.style;
        var bounds = radWindow.IsMaximized ? radWindow.SavedBounds : [style.left, style.top, style.width, style.height];
        state[radWindow.Name] = bounds.concat([radWindow.IsMinimized, radWindow.IsMaximized, radWindow.IsPinned]);
    });
    document.cookie = "RadWindowState_" + this.Id + "=" + encodeURIComponent(JSON.stringify(state)) + "; path=" + this.Settings.ApplicationPath;
};

RadWindowManager.prototype.LoadState = function ()
{
    var cookie = document.cookie.match(new RegExp("(?:^|; )RadWindowState_" + this.Id + "=([^;]*)"));
    if (!this.Settings.PreserveClientState || !cookie)
    {
        return;
    }
    var state = JSON.parse(decodeURIComponent(cookie[1]));
    for (var name in state)
    {
        var radWindow = this.Open(null, name);
        radWindow.SetBounds(state[name]);
        if (state[name][6] && !radWindow.IsPinned) radWindow.TogglePin();
        if (state[name][5] && !radWindow.IsMaximized) radWindow.Maximize();
        if (state[name][4]) radWindow.Minimize();
    }
};

function RadWindow(manager, name, settings)
{
    this.Manager = manager;
    this.Name = name;
    this.Settings = settings;
    this.Url = settings.NavigateUrl;
    this.Element = null;
    this.IsVisible = this.IsMinimized = this.IsMaximized = this.IsPinned = false;
}

RadWindow.prototype.Find = function (className)
{
    return this.Element.querySelector("." + className);
};

RadWindow.prototype.Build = function ()
{
    var self = this, settings = this.Settings, manager = this.Manager;
    var element = this.Element = document.getElementById(manager.Id + "_wrapper").querySelector(".rwTemplate").cloneNode(true);
    element.className = "rwWindow";
    element.style.display = "";
    this.Frame = this.Find("rwFrame");
    var flags = { Pin: 8, Reload: 64, Minimize: 2, Maximize: 16, Close: 4 };
    for (var command in flags)
    {
        var button = this.Find("rw" + command);
        button.title = manager.Settings.Localization[command];
        button.setAttribute("data-command", command);
        button.style.display = settings.Behavior & flags[command] ? "" : "none";
    }
    this.Find("rwButtons").onclick = function (e)
    {
        var command = e.target.getAttribute("data-command");
        command = { Pin: "TogglePin", Maximize: self.IsMaximized ? "Restore" : "Maximize" }[command] || command;
        if (command) self[command]();
    };
    this.Find("rwResize").style.display = settings.Behavior & 1 ? "" : "none";
    this.Find("rwResize").onmousedown = function (e) { self.Drag(e, true); };
    this.Find("rwTitlebar").onmousedown = function (e)
    {
        if (settings.Behavior & 32 && !self.IsPinned && !self.IsMaximized && e.target.tagName != "BUTTON") self.Drag(e, false);
    };
    element.addEventListener("mousedown", function () { if (manager.ActiveWindow != self) manager.SetActive(self); });
    this.Find("rwTitlebar").style.display = settings.VisibleTitlebar ? "" : "none";
    this.Find("rwStatusbar").style.display = settings.VisibleStatusbar ? "" : "none";
    if (settings.IconUrl) this.Find("rwIcon").src = settings.IconUrl;
    this.SetTitle(settings.Title);
    if (this.Html != null)
    {
        // A standard popup: its template instead of the content frame.
        var content = this.Find("rwContent");
        content.innerHTML = this.Html;
        content.onclick = function (e)
        {
            var input = self.Find("rwInput");
            if (e.target.closest(".rwOk")) self.Close(input ? input.value : true);
            else if (e.target.closest(".rwCancel")) self.Close(input ? null : false);
        };
    }
    else
    {
        this.Frame.onload = function () { self.OnFrameLoad(); };
    }
    if (manager.Settings.Overlay)
    {
        var overlay = document.createElement("iframe");
        overlay.className = "rwOverlay";
        element.insertBefore(overlay, element.firstChild);
    }
    document.body.appendChild(element);
    this.Place();
};

RadWindow.prototype.Place = function ()
{
    var settings = this.Settings, element = this.Element, style = element.style;
    style.width = (parseInt(settings.Width) || 400) + "px";
    style.height = (parseInt(settings.Height) || 300) + "px";
    var offset = document.getElementById(settings.OffsetElementId), x = window.scrollX, y = window.scrollY;
    if (offset)
    {
        var rect = offset.getBoundingClientRect();
        x += rect.left;
        y += rect.top;
    }
    // Empty Left or Top centres the window in the view, unless it counts from an element.
    style.left = (offset || settings.Left ? x + (parseInt(settings.Left) || 0) : x + (window.innerWidth - element.offsetWidth) / 2) + "px";
    style.top = (offset || settings.Top ? y + (parseInt(settings.Top) || 0) : y + (window.innerHeight - element.offsetHeight) / 2) + "px";
};

RadWindow.prototype.SetBounds = function (bounds)
{
    var style = this.Element.style;
    style.left = bounds[0];
    style.top = bounds[1];
    style.width = bounds[2];
    style.height = bounds[3];
};

RadWindow.prototype.SetTitle = function (title)
{
    this.Title = title;
    this.Find("rwTitle").textContent = title;
};

RadWindow.prototype.Fire = function (setting, argument)
{
    var handler = window[this.Settings[setting]];
    if (typeof handler == "function")
    {
        handler(this, argument);
    }
};

RadWindow.prototype.Drag = function (e, resize)
{
    var element = this.Element, x = e.clientX, y = e.clientY;
    var start = resize ? [element.offsetWidth, element.offsetHeight] : [element.offsetLeft, element.offsetTop];
    function move(e)
    {
        element.style[resize ? "width" : "left"] = start[0] + e.clientX - x + "px";
        element.style[resize ? "height" : "top"] = start[1] + e.clientY - y + "px";
    }
    function stop()
    {
        element.classList.remove("rwDragging");
        document.removeEventListener("mousemove", move);
        document.removeEventListener("mouseup", stop);
    }
    element.classList.add("rwDragging");
    document.addEventListener("mousemove", move);
    document.addEventListener("mouseup", stop);
    e.preventDefault();
};

RadWindow.prototype.Show = function ()
{
    var settings = this.Settings, first = !this.Element;
    if (first)
    {
        this.Build();
    }
    if (this.IsMinimized)
    {
        this.Restore();
    }
    this.IsVisible = true;
    this.Element.style.display = "";
    if (settings.Modal && !this.ModalLayer)
    {
        this.ModalLayer = document.body.appendChild(document.createElement("div"));
        this.ModalLayer.className = "rwModal";
    }
    if (this.Url && (this.LoadedUrl != this.Url || settings.ReloadOnShow))
    {
        this.Load();
    }
    this.Manager.SetActive(this);
    if (first)
    {
        if (settings.InitialBehavior & 8) this.TogglePin();
        if (settings.InitialBehavior & 16) this.Maximize();
        if (settings.InitialBehavior & 2) this.Minimize();
    }
    this.Fire("OnClientShow");
};

RadWindow.prototype.Load = function ()
{
    var settings = this.Settings;
    this.LoadedUrl = this.Url;
    this.Find("rwStatus").textContent = this.Manager.Settings.Localization.Loading;
    if (!settings.ShowContentDuringLoad)
    {
        this.Frame.style.visibility = "hidden";
        var splash = settings.Splash && this.Manager.GetTemplate("SplashTemplate", { Title: this.Title, Icon: settings.MinimizeIconUrl });
        if (splash && !this.Find("rwSplashLayer"))
        {
            var layer = this.Find("rwContent").appendChild(document.createElement("div"));
            layer.className = "rwSplashLayer";
            layer.innerHTML = splash;
        }
    }
    this.Frame.src = this.Url;
};

RadWindow.prototype.OnFrameLoad = function ()
{
    if (!this.LoadedUrl)
    {
        return;
    }
    var splash = this.Find("rwSplashLayer");
    if (splash)
    {
        splash.parentNode.removeChild(splash);
    }
    this.Frame.style.visibility = "";
    this.Find("rwStatus").textContent = this.Url;
    if (!this.Settings.Title)
    {
        try
        {
            this.SetTitle(this.Frame.contentDocument.title);
        }
        catch (e)
        {
        }
    }
    this.Fire("OnClientPageLoad");
};

RadWindow.prototype.SetUrl = function (url)
{
    this.Url = url;
    this.Load();
};

RadWindow.prototype.Reload = function ()
{
    this.Load();
};

RadWindow.prototype.Close = function (argument)
{
    if (!this.IsVisible)
    {
        return;
    }
    if (this.IsMinimized)
    {
        this.MinimizedElement.parentNode.removeChild(this.MinimizedElement);
        this.IsMinimized = false;
    }
    this.IsVisible = false;
    this.Element.style.display = "none";
    if (this.ModalLayer)
    {
        document.body.removeChild(this.ModalLayer);
        this.ModalLayer = null;
    }
    if (this.Manager.ActiveWindow == this)
    {
        this.Manager.ActiveWindow = null;
    }
    if (argument !== undefined)
    {
        this.Fire("ClientCallBackFunction", argument);
    }
    if (this.Callback)
    {
        this.Callback(argument);
    }
    this.Fire("OnClientClose");
    if (this.Settings.DestroyOnClose)
    {
        document.body.removeChild(this.Element);
        this.Manager.Windows.splice(this.Manager.Windows.indexOf(this), 1);
    }
};

RadWindow.prototype.Minimize = function ()
{
    if (this.IsMinimized || !this.IsVisible)
    {
        return;
    }
    var self = this, settings = this.Settings, element = this.Element;
    var minimized = this.MinimizedElement = document.createElement("div");
    minimized.className = "rwMinimizedWindow";
    minimized.innerHTML = this.Manager.GetTemplate("MinimizeTemplate", { Title: this.Title, Icon: settings.MinimizeIconUrl });
    minimized.onclick = function () { self.Restore(); };
    var zone = settings.MinimizeMode == 2 && document.getElementById(settings.MinimizeZoneId);
    if (zone)
    {
        zone.appendChild(minimized);
    }
    else
    {
        minimized.style.cssText = "position:" + getComputedStyle(element).position + ";left:" + element.style.left + ";top:" + element.style.top + ";z-index:" + element.style.zIndex;
        document.body.appendChild(minimized);
    }
    element.style.display = "none";
    this.IsMinimized = true;
};

RadWindow.prototype.Restore = function ()
{
    if (this.IsMinimized)
    {
        this.MinimizedElement.parentNode.removeChild(this.MinimizedElement);
        this.IsMinimized = false;
        this.Element.style.display = "";
    }
    else if (this.IsMaximized)
    {
        this.IsMaximized = false;
        this.SetBounds(this.SavedBounds);
        this.Find("rwMaximize").title = this.Manager.Settings.Localization.Maximize;
    }
    this.Manager.SetActive(this);
};

RadWindow.prototype.Maximize = function ()
{
    var style = this.Element.style;
    this.SavedBounds = [style.left, style.top, style.width, style.height];
    this.IsMaximized = true;
    this.SetBounds([(this.IsPinned ? 0 : window.scrollX) + "px", (this.IsPinned ? 0 : window.scrollY) + "px",
        document.documentElement.clientWidth + "px", document.documentElement.clientHeight + "px"]);
    this.Find("rwMaximize").title = this.Manager.Settings.Localization.Restore;
};

// A pinned window is fixed in the view: it keeps its place when the page scrolls and does not move.
RadWindow.prototype.TogglePin = function ()
{
    var rect = this.Element.getBoundingClientRect(), style = this.Element.style;
    this.IsPinned = !this.IsPinned;
    style.position = this.IsPinned ? "fixed" : "absolute";
    style.left = rect.left + (this.IsPinned ? 0 : window.scrollX) + "px";
    style.top = rect.top + (this.IsPinned ? 0 : window.scrollY) + "px";
    this.Find("rwPin").title = this.Manager.Settings.Localization[this.IsPinned ? "Unpin" : "Pin"];
};

function GetRadWindowManager()
{
    return RadWindowManager.Current;
}

function radopen(url, name)
{
    return GetRadWindowManager().Open(url, name);
}

function radalert(text)
{
    return GetRadWindowManager().Popup("AlertTemplate", text);
}

function radconfirm(text, callback)
{
    return GetRadWindowManager().Popup("ConfirmTemplate", text, callback);
}

function radprompt(text, callback)
{
    return GetRadWindowManager().Popup("PromptTemplate", text, callback);
}
