// What the pages share: posts answered with JSON, forms sent that way, and a paged table over GetList.
var reload;

function post(url, body) {
    return fetch(url, { method: 'POST', body: body }).then(r => r.json());
}

function send(form, done) {
    post(form.action, new FormData(form)).then(d => {
        if (d.message) alert(d.message);
        if (done && (d.type == 1 || d == 1)) done();
    });
    return false;
}

function show(v) {
    return v == null ? '' : String(v).replace(/^\/Date\((\d+)\)\/$/, (m, n) => new Date(+n).toLocaleString())
        .replace(/[&<>"']/g, c => '&#' + c.charCodeAt(0) + ';');
}

function remove(url, id) {
    if (confirm('删除?')) post(url, new URLSearchParams({ id })).then(d => { alert(d.message); reload(); });
}

// cols: [field, title] pairs; actions(row) gives the last cell.
function grid(url, cols, actions) {
    var page = 1, total = 0;
    document.getElementById('grid').innerHTML = '<input id="queryStr"> <button id="search">查询</button><div id="rows"></div>' +
        '<button id="prev">&lt;</button> <span id="info"></span> <button id="next">&gt;</button>';
    reload = () => {
        post(url, new URLSearchParams({ page, rows: 10, queryStr: queryStr.value })).then(d => {
            total = d.total;
            rows.innerHTML = '<table border="1"><tr>' + cols.map(c => '<th>' + c[1]).join('') + '<th>' +
                d.rows.map(r => '<tr>' + cols.map(c => '<td>' + show(r[c[0]])).join('') + '<td>' + (actions ? actions(r) : '')).join('') + '</table>';
            info.textContent = page + ' / ' + Math.ceil(total / 10);
        });
    };
    search.onclick = () => { page = 1; reload(); };
    prev.onclick = () => { if (page > 1) { page--; reload(); } };
    next.onclick = () => { if (page * 10 < total) { page++; reload(); } };
    reload();
}
