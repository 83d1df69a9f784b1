<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="dirChooseTable.ascx.cs" Inherits="FilesToOracleWeb.Control.dirChooseTable" %>
<h4>Папки</h4>
<table id="dirsList" border="1"></table>
<script type="text/javascript">
    function loadDirs() {
        loadList('GetDirectories', 'DirectoriesTable', 'dirsList', ['directories'], function (r) { el('Path').value += r.directories; });
    }
    window.addEventListener('load', loadDirs);
</script>
