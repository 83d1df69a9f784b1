<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Scheduler.ascx.cs" Inherits="FilesToOracleWeb.Control.Scheduler" %>
<dx:ASPxSpinEdit ID="schedlMonthDay" runat="server" />
<dx:ASPxTimeEdit ID="teSchedl" runat="server" />
