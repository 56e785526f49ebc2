// Where tests/run serves the test site, and headless Chromium pages on it.
const path = require("node:path");
const { after } = require("node:test");
const { chromium } = require("playwright-core");

const port = process.env.PORT || 8181;
let browser;
exports.url = (query, host = "localhost") => `http://${host}:${port}/Default.aspx${query}`;
exports.sitePath = (file) => path.join(__dirname, "../site", file);
exports.open = async (query) => {
    browser = browser || await chromium.launch({ executablePath: "/usr/bin/chromium",
        args: ["--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--disable-sync"] });
    const page = await browser.newPage();
    await page.goto(exports.url(query), { waitUntil: "load" });
    return page;
};
after(() => browser && browser.close());
