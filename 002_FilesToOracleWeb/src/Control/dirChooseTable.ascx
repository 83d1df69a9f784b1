<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="dirChooseTable.ascx.cs" Inherits="FilesToOracleWeb.Control.dirChooseTable" %>
