<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="MailsTableCURR.ascx.cs" Inherits="FilesToOracleWeb.Control.MailsTableCURR" %>
<h4>Адреса загрузчика</h4>
<table id="mailsCurr" border="1"></table>
<input id="newMail" /> <input type="button" value="Добавить" onclick="addMail(val('newMail'))" /> <span id="MailStatus"></span>
<script type="text/javascript">
    var loaderMails = [];
    function plain(html) { var d = document.createElement('div'); d.innerHTML = html; return d.textContent; }
    function showMails(list) { loaderMails = list.map(plain); drawMails(); }
    // Choosing a mail in the list removes it.
    function drawMails() {
        fillTable('mailsCurr', loaderMails.map(function (m) { return { mail: m }; }), ['mail'], function (r) {
            loaderMails.splice(loaderMails.indexOf(r.mail), 1); drawMails();
        });
    }
    function addMail(mail) {
        mail = mail.trim();
        if (!mail) return;
        PageMethods.ValidateMail(mail, function (r) {
            setText('MailStatus', mail + (r === 'valid' ? ': есть в справочнике' : ': нет в справочнике'));
            if (loaderMails.indexOf(mail) < 0) loaderMails.push(mail);
            drawMails();
        }, showError);
    }
</script>
