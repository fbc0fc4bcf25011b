<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.BrowsePrint" %>
<%-- Start page of the print application: it starts a session and goes on to the login or select page. --%>
