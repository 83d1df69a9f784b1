<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="templateData.ascx.cs" Inherits="FilesToOracleWeb.Control.templateData" %>
<span id="<%= ClientID %>">
    <input id="<%= ClientID %>_templatedate1" size="8" /> <input id="<%= ClientID %>_templatetextbetweend1d2" size="4" />
    <input id="<%= ClientID %>_templatedate2" size="8" /> <input id="<%= ClientID %>_templatetextbetweend2d3" size="4" />
    <input id="<%= ClientID %>_templatedate3" size="8" /> (yyyy, yy, MM, dd)
</span>
