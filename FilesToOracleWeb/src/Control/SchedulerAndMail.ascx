<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SchedulerAndMail.ascx.cs" Inherits="FilesToOracleWeb.Control.SchedulerAndMail" %>
<%@ Register Src="MailsTableCURR.ascx" TagPrefix="uc" TagName="MailsTableCURR" %>
<%@ Register Src="Scheduler.ascx" TagPrefix="uc" TagName="Scheduler" %>
<h4>Расписание и рассылка</h4>
<uc:Scheduler ID="Scheduler" runat="server" />
<uc:MailsTableCURR ID="MailsTableCURR" runat="server" />
