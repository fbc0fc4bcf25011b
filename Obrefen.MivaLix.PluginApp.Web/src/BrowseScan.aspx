<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.BrowseScan" %>
<%-- Start page of the scan application: it starts a session and goes on to the login or select page. --%>
