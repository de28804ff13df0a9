// Scripts of the web portal pages and user controls.

// The element whose server ID is id (its client ID ends with "_" + id).
function vgEl(id) { return document.querySelector('[id$="_' + id + '"]'); }

// Admin menu: item background on hover.
function bgr_color(el, color) { el.style.backgroundColor = color; }

// Help links: open the help file in its own window.
function OpenHelpFile(url, name) { window.open(url, name); return false; }

// Logon text editor (ManageLogonPage): shows the text of hdnValue; Reset shows it again.
function RegisterjQuery() {
    var ed = document.getElementById('logonEditor'), h = vgEl('hdnValue');
    if (ed && h) ed.innerHTML = h.value;
}

// Apply copies the editor's HTML into hdnValue before the page posts.
function saveLogonText() { vgEl('hdnValue').value = document.getElementById('logonEditor').innerHTML; }

window.addEventListener('load', RegisterjQuery);

// Colour and font choice (ManageUserInterface): div n (1-5) gets the colour picked from the palette.
function pickColor(n) {
    vgEl('hdnSelectedDiv').value = n;
    document.getElementById('colorPalette').style.display = 'block';
    return false;
}

function setColor(c) {
    var n = vgEl('hdnSelectedDiv').value;
    if (n) {
        vgEl('hdndiv' + n + 'stylecolor').value = c;
        vgEl('div' + n + 'stylecolor').innerHTML = c;
        vgEl('div' + n + 'stylefillcolor').style.backgroundColor = c;
    }
    closePalette();
}

function closePalette() { document.getElementById('colorPalette').style.display = 'none'; return false; }

function setFont(list) { vgEl('hdndiv6selectedfont').value = list.value; }

// Saved logon tile (wucUserLogons): puts "name,password,key" into hdnCredentials before posting.
// The tile's ID is the saved key and the logon name is the tooltip of its user label.
function logonTile(btn) {
    var tile = btn.parentNode, parts = btn.name.split('$');
    while (!tile.querySelector('span[title]')) tile = tile.parentNode;
    vgEl('hdnCredentials').value = tile.querySelector('span[title]').title + ',' +
        tile.querySelector('input[type=password]').value + ',' + parts[parts.length - 2];
    return true;
}
