// The client windows: radopen, window definitions and every window setting.
const { test } = require("node:test");
const assert = require("node:assert");
const fs = require("node:fs");
const { open, sitePath } = require("./site");

// The element of a part of window name ("" for the window itself), and a value read off the window.
const part = (page, name, className = "") => page.evaluateHandle(([n, c]) => { const w = GetRadWindowManager().GetWindowByName(n); return c ? w.Find(c) : w.Element; }, [name, className]);
const read = (page, name, body) => page.evaluate(([n, b]) => new Function("w", "return " + b)(GetRadWindowManager().GetWindowByName(n)), [name, body]);
const loaded = (page, name) => page.waitForFunction((n) => /Content/.test(GetRadWindowManager().GetWindowByName(n).Find("rwStatus").textContent), name);

test("radopen shows a window with its URL or the given one; the last shown or clicked is active and on top", async () => {
    const page = await open("?W1.Left=10px&W1.Top=10px");
    assert.deepEqual(await page.evaluate(() => {
        const first = radopen(null, "W1"), second = GetRadWindowManager().Open("Content.htm?2", "Other");
        return [first.Frame.getAttribute("src"), second.Frame.getAttribute("src"), first.Element.parentNode == document.body,
            GetRadWindowManager().GetWindowByName("W1") == first, GetRadWindowManager().GetActiveWindow() == second];
    }), ["/Content.htm", "Content.htm?2", true, true, true]);
    await (await part(page, "W1", "rwStatusbar")).click();
    assert.ok(await read(page, "W1", "w.Manager.GetActiveWindow() == w && w.Element.style.zIndex > w.Manager.GetWindowByName('Other').Element.style.zIndex"));
});

test("the titlebar buttons carry the localized titles and call Pin, Reload, Minimize, Maximize and Close", async () => {
    const page = await open("?W1.VisibleOnPageLoad=true");
    await loaded(page, "W1");
    assert.deepEqual(await page.$$eval(".rwWindow:not(.rwTemplate) .rwButtons button", (buttons) => buttons.map((b) => b.title)), ["Pin", "Reload", "Minimize", "Maximize", "Close"]);
    const click = async (button) => (await part(page, "W1", button)).click();
    await click("rwMaximize");
    assert.deepEqual(await read(page, "W1", "[w.IsMaximized, w.Element.offsetWidth == document.documentElement.clientWidth, w.Find('rwMaximize').title]"), [true, true, "Restore"]);
    await click("rwMaximize");
    await click("rwPin");
    assert.deepEqual(await read(page, "W1", "[w.IsMaximized, w.Element.style.width, w.IsPinned, w.Find('rwPin').title]"), [false, "400px", true, "Unpin"]);
    await read(page, "W1", "w.Frame.contentWindow.marker = 1");
    await click("rwReload");
    await loaded(page, "W1");
    assert.equal(await read(page, "W1", "w.Frame.contentWindow.marker"), undefined);
    await click("rwMinimize");
    assert.deepEqual(await read(page, "W1", "[w.IsMinimized, w.Element.style.display]"), [true, "none"]);
    await page.click(".rwMinimizedWindow");
    await click("rwClose");
    assert.deepEqual(await read(page, "W1", "[w.IsMinimized, w.IsVisible, w.Element.style.display]"), [false, false, "none"]);
    await read(page, "W1", "w.Show() || w.SetUrl('Content.htm?set')");
    assert.equal(await read(page, "W1", "w.Frame.getAttribute('src')"), "Content.htm?set");
});

test("title, icon, size, place from an offset element, opener element and VisibleOnPageLoad", async () => {
    let page = await open("?W1.VisibleOnPageLoad=true&W1.IconUrl=~/icon.png&W1.Width=300px&W1.Height=200px&W1.OffsetElementId=offset&W1.Left=10px&W1.Top=20px");
    await page.waitForFunction(() => GetRadWindowManager().GetWindowByName("W1").Title == "Content page");
    const box = await (await part(page, "W1")).boundingBox(), offset = await page.locator("#offset").boundingBox();
    assert.deepEqual([box.x, box.y, box.width, box.height], [offset.x + 10, offset.y + 20, 300, 200]);
    assert.equal(await read(page, "W1", "w.Find('rwIcon').getAttribute('src')"), "/icon.png");
    page = await open("?W1.OpenerElementId=opener&W1.Title=Given");
    assert.equal(await page.evaluate(() => GetRadWindowManager().GetWindowByName("W1")), null);
    await page.click("#opener");
    assert.deepEqual(await read(page, "W1", "[w.Find('rwTitle').textContent, w.Element.offsetLeft == (innerWidth - 400) / 2, w.Element.offsetTop == (innerHeight - 300) / 2]"), ["Given", true, true]);
});

test("Behavior shows only the flagged buttons, Move and Resize drag; InitialBehavior applies; a pinned window keeps its place", async () => {
    let page = await open("?W1.VisibleOnPageLoad=true&W1.Behavior=Move,Close&W1.InitialBehavior=Pin");
    assert.deepEqual(await page.$$eval(".rwWindow:not(.rwTemplate) .rwButtons button", (buttons) => buttons.map((b) => b.style.display)), ["none", "none", "none", "none", ""]);
    const drag = async (element, dx, dy) => {
        const box = await element.boundingBox();
        await page.mouse.move(box.x + 5, box.y + 5);
        await page.mouse.down();
        await page.mouse.move(box.x + 5 + dx, box.y + 5 + dy, { steps: 4 });
        await page.mouse.up();
        return (await part(page, "W1")).boundingBox();
    };
    const pinned = await (await part(page, "W1")).boundingBox();
    await page.mouse.wheel(0, 500);
    assert.deepEqual(await drag(await part(page, "W1", "rwTitle"), 30, 30), pinned);
    await read(page, "W1", "w.TogglePin()");
    const moved = await drag(await part(page, "W1", "rwTitle"), 30, 40);
    assert.deepEqual([moved.x, moved.y], [pinned.x + 30, pinned.y + 40]);
    assert.equal(await read(page, "W1", "w.Find('rwResize').style.display"), "none");

    page = await open("?W1.VisibleOnPageLoad=true&W1.Behavior=Resize&W1.InitialBehavior=Minimize");
    assert.equal(await read(page, "W1", "w.IsMinimized"), true);
    await page.click(".rwMinimizedWindow");
    const start = await (await part(page, "W1")).boundingBox();
    assert.deepEqual(await drag(await part(page, "W1", "rwTitle"), 30, 30), start);
    const resized = await drag(await part(page, "W1", "rwResize"), 50, 60);
    assert.deepEqual([resized.width, resized.height], [start.width + 50, start.height + 60]);
});

test("MinimizeMode puts the minimized window where it was or into the minimize zone; a click restores it", async () => {
    let page = await open("?W1.VisibleOnPageLoad=true&W1.Left=100px&W1.Top=120px&W1.MinimizeIconUrl=~/min.png");
    await read(page, "W1", "w.Minimize()");
    const minimized = page.locator(".rwMinimizedWindow");
    assert.deepEqual(await minimized.evaluate((m) => [m.style.left, m.style.top, m.querySelector("img").getAttribute("src")]), ["100px", "120px", "/min.png"]);
    page = await open("?W1.VisibleOnPageLoad=true&W1.MinimizeMode=MinimizeZone&W1.MinimizeZoneId=zone");
    await read(page, "W1", "w.Minimize()");
    await page.click("#zone .rwMinimizedWindow");
    assert.deepEqual(await read(page, "W1", "[w.IsMinimized, w.Element.style.display, document.getElementById('zone').childNodes.length]"), [false, "", 0]);
});

test("Modal, titlebar, statusbar, DestroyOnClose, ReloadOnShow and the splash while content is hidden", async () => {
    let page = await open("?W1.Modal=true&W1.VisibleTitlebar=false&W1.DestroyOnClose=true&W1.ReloadOnShow=true");
    assert.deepEqual(await page.evaluate(() => {
        const w = radopen(null, "W1"), shown = [w.Find("rwTitlebar").style.display, document.querySelectorAll(".rwModal").length, w.Find("rwStatus").textContent];
        w.Close();
        return shown.concat([document.querySelectorAll(".rwModal").length, document.body.contains(w.Element), radopen(null, "W1") != w]);
    }), ["none", 1, "Loading...", 0, false, true]);
    page = await open("?W1.VisibleOnPageLoad=true&W1.ReloadOnShow=true&W1.VisibleStatusbar=false");
    await loaded(page, "W1");
    assert.equal(await read(page, "W1", "w.Find('rwStatusbar').style.display"), "none");
    await read(page, "W1", "(w.Frame.contentWindow.marker = 1) && w.Close() || w.Show()");
    await loaded(page, "W1");
    assert.equal(await read(page, "W1", "w.Frame.contentWindow.marker"), undefined);
    page = await open("?W1.Splash=true&W1.ShowContentDuringLoad=false&W1.Title=Wait");
    assert.deepEqual(await page.evaluate(() => { const w = radopen(null, "W1"); return [w.Frame.style.visibility, w.Find("rwSplashLayer").textContent]; }), ["hidden", "Wait"]);
    await loaded(page, "W1");
    assert.deepEqual(await read(page, "W1", "[w.Frame.style.visibility, w.Find('rwSplashLayer')]"), ["", null]);
});

test("OnClientShow, OnClientPageLoad, OnClientClose and ClientCallBackFunction are called with the window", async () => {
    const page = await open("?W1.OnClientShow=logShow&W1.OnClientPageLoad=logLoad&W1.OnClientClose=logClose&W1.ClientCallBackFunction=logCallBack");
    await page.evaluate(() => {
        window.calls = [];
        for (const name of ["logShow", "logLoad", "logClose", "logCallBack"]) window[name] = (w, argument) => calls.push([name, w.Name, argument]);
        radopen(null, "W1");
    });
    await page.waitForFunction(() => calls.length == 2);
    await read(page, "W1", "w.Close('done')");
    assert.deepEqual(await page.evaluate(() => calls), [["logShow", "W1", null], ["logLoad", "W1", null], ["logCallBack", "W1", "done"], ["logClose", "W1", null]]);
});

test("Language picks the localization file that gives the titles", async () => {
    fs.writeFileSync(sitePath("RadControls/Window/Localization/xx-XX.xml"), "<Localization><Close>Zu</Close><Minimize>Klein</Minimize><Maximize>Gross</Maximize><Pin>Fest</Pin><Reload>Neu</Reload></Localization>");
    const page = await open("?Language=xx-XX&W1.VisibleOnPageLoad=true");
    assert.deepEqual(await page.$$eval(".rwWindow:not(.rwTemplate) .rwButtons button", (buttons) => buttons.map((b) => b.title)), ["Fest", "Neu", "Klein", "Gross", "Zu"]);
});
