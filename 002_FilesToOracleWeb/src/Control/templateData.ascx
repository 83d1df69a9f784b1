<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="templateData.ascx.cs" Inherits="FilesToOracleWeb.Control.templateData" %>
