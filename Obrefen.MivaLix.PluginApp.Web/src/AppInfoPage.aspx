<%@ Page Language="C#" AutoEventWireup="false" %>
<%@ Import Namespace="Obrefen.MivaLix.PluginApp.PluginAppResources" %>
<%--
	Information page of the device pages: the Error and Instruct texts a page sends here (the
	application is not available), or the last error of a page whose Page_Error transfers here.
--%>
<%
	System.Resources.ResourceManager rm = ClassFactory.CreateResourceManager();
	Exception lastError = Server.GetLastError();
	// Shown here, so it is handled: Mono's System.Web would otherwise show its own error page.
	Server.ClearError();
	if (lastError is HttpUnhandledException && lastError.InnerException != null)
	{
		lastError = lastError.InnerException;
	}
	string error = Request.QueryString["Error"];
	if ((error == null || error.Length == 0) && lastError != null)
	{
		error = rm.GetString("ERROR_UNKOWN_APP_ERROR");
	}
%>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= rm.GetString("BRANDING_WEB_APP_NAME_HEADER") %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</head>
	<body>
		<h2><%= rm.GetString("BRANDING_WEB_APP_NAME_HEADER") %></h2>
		<p id="errorText"><%= HttpUtility.HtmlEncode(error) %></p>
		<p id="instructText"><%= HttpUtility.HtmlEncode(Request.QueryString["Instruct"]) %></p>
<% if (lastError != null) { %>
		<p id="lastError"><%= HttpUtility.HtmlEncode(lastError.Message) %></p>
<% } %>
	</body>
</html>
