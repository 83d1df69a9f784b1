<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CreateOrEdit.ascx.cs" Inherits="FilesToOracleWeb.Control.CreateOrEdit" %>
<%@ Register Src="templateData.ascx" TagPrefix="uc" TagName="templateData" %>
<uc:templateData ID="templateData" runat="server" />
<dx:ASPxDateEdit ID="aspxDEPathCheck" runat="server" />
<uc:templateData ID="templateData1" runat="server" />
<dx:ASPxDateEdit ID="aspxFileCheck" runat="server" />
<dx:ASPxTimeEdit ID="stInterval" runat="server" />
