<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Testing.ascx.cs" Inherits="FilesToOracleWeb.Control.Testing" %>
<dx:ASPxDateEdit ID="deTestingDatePath" runat="server" />
<dx:ASPxDateEdit ID="deTestingDateFile" runat="server" />
