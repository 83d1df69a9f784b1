<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="UserTab.ascx.cs" Inherits="FilesToOracleWeb.Control.UserTab" %>
<h4>Пользователь запуска</h4>
Пользователь <input id="execUser" /> Пароль <input id="execPassword" type="password" />
<input type="button" value="Сохранить" onclick="saveUser()" /> <span id="UserStatus"></span>
<script type="text/javascript">
    function saveUser() {
        PageMethods.SaveUser(encodeURIComponent(val('Name')), encodeURIComponent(val('execUser')), encodeURIComponent(val('execPassword')),
            function (r) { setText('UserStatus', parseAnswer(r).error || 'OK'); loadNames(); }, showError);
    }
</script>
