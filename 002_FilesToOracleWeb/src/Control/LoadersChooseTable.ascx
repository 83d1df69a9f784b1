<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="LoadersChooseTable.ascx.cs" Inherits="FilesToOracleWeb.Control.LoadersChooseTable" %>
