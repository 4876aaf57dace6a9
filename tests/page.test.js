// Drives frmAssign.aspx in headless Chromium on the sample data (db/sample.sql); run by ./site test.
const { test, before, after, beforeEach } = require('node:test');
const assert = require('node:assert');
const { chromium } = require('playwright-core');

const url = process.env.PAGE_URL || 'http://127.0.0.1:8080/frmAssign.aspx';
let browser, page, alerts;

before(async () => {
    browser = await chromium.launch({
        executablePath: '/usr/bin/chromium',
        args: ['--no-sandbox', '--disable-gpu', '--disable-background-networking', '--disable-component-update', '--disable-sync', '--no-first-run'],
    });
});
after(() => browser.close());
beforeEach(async () => {
    page = await (await browser.newContext()).newPage();
    alerts = [];
    page.on('dialog', dialog => { alerts.push(dialog.message()); dialog.accept(); });
    await page.goto(url);
});

// Clicks a level's link and waits for its javascript: href, which runs after the click returns, to toggle the div.
async function expand(id, level) {
    const div = page.locator(`#div${id}_${level}`), shown = await div.isVisible();
    await page.click(`a[href="javascript:expandcollapse('div${id}', '${level}');"]`);
    await div.waitFor({ state: shown ? 'hidden' : 'visible' });
}
const postBack = locator => Promise.all([page.waitForEvent('load'), locator.click()]);
const testTypeRow = (name, item = 2) => page.locator(`#div${item}_three tr`, { hasText: name }).first();
const para = (item = 2) => testTypeRow('Physical', item).locator('table[id*=GridPara]');
const paraRow = (name, item = 2) => para(item).locator('tr', { hasText: name });
const text = async locator => (await locator.innerText()).replace(/\s+/g, ' ').trim();

// Opens the customer, challan and item that share the number id.
async function openItem(id) {
    for (const level of ['one', 'two', 'three']) await expand(id, level);
}

// Opens customer 2, challan 2 and item 2 (Tap water), and the parameters of its test type Physical.
async function openPhysicalParameters() {
    await openItem(2);
    await postBack(testTypeRow('Physical').getByText('Parameters'));
}

// Saves the named parameters of Physical under item 2.
async function pick(...names) {
    await openPhysicalParameters();
    for (const name of names) await page.locator('#gdvItem tr', { hasText: name }).locator('input[type=checkbox]').check();
    await postBack(page.locator('#btnSavePara'));
}

test('customers are listed and each level opens its own div though customer, challan and item share a number', async () => {
    assert.match(await text(page.locator('#gridCustomer')), /Acme Foods.*River Water Works.*Hill Dairy/);
    await expand(3, 'one');
    assert.ok(await page.isVisible('#div3_one'));
    assert.ok(!await page.isVisible('#div3_two'));
    await expand(3, 'two');
    await expand(3, 'three');
    for (const level of ['one', 'two', 'three']) assert.ok(await page.isVisible(`#div3_${level}`), level);
    assert.match(await text(page.locator('#div3_three')), /Chemical.*Physical/);
    await expand(3, 'three');
    assert.ok(!await page.isVisible('#div3_three'));
    assert.ok(await page.isVisible('#div3_two'));
});

test('a test type opens its own parameters in the modal popup, and Cancel closes it', async () => {
    await openPhysicalParameters();
    assert.ok(await page.isVisible('#pnlNewPara'));
    assert.ok(await page.isVisible('.modalBackground'));
    assert.ok(await page.isVisible('#div2_three'), 'the opened levels are opened again');
    assert.match(await text(page.locator('#gdvItem')), /Moisture 0.00 14.00 .*Density .*Temperature 2.00 8.00/);
    assert.doesNotMatch(await text(page.locator('#gdvItem')), /pH/);
    await page.click('#btnCancel');
    assert.ok(!await page.isVisible('#pnlNewPara'));
    assert.ok(!await page.isVisible('.modalBackground'));
    await testTypeRow('Physical').getByText('Parameters').click();
    assert.ok(await page.isVisible('#pnlNewPara'), 'the target control shows it again');
});

test('the ticked parameters are saved under their test type only', async () => {
    await pick('Moisture', 'Temperature');
    assert.ok(!await page.isVisible('#pnlNewPara'));
    assert.ok(await page.isVisible('#div2_three'));
    assert.match(await text(para()), /Moisture 0.00 14.00 .*Temperature 2.00 8.00/);
    assert.doesNotMatch(await text(para()), /Density/);
    assert.equal(await testTypeRow('Chemical').locator('table[id*=GridPara]').count(), 0);
});

test('editing fills the remark from the result, and update keeps result and remark for the row and its item', async () => {
    await pick('Moisture', 'Density', 'Temperature');
    await postBack(paraRow('Temperature').getByText('Edit'));
    const boxes = paraRow('Temperature').locator('input[type=text]');
    assert.deepEqual(await boxes.evaluateAll(inputs => inputs.map(input => input.value)), ['2.00', '8.00', '', '']);
    await boxes.nth(2).pressSequentially('5');
    assert.equal(await boxes.nth(3).inputValue(), 'Within range');
    await boxes.nth(2).pressSequentially('0');
    assert.equal(await boxes.nth(3).inputValue(), 'Out of range');
    await postBack(para().getByText('Update'));
    assert.equal(await para().locator('input').count(), 0);
    assert.match(await text(paraRow('Temperature')), /Temperature 2.00 8.00 50 Out of range/);
    assert.match(await text(paraRow('Moisture')), /Moisture 0.00 14.00$/);

    await postBack(testTypeRow('Physical').getByText('Parameters'));
    await page.locator('#gdvItem tr', { hasText: 'Temperature' }).locator('input[type=checkbox]').check();
    await postBack(page.locator('#btnSavePara'));
    assert.match(await text(page.locator('#div2_two tr', { hasText: 'Tap water' }).first()), /Tap water Out of range/);
    assert.match(await text(paraRow('Temperature')), /50 Out of range/);
});

test('a parameter without a minimum still fills its remark from the result', async () => {
    await pick('Turbidity');
    await postBack(paraRow('Turbidity').getByText('Edit'));
    const boxes = paraRow('Turbidity').locator('input[type=text]');
    await boxes.nth(2).pressSequentially('3');
    assert.equal(await boxes.nth(3).inputValue(), 'Within range');
});

test('cancel leaves edit mode without keeping what was typed', async () => {
    await pick('Moisture', 'Density', 'Temperature');
    await postBack(paraRow('Temperature').getByText('Edit'));
    await paraRow('Temperature').locator('input[type=text]').nth(2).pressSequentially('7');
    await postBack(para().getByText('Cancel'));
    assert.equal(await para().locator('input').count(), 0);
    assert.match(await text(paraRow('Temperature')), /Temperature 2.00 8.00$/);
});

test('delete removes the row with an alert, and deleting the last hides the grid', async () => {
    await pick('Moisture', 'Density');
    await postBack(paraRow('Moisture').getByText('Delete'));
    assert.deepEqual(alerts, ['Moisture Deleted Successfully. ']);
    assert.match(await text(para()), /Density/);
    assert.doesNotMatch(await text(para()), /Moisture/);
    await postBack(paraRow('Density').getByText('Delete'));
    assert.equal(alerts[1], 'Density Deleted Successfully. ');
    assert.equal(await para().count(), 0);
});

test('a delete in another item\'s list of the same test type removes the parameter pressed, or says it can\'t', async () => {
    await pick('Moisture', 'Density', 'Temperature');
    await postBack(paraRow('Moisture').getByText('Delete'));
    await openItem(3);
    await postBack(paraRow('Density', 3).getByText('Delete'));
    assert.deepEqual(alerts, ['Moisture Deleted Successfully. ', 'Density Deleted Successfully. ']);
    assert.match(await text(para(3)), /Temperature/);
    assert.doesNotMatch(await text(para(3)), /Density|Moisture/);
    await postBack(paraRow('Temperature', 3).getByText('Delete'));
    await openItem(2);
    await postBack(paraRow('Temperature').getByText('Delete'));
    assert.deepEqual(alerts.slice(2), ['Temperature Deleted Successfully. ', "Can't delete this row.."]);
});
