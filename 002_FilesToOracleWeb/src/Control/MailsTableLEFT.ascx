<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="MailsTableLEFT.ascx.cs" Inherits="FilesToOracleWeb.Control.MailsTableLEFT" %>
