<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="MailsTableLEFT.ascx.cs" Inherits="FilesToOracleWeb.Control.MailsTableLEFT" %>
<h4>Адреса</h4>
<table id="mailsList" border="1"></table>
<script type="text/javascript">
    window.addEventListener('load', function () {
        loadList('GetMails', 'MailsTable', 'mailsList', ['mail'], function (r) { addMail(plain(r.mail)); });
    });
</script>
