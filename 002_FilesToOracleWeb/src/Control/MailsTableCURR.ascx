<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="MailsTableCURR.ascx.cs" Inherits="FilesToOracleWeb.Control.MailsTableCURR" %>
