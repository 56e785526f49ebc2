// What the manager renders, through real requests to the test site.
const { test } = require("node:test");
const assert = require("node:assert");
const fs = require("node:fs");
const { url, sitePath } = require("./site");

const get = async (query, host) => (await fetch(query.startsWith("http") ? query : url(query, host))).text();

test("a page renders the notice, stamp, links, templates, window markup and init script, then its windows", async () => {
    const html = await get("?W1.Title=First");
    let at = 0;
    for (const part of ["Copyright", "<!-- RadWindow 1.0.0.0 -->", 'src="/RadControls/Window/Scripts/RadWindowClient.js"',
        'href="/RadControls/Window/Skins/Default/Window.css"', 'id="Manager_MinimizeTemplate" value="%3cdiv class%3d%22rwMinimized%22%3e',
        'id="Manager_AlertTemplate"', 'id="Manager_PromptTemplate"', 'class="rwWindow rwTemplate"', 'var RadWindowLocalization_en_US = {Close:"Close"',
        'window["Manager"] = new RadWindowManager("Manager"', "Localization:RadWindowLocalization_en_US",
        "[['FocusNextWindow','CTRL+TAB'],['MinimizeAll','CTRL+F2'],['EscapeActiveWindow','ESC'],['EscapeActiveWindow','CTRL+SHIFT+Q']]",
        "Behavior:127", '<script type=\'text/javascript\'>window["Manager"].AddDefinition({Name:"W1",NavigateUrl:"/Content.htm"', 'Title:"First"'])
    {
        at = html.indexOf(part, at);
        assert.ok(at >= 0, part);
    }
});

test("markup templates replace the skin's, standard popups can be dropped, splash comes with a Splash window", async () => {
    let html = await get("");
    assert.match(html, /id="Manager_ConfirmTemplate" value="%3cdiv class%3d%22rwPopup%22 id%3d%22markupConfirm%22%3e/);
    assert.deepEqual(html.match(/Manager_\w+Template/g), ["Manager_MinimizeTemplate", "Manager_AlertTemplate", "Manager_ConfirmTemplate", "Manager_PromptTemplate"]);
    html = await get("?EnableStandardPopups=false&W1.Splash=true");
    assert.deepEqual(html.match(/Manager_\w+Template/g), ["Manager_SplashTemplate", "Manager_MinimizeTemplate", "Manager_ConfirmTemplate"]);
});

test("Skin and SkinsPath pick the stylesheet and the templates; a skin without templates fails", async () => {
    fs.mkdirSync(sitePath("RadControls/TestSkins/Plain"), { recursive: true });
    fs.writeFileSync(sitePath("RadControls/TestSkins/Plain/CoreTemplates.xml"), "<Templates><AlertTemplate>plain</AlertTemplate></Templates>");
    const html = await get("?SkinsPath=~/RadControls/TestSkins&Skin=Plain");
    assert.match(html, /href="\/RadControls\/TestSkins\/Plain\/Window.css"/);
    assert.deepEqual(html.match(/Manager_\w+Template" value="\w*"/g), ['Manager_AlertTemplate" value="plain"']);
    assert.match(await get("?Skin=None"), /Cannot find file \/RadControls\/Window\/Skins\/None\/CoreTemplates.xml/);
});

test("another host gets only the licence message, a folder without the client script only the missing-folder one", async () => {
    const other = await get("", "127.0.0.1");
    assert.match(other, /RadWindow error: You have not provided valid license key/);
    assert.doesNotMatch(other, /Copyright|Manager_wrapper/);
    const missing = await get("?RadControlsDir=~/Missing/");
    assert.match(missing, /RadWindow requires the client-script file RadWindowClient.js located in ~\/Missing\/Window\/Scripts\//);
    assert.doesNotMatch(missing, /Copyright|Manager_wrapper/);
});

test("IncludeScriptsBuilder lists files before subfolders, skips _ folders and excluded paths, and the top folder alone when not recursive", async () => {
    for (const file of ["b.js", "a.js", "x.txt", "sub/c.js", "_private/d.js", "skip/e.js"])
    {
        fs.mkdirSync(sitePath("RadControls/s/" + file + "/.."), { recursive: true });
        fs.writeFileSync(sitePath("RadControls/s/" + file), "");
    }
    const scripts = async (query) => (await get(url("").replace("Default", "Scripts") + query)).trim();
    assert.equal(await scripts("?dir=/RadControls/s&exclude=/RadControls/s/skip&recursive=true"), "/RadControls/s/a.js\n/RadControls/s/b.js\n/RadControls/s/sub/c.js");
    assert.equal(await scripts("?dir=/RadControls/s/"), "/RadControls/s/a.js\n/RadControls/s/b.js");
});
