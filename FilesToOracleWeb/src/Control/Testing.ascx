<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Testing.ascx.cs" Inherits="FilesToOracleWeb.Control.Testing" %>
<h4>Тестовый запуск</h4>
Файл <input id="TESTINGFILEINPUT" size="50" /><br />
Дата папки <dx:ASPxDateEdit ID="deTestingDatePath" runat="server" ClientIDMode="Static" />
Дата файла <dx:ASPxDateEdit ID="deTestingDateFile" runat="server" ClientIDMode="Static" /> (дд.ММ.гггг)<br />
<input type="button" value="Старт" onclick="testStart()" />
<input type="button" value="Стоп" onclick="testStop()" />
<input type="button" value="Завершить" onclick="testFinish()" />
<div id="TestStatus"></div>
<div id="TestMessages"></div>
<script type="text/javascript">
    var testLogId = '-1', testTimer = null;
    function testLog(status, done) {
        PageMethods.SaveLog(val('Name'), status, testLogId, val('TESTINGFILEINPUT'), val('deTestingDatePath'), val('deTestingDateFile'),
            function (r) { done(parseAnswer(r)); }, showError);
    }
    function testStart() {
        testLog('Start', function (a) {
            testLogId = a.log_id;
            setText('TestStatus', a.error || 'Запуск ' + a.log_id + ': ' + a.time);
            if (!a.error) testTimer = setInterval(testPoll, 2000);
        });
    }
    function testPoll() {
        PageMethods.CheckStatusLog(testLogId, function (r) {
            var a = parseAnswer(r);
            setText('TestStatus', 'Статус: ' + a.status + ', строк: ' + a.num_rows + ', окончание: ' + a.finish_time + ' ' + a.message + ' ' + a.error);
            document.getElementById('TestMessages').innerHTML = a.messages;
            if (a.status === 'Finish' || a.error) stopPolling();
        }, showError);
    }
    function stopPolling() { clearInterval(testTimer); testTimer = null; }
    function testStop() {
        PageMethods.KillProcess(testLogId, function (r) { stopPolling(); setText('TestStatus', parseAnswer(r).message); }, showError);
    }
    function testFinish() {
        testLog('Finish', function (a) { stopPolling(); setText('TestStatus', a.error || 'Завершено: ' + a.time); });
    }
</script>
