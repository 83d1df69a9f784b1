<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="LoadersChooseTable.ascx.cs" Inherits="FilesToOracleWeb.Control.LoadersChooseTable" %>
<h4>Загрузчики</h4>
<table id="loadersList" border="1"></table>
<script type="text/javascript">
    function loadNames() {
        loadList('GetNames', 'LoadersTable', 'loadersList', ['name', 'path', 'execute_user', 'created_date_str'], function (r) { openLoader(r.name); });
    }
    window.addEventListener('load', loadNames);
</script>
