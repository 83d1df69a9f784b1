<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SchedulerAndMail.ascx.cs" Inherits="FilesToOracleWeb.Control.SchedulerAndMail" %>
<%@ Register Src="MailsTableCURR.ascx" TagPrefix="uc" TagName="MailsTableCURR" %>
<%@ Register Src="Scheduler.ascx" TagPrefix="uc" TagName="Scheduler" %>
<uc:MailsTableCURR ID="MailsTableCURR" runat="server" />
<uc:Scheduler ID="Scheduler" runat="server" />
