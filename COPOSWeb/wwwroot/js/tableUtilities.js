// Sortable tables: a table.sortable-table keeps its sort in data-sortColumn / data-sortDirection;
// its th.sortable headers name their column in data-columnName.

function tableUtilities_getSortColumn(tableId) {
    return $('#' + tableId).attr('data-sortColumn');
}

function tableUtilities_getSortDirection(tableId) {
    return $('#' + tableId).attr('data-sortDirection');
}

function tableUtilities_setSortColumn(tableId, columnName) {
    $('#' + tableId).attr('data-sortColumn', columnName);
}

function tableUtilities_renderSortIcons() {
    $('table.sortable-table').each(function () {
        let column = $(this).attr('data-sortColumn');
        let arrow = $(this).attr('data-sortDirection') == 'desc' ? ' \u25BC' : ' \u25B2';
        $(this).find('th.sortable').each(function () {
            $(this).find('.sort-icon').remove();
            if ($(this).attr('data-columnName') == column) $(this).append($('<span class=sort-icon>').text(arrow));
        });
    });
}

// Sorting again by the same column turns the direction round; a new column sorts ascending.
function tableUtilities_changeSortColumn(header, onChanged) {
    let $table = $(header).closest('table');
    let column = $(header).attr('data-columnName');
    let direction = $table.attr('data-sortColumn') == column && $table.attr('data-sortDirection') == 'asc' ? 'desc' : 'asc';
    $table.attr('data-sortColumn', column).attr('data-sortDirection', direction);
    tableUtilities_renderSortIcons();
    if (onChanged) onChanged();
}

// Sorts the rows already in the table by the text of the header's column.
function changeSortColumn(header) {
    tableUtilities_changeSortColumn(header);
    let $table = $(header).closest('table');
    let index = $(header).index();
    let sign = $table.attr('data-sortDirection') == 'desc' ? -1 : 1;
    let rows = $table.find('tbody tr').get().sort((a, b) =>
        sign * $(a.cells[index]).text().localeCompare($(b.cells[index]).text(), undefined, { numeric: true }));
    $table.find('tbody').append(rows);
}
