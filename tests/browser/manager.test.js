// The client manager: standard popups, shortcuts and the manager-wide settings.
const { test } = require("node:test");
const assert = require("node:assert");
const { open } = require("./site");

const shown = (page) => page.evaluate(() => GetRadWindowManager().Windows.map((w) => [w.Name, w.IsVisible, w.IsMinimized]));

test("radalert, radconfirm and radprompt show modal windows from the templates and call back", async () => {
    const page = await open("");
    await page.evaluate(() => { window.answers = []; radconfirm("Sure?", (answer) => answers.push(answer)); });
    assert.equal(await page.locator(".rwWindow #markupConfirm").textContent(), "Sure?YesNo");
    assert.equal(await page.locator(".rwModal").count(), 1);
    await page.click(".rwWindow .rwCancel");
    await page.evaluate(() => radprompt("Name?", (answer) => answers.push(answer)));
    await page.fill(".rwWindow .rwInput", "Ann");
    await page.click(".rwWindow .rwOk");
    await page.evaluate(() => radalert("Hello"));
    assert.equal(await page.locator(".rwWindow .rwPopup p").textContent(), "Hello");
    await page.click(".rwWindow .rwOk");
    assert.deepEqual(await page.evaluate(() => answers), [false, "Ann"]);
    assert.equal(await page.locator(".rwModal, .rwWindow:not(.rwTemplate)").count(), 0);
});

test("without a template the browser's own popups are used", async () => {
    const page = await open("?EnableStandardPopups=false");
    const dialogs = [];
    page.on("dialog", (dialog) => { dialogs.push(dialog.type() + " " + dialog.message()); dialog.accept("typed"); });
    assert.deepEqual(await page.evaluate(() => { const answers = []; radalert("A"); radprompt("B", (answer) => answers.push(answer)); return answers; }), ["typed"]);
    assert.deepEqual(dialogs, ["alert A", "prompt B"]);
    await page.evaluate(() => radconfirm("C"));
    assert.equal(await page.locator(".rwWindow #markupConfirm").count(), 1);
});

test("the default shortcuts and one added in code run the manager's commands", async () => {
    const page = await open("");
    await page.evaluate(() => { radopen(null, "W1"); radopen("Content.htm", "Other"); });
    await page.keyboard.press("Control+Tab");
    assert.equal(await page.evaluate(() => GetRadWindowManager().GetActiveWindow().Name), "W1");
    await page.keyboard.press("Control+F2");
    assert.deepEqual(await shown(page), [["W1", true, true], ["Other", true, true]]);
    await page.evaluate(() => GetRadWindowManager().Windows.forEach((w) => w.Restore()));
    await page.keyboard.press("Escape");
    await page.keyboard.press("Control+Tab");
    await page.keyboard.press("Control+Shift+Q");
    assert.deepEqual(await shown(page), [["W1", false, false], ["Other", false, false]]);
});

test("SingleNonMinimizedWindow minimizes the other windows when one shows or is restored", async () => {
    const page = await open("?SingleNonMinimizedWindow=true&W1.Left=0px&W1.Top=0px");
    await page.evaluate(() => { radopen(null, "W1"); radopen("Content.htm", "Other"); });
    assert.deepEqual(await shown(page), [["W1", true, true], ["Other", true, false]]);
    await page.click(".rwMinimizedWindow");
    assert.deepEqual(await shown(page), [["W1", true, false], ["Other", true, true]]);
});

test("PreserveClientState restores each shown window's place, size and state after a postback", async () => {
    const page = await open("?PreserveClientState=true");
    await page.evaluate(() => { const w = radopen(null, "W1"); w.SetBounds(["10px", "20px", "200px", "150px"]); w.TogglePin(); radopen("Content.htm", "Other").Minimize(); });
    await Promise.all([page.waitForEvent("load"), page.evaluate(() => document.forms[0].submit())]);
    assert.deepEqual(await shown(page), [["W1", true, false], ["Other", true, true]]);
    assert.deepEqual(await page.evaluate(() => { const w = GetRadWindowManager().GetWindowByName("W1"), s = w.Element.style; return [s.left, s.top, s.width, s.height, w.IsPinned]; }),
        ["10px", "20px", "200px", "150px", true]);
});

test("UseClassicWindows opens browser windows with the window's URL, name, size and place", async () => {
    const page = await open("?UseClassicWindows=true&W1.Width=300px&W1.Left=5px");
    assert.deepEqual(await page.evaluate(() => { window.open = (...args) => args; return radopen(null, "W1"); }), ["/Content.htm", "W1", "width=300,height=300,left=5,top=0"]);
});

test("Overlay puts a transparent frame behind each window", async () => {
    for (const [query, count] of [["", 1], ["?Overlay=false", 0]])
    {
        const page = await open(query);
        assert.equal(await page.evaluate(() => radopen(null, "W1").Element.querySelectorAll(".rwOverlay").length), count);
    }
});
