<%@ Page Title="" Language="C#" MasterPageFile="~/main.Master" AutoEventWireup="true" CodeBehind="dafault.aspx.cs" Inherits="FilesToOracleWeb.dafault" %>
<%@ Register Src="~/Control/LoadersChooseTable.ascx" TagPrefix="uc" TagName="LoadersChooseTable" %>
<%@ Register Src="~/Control/dirChooseTable.ascx" TagPrefix="uc" TagName="dirChooseTable" %>
<%@ Register Src="~/Control/MailsTableLEFT.ascx" TagPrefix="uc" TagName="MailsTableLEFT" %>
<%@ Register Src="~/Control/ProceduresTable.ascx" TagPrefix="uc" TagName="ProceduresTable" %>
<%@ Register Src="~/Control/CreateOrEdit.ascx" TagPrefix="uc" TagName="CreateOrEdit" %>
<%@ Register Src="~/Control/SchedulerAndMail.ascx" TagPrefix="uc" TagName="SchedulerAndMail" %>
<%@ Register Src="~/Control/UserTab.ascx" TagPrefix="uc" TagName="UserTab" %>
<%@ Register Src="~/Control/Testing.ascx" TagPrefix="uc" TagName="Testing" %>
<asp:Content ID="head" ContentPlaceHolderID="contentHead" runat="server">
    <script type="text/javascript">
        // The lists come as a DataTable written as XML; rows are the elements named as the table.
        function rowsOf(xml, table) {
            var doc = typeof xml === 'string' ? new DOMParser().parseFromString(xml, 'text/xml') : xml;
            var rows = [], els = doc.getElementsByTagName(table);
            for (var i = 0; i < els.length; i++) {
                var row = {};
                for (var c = els[i].firstElementChild; c; c = c.nextElementSibling) row[c.tagName.toLowerCase()] = c.textContent;
                rows.push(row);
            }
            return rows;
        }
        function fillTable(id, rows, cols, onPick) {
            var t = document.getElementById(id);
            t.innerHTML = '';
            rows.forEach(function (r) {
                var tr = t.insertRow();
                cols.forEach(function (c) { tr.insertCell().innerHTML = r[c] || ''; });
                if (onPick) tr.onclick = function () { onPick(r); };
            });
        }
        // The list methods answer as XML (UseHttpGet). Mono sends that answer as JSON marked text/xml, which
        // the PageMethods proxy can't read, so they are called directly and either body is taken.
        function loadList(method, table, id, cols, onPick) {
            fetch(PageMethods.get_path() + '/' + method, { headers: { 'Content-Type': 'application/json; charset=utf-8' } })
                .then(function (r) { return r.text(); })
                .then(function (t) {
                    var res = t.charAt(0) === '{' ? JSON.parse(t).d : t;
                    if (res && res.charAt(0) === '<') fillTable(id, rowsOf(res, table), cols, onPick);
                    else showError(res || method);
                }, showError);
        }
        function showError(e) { document.getElementById('errLbl').innerText = e.get_message ? e.get_message() : e; }
        // The loader's fields have the ids of their columns; the two date templates are templateData controls.
        function el(c) { var m = /^(dir_|file_)(.*)$/.exec(c); return document.getElementById(m ? TEMPLATES[m[1]] + m[2] : c); }
        function val(c) { return el(c).value; }
        function setText(id, text) { document.getElementById(id).innerText = text; }
        // "name=value;name=value" answers
        function parseAnswer(s) {
            var o = {};
            s.split(';').forEach(function (p) { var i = p.indexOf('='); if (i > 0) o[p.substring(0, i).toLowerCase()] = p.substring(i + 1); });
            return o;
        }
    </script>
</asp:Content>
<asp:Content ID="main" ContentPlaceHolderID="mainPartHolder" runat="server">
    <span id="errLbl" runat="server" ClientIDMode="Static" style="color:red"></span>
    <table><tr><td style="vertical-align:top">
        <dx:ASPxPageControl ID="aspxPCTabs" runat="server">
            <uc:LoadersChooseTable ID="LoadersChooseTable" runat="server" />
            <uc:dirChooseTable ID="dirChooseTable" runat="server" />
            <uc:MailsTableLEFT ID="MailsTableLEFT" runat="server" />
            <uc:ProceduresTable ID="ProceduresTable" runat="server" />
        </dx:ASPxPageControl>
    </td><td style="vertical-align:top">
        <dx:ASPxPageControl ID="aspxPCRightPart" runat="server">
            <uc:CreateOrEdit ID="CreateOrEdit" runat="server" />
            <uc:SchedulerAndMail ID="SchedulerAndMail" runat="server" />
            <uc:UserTab ID="UserTab" runat="server" />
            <uc:Testing ID="Testing" runat="server" />
        </dx:ASPxPageControl>
    </td></tr></table>
</asp:Content>
