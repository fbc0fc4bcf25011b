<%@ Application Inherits="Obrefen.MivaLix.PluginApp.Web.Global" Language="C#" %>
