// The board vacancy history: a row per board sector (and a total row) with a cell per month,
// coloured by vacancy: none (green), some (yellow), one older than three months (red), no data (n/a).
function renderBoardHistoryTable(containerId, boardHistories, showTotals, showYears, cssClasses) {
    let rows = [
        { name: 'Public', count: h => h.publicVacancyCount, old: h => h.hasPublicVacancyOlderThanThreeMonths },
        { name: 'Private', count: h => h.privateVacancyCount, old: h => h.hasPrivateVacancyOlderThanThreeMonths },
        { name: 'Low-Income', count: h => h.lowIncomeVacancyCount, old: h => h.hasLowIncomeVacancyOlderThanThreeMonths }
    ];
    if (showTotals) rows.push({ name: 'Total', count: h => h.vacancyCount, old: h => h.hasVacancyOlderThanThreeMonths });

    let $table = $('<table>').addClass(cssClasses.table);
    let $tbody = $('<tbody>').appendTo($table);
    $tbody.append($('<tr>').append($('<td>').addClass(cssClasses.titleCell).attr('colspan', boardHistories.length + 1).text('Board Vacancy History')));
    let $header = $('<tr>').addClass(cssClasses.headerRow).append($('<td>').addClass(cssClasses.firstColumnCell));
    boardHistories.forEach(h => $header.append($('<td>').addClass(cssClasses.headerCell)
        .text(h.monthShortName + (showYears && h.date ? ' ' + new Date(h.date).getFullYear() : ''))));
    $tbody.append($header);
    rows.forEach(row => {
        let $row = $('<tr>').addClass(cssClasses.row).append($('<td>').addClass(cssClasses.firstColumnCell).text(row.name));
        boardHistories.forEach(h => {
            let $cell = $('<td>').addClass(cssClasses.cell);
            if (!h.dataExists) $cell.addClass(cssClasses.naCell).text('n/a');
            else $cell.addClass(row.old(h) ? cssClasses.redCell : row.count(h) > 0 ? cssClasses.yellowCell : cssClasses.greenCell).text(row.count(h));
            $row.append($cell);
        });
        $tbody.append($row);
    });
    $('#' + containerId).html($table);
}
