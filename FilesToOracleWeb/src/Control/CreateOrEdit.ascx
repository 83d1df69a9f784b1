<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CreateOrEdit.ascx.cs" Inherits="FilesToOracleWeb.Control.CreateOrEdit" %>
<%@ Register Src="templateData.ascx" TagPrefix="uc" TagName="templateData" %>
<h4>Загрузчик</h4>
<table>
    <tr><td>Имя</td><td><input id="Name" onchange="checkName()" /> <span id="NameStatus"></span></td></tr>
    <tr><td>Активен</td><td><select id="isactive"><option>Yes</option><option>No</option></select></td></tr>
    <tr><td>Папка</td><td><input id="Path" size="50" /></td></tr>
    <tr><td>Шаблон папки</td><td><uc:templateData ID="templateData" runat="server" /></td></tr>
    <tr><td>Дата проверки</td><td><dx:ASPxDateEdit ID="aspxDEPathCheck" runat="server" ClientIDMode="Static" />
        <input type="button" value="Проверить папку" onclick="checkPath('Dir')" /> <span id="DirStatus"></span></td></tr>
    <tr><td>Файл</td><td><input id="txtdestfile" /> тип <input id="selfiletype" size="6" /></td></tr>
    <tr><td>Шаблон файла</td><td><uc:templateData ID="templateData1" runat="server" /></td></tr>
    <tr><td>Дата проверки</td><td><dx:ASPxDateEdit ID="aspxFileCheck" runat="server" ClientIDMode="Static" />
        <input type="button" value="Проверить файл" onclick="checkPath('File')" /> <span id="FileStatus"></span></td></tr>
    <tr><td>Архив</td><td><select id="isarchive"><option>No</option><option>Yes</option></select>
        архиватор <input id="archivator" size="8" onchange="loadArchivator()" /> <input id="archivator_string" size="30" /></td></tr>
    <tr><td>Процедура</td><td><input id="procedures" onchange="checkProcedure()" /> <span id="ProcStatus"></span></td></tr>
    <tr><td>Интервал</td><td><dx:ASPxTimeEdit ID="stInterval" runat="server" ClientIDMode="Static" /> (ЧЧ:ММ)</td></tr>
    <tr><td>Даты загрузки</td><td><input id="WHAT_DATE" size="50" />
        <input type="button" value="Проверить" onclick="checkDates()" /> <span id="DateStatus"></span></td></tr>
</table>
<input type="button" value="Сохранить новый" onclick="saveLoader('save')" />
<input type="button" value="Изменить" onclick="saveLoader('change')" />
<input type="button" value="Удалить" onclick="deleteLoader()" />
<span id="SaveStatus"></span>
<script type="text/javascript">
    var TEMPLATES = { dir_: '<%= templateData.ClientID %>_', file_: '<%= templateData1.ClientID %>_' };
    var LOADER_COLS = ['Name', 'Path', 'procedures', 'isactive',
        'dir_templatedate1', 'dir_templatetextbetweend1d2', 'dir_templatedate2', 'dir_templatetextbetweend2d3', 'dir_templatedate3',
        'txtdestfile', 'file_templatedate1', 'file_templatetextbetweend1d2', 'file_templatedate2', 'file_templatetextbetweend2d3', 'file_templatedate3',
        'isarchive', 'selfiletype', 'WHAT_DATE', 'schedlselect', 'schedlWeek', 'schedlMonthWorkDay', 'schedlMonthDay'];
    // Time editors "HH:mm" and the column pairs _hours, _minutes they stand for.
    var TIME_COLS = { stInterval: 'stInterval', teSchedl: 'send_teschedl' };

    function openLoader(name) {
        PageMethods.GetLoader(name, function (r) {
            if (r.indexOf('ERROR') === 0) return showError(r);
            var a = parseAnswer(decodeURIComponent(r));
            LOADER_COLS.forEach(function (c) { el(c).value = a[c.toLowerCase()] || ''; });
            for (var id in TIME_COLS) {
                var h = a[(TIME_COLS[id] + '_hours').toLowerCase()], m = a[(TIME_COLS[id] + '_minutes').toLowerCase()];
                el(id).value = h || m ? (h || '0') + ':' + (m || '0') : '';
            }
            ['archivator', 'archivator_string', 'execute_user'].forEach(function (c) { el(c === 'execute_user' ? 'execUser' : c).value = a[c] || ''; });
            showMails(a.mails ? a.mails.split(',') : []);
        }, showError);
    }
    function loaderParams() {
        var parts = LOADER_COLS.map(function (c) { return 'v_' + c + '=' + val(c); });
        for (var id in TIME_COLS) {
            var t = val(id).split(':');
            parts.push('v_' + TIME_COLS[id] + '_hours=' + t[0], 'v_' + TIME_COLS[id] + '_minutes=' + (t[1] || ''));
        }
        parts.push('archivNames=' + val('archivator'), 'archivator_string=' + val('archivator_string'), 'isArchive=' + val('isarchive'));
        // The server binds the archiver's id and string only when an archiver is named.
        if (!val('archivator')) parts.push('v_id_archive=', 'v_ARCHIVE_STRING_IND=');
        return parts.join(';');
    }
    function saveLoader(mode) {
        PageMethods.SaveLoader(encodeURIComponent(loaderParams()), val('Name'), mode, encodeURIComponent(loaderMails.join(';')),
            function (r) { setText('SaveStatus', r || 'OK'); loadNames(); loadDirs(); }, showError);
    }
    function deleteLoader() {
        PageMethods.DeleteLoader(val('Name'), function (r) { setText('SaveStatus', r || 'OK'); loadNames(); loadDirs(); }, showError);
    }
    function checkName() {
        PageMethods.ValidateLoaderName(val('Name'), function (taken) { setText('NameStatus', taken ? 'имя занято' : 'имя свободно'); }, showError);
    }
    function checkProcedure() {
        PageMethods.ValidateProcedure(val('procedures'), function (found) { setText('ProcStatus', found ? 'найдена' : 'не найдена'); }, showError);
    }
    function loadArchivator() {
        PageMethods.GetArchivators(val('archivator'), function (r) {
            var a = parseAnswer(r);
            if (a.error) showError(a.error); else el('archivator_string').value = a.archivator_str;
        }, showError);
    }
    function checkDates() {
        PageMethods.CheckDateSelect(encodeURIComponent(val('WHAT_DATE')).replace(/'/g, 'quota'), function (r) {
            var a = parseAnswer(r);
            setText('DateStatus', a.error || a.result);
        }, showError);
    }
    // The folder or file name that the templates give for a date dd.MM.yyyy.
    function templ(prefix, date) {
        var p = date.split('.');
        function f(t) { return t.replace('yyyy', p[2] || '').replace('yy', (p[2] || '').slice(2)).replace('MM', p[1] || '').replace('dd', p[0]); }
        return f(val(prefix + 'templatedate1')) + val(prefix + 'templatetextbetweend1d2') + f(val(prefix + 'templatedate2')) +
            val(prefix + 'templatetextbetweend2d3') + f(val(prefix + 'templatedate3'));
    }
    function checkPath(kind) {
        var dir = val('Path') + templ('dir_', val('aspxDEPathCheck'));
        var target = kind === 'Dir' ? dir : dir + (/[\\/]$/.test(dir) ? '' : '/') + val('txtdestfile') + templ('file_', val('aspxFileCheck'));
        PageMethods.GetStatusDir(encodeURIComponent(val('Name')), encodeURIComponent(target), kind, function (r) { setText(kind + 'Status', r); }, showError);
    }
</script>
