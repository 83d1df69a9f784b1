<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ProceduresTable.ascx.cs" Inherits="FilesToOracleWeb.Control.ProceduresTable" %>
<h4>Процедуры</h4>
<table id="procList" border="1"></table>
<script type="text/javascript">
    window.addEventListener('load', function () {
        loadList('GetProcedures', 'ProceduresTable', 'procList', ['procedures'], function (r) { el('procedures').value = r.procedures; checkProcedure(); });
    });
</script>
