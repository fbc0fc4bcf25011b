<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.App.AjaxPreviewUpdate" %>
<%-- Polled by the preview page: the code-behind renders the first thumbnail and page count as XML. --%>
