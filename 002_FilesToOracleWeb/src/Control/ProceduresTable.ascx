<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ProceduresTable.ascx.cs" Inherits="FilesToOracleWeb.Control.ProceduresTable" %>
