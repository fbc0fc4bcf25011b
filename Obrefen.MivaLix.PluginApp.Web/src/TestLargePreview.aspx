<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.App.TestLargePreview" %>
<%-- Test page: starts a scan session and goes on to its preview page. --%>
