<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="UserTab.ascx.cs" Inherits="FilesToOracleWeb.Control.UserTab" %>
