<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Scheduler.ascx.cs" Inherits="FilesToOracleWeb.Control.Scheduler" %>
<table>
    <tr><td>Расписание</td><td><select id="schedlselect"><option value=""></option><option value="day">Ежедневно</option><option value="week">Еженедельно</option><option value="month">Ежемесячно</option></select></td></tr>
    <tr><td>Время</td><td><dx:ASPxTimeEdit ID="teSchedl" runat="server" ClientIDMode="Static" /> (ЧЧ:ММ)</td></tr>
    <tr><td>Дни недели</td><td><input id="schedlWeek" /></td></tr>
    <tr><td>Рабочие дни месяца</td><td><input id="schedlMonthWorkDay" /></td></tr>
    <tr><td>День месяца</td><td><dx:ASPxSpinEdit ID="schedlMonthDay" runat="server" ClientIDMode="Static" /></td></tr>
</table>
