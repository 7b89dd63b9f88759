import { test, before, after } from 'node:test';
import assert from 'node:assert/strict';
import { spawn } from 'node:child_process';
import { mkdtempSync, mkdirSync, writeFileSync, readFileSync } from 'node:fs';
import { createServer } from 'node:http';
import { chromium } from 'playwright-core';

const grid = left => [1, 2, 3, 4].flatMap(x => [1, 2, 3, 4].map(y => [left + x, y, 1]));
const A = grid(0), B = grid(5), inBox = B.filter(([x]) => x === 7 || x === 8).join(' '), box = { x: 7.5, y: 2.5, z: 1, width: 2, depth: 4, height: 2 };
const dir = mkdtempSync('/tmp/clouds-'), bounds = { lx: 0, ly: 0, lz: 0, ux: 10, uy: 10, uz: 10 }, requests = [];
let clouds, example, browser, page;
for (const [name, points] of [['a', A], ['b', B]]) {
  mkdirSync(`${dir}/${name}/data`, { recursive: true });
  writeFileSync(`${dir}/${name}/cloud.js`, JSON.stringify({ version: '1.4', octreeDir: 'data', boundingBox: bounds,
    pointAttributes: ['POSITION_CARTESIAN'], spacing: 1, scale: 0.001, hierarchy: [['r', 16]] }));
  writeFileSync(`${dir}/${name}/data/r.bin`, new Uint32Array(points.flat().map(c => c * 1000)));
}
const server = createServer((request, response) => {
  requests.push(request);
  response.setHeader('Access-Control-Allow-Origin', '*').setHeader('Access-Control-Allow-Headers', 'Authorization');
  try {
    response.end(request.method === 'OPTIONS' ? '' : readFileSync(dir + request.url));
  } catch {
    response.writeHead(404).end();
  }
});

before(async () => {
  await new Promise(done => server.listen(0, '127.0.0.1', done));
  clouds = `http://127.0.0.1:${server.address().port}`;
  example = spawn('dotnet', ['run', '--project', 'example', '--urls', 'http://127.0.0.1:0'], { detached: true });
  const url = await new Promise(found => example.stdout.on('data', data => /listening on: (\S+)/.test(data) && found(RegExp.$1)));
  browser = await chromium.launch({ executablePath: '/usr/bin/chromium', args: ['--enable-unsafe-swiftshader', '--use-angle=swiftshader'] });
  page = await browser.newPage();
  await page.goto(url);
  await page.waitForSelector('#status:text-is("ready")');
});

after(async () => {
  await browser?.close();
  process.kill(-example.pid);
  server.close();
});

async function press(button, fields = {}, position) {
  for (const [label, value] of Object.entries(fields)) await page.getByLabel(label, { exact: true }).fill(String(value));
  const status = await page.textContent('#status');
  await page.click(button === 'canvas' ? button : `button:text-is("${button}")`, { position });
  await page.waitForFunction(status => document.querySelector('#status').textContent !== status, status);
  return page.textContent('#status');
}

// Waits until the points drawn are as expected, or more pixels are lit. The camera, at (5, 5, 12) and 60 degrees
// high on 300 pixels, shows a unit at z = 1 as 150 / tan(30) / 11 pixels.
const drawn = expected => page.waitForFunction(([points, expected]) => {
  const copy = Object.assign(document.createElement('canvas'), { width: 400, height: 300 }).getContext('2d');
  copy.drawImage(document.querySelector('canvas'), 0, 0);
  const lit = points.map(([x, y]) => copy.getImageData(195 + (x - 5) * 23.62, 145 - (y - 5) * 23.62, 11, 11).data.filter((value, i) => i % 4 < 3 && value).length);
  const pixels = lit.reduce((sum, count) => sum + count), shown = points.filter((_, i) => lit[i]).join(' ');
  return (typeof expected === 'number' ? pixels > expected : shown === expected) && [pixels];
}, [[...A, ...B], expected]).then(result => result.jsonValue());

test('a missing cloud: the status line shows the failure', async () => {
  assert.match(await press('load', { path: `${clouds}/missing` }), /failed/);
});

test('load draws the points', async () => {
  await press('load', { path: `${clouds}/a`, name: 'a' });
  await drawn(A.join(' '));
});

test('the authorization header reaches the server', async () => {
  await press('set header', { header: 'Bearer token' });
  await press('load', { path: `${clouds}/b`, name: 'b' });
  await drawn([...A, ...B].join(' '));
  assert.ok(requests.some(request => request.url === '/b/data/r.bin' && request.headers.authorization === 'Bearer token'));
});

test('unload removes one cloud, the other stays', async () => {
  await press('unload', { name: 'a' });
  await drawn(B.join(' '));
});

test('a larger point size draws more pixels', async () => {
  const [pixels] = await drawn(B.join(' '));
  await press('apply', { size: 4 });
  await drawn(pixels);
});

test('pick shows the clicked point, or that none was hit', async () => {
  assert.match(await press('canvas', {}, { x: 247, y: 197 }), /picked Vector3D \{ X = 7, Y = 3, Z = 1 \}/);
  assert.match(await press('canvas', {}, { x: 10, y: 10 }), /no point picked/);
});

test('clip shows only the points inside the box, clear clip all again', async () => {
  await press('clip', box);
  await drawn(inBox);
  await press('clear clip');
  await drawn(B.join(' '));
});

test('export downloads exactly the points inside the box as CSV', async () => {
  const [download] = await Promise.all([page.waitForEvent('download'), press('export', box)]);
  assert.equal(readFileSync(await download.path(), 'utf8').trim().split('\n').sort().join(' '), inBox);
});

test('dispose removes every cloud', async () => {
  await press('dispose');
  await drawn('');
});
