<%@ Page Language="C#" AutoEventWireup="false" %>
<%@ Import Namespace="Obrefen.MivaLix.PluginApp.PluginAppResources" %>
<%--
	Error page of the admin pages: AdminBasePage.Page_Error transfers here. It shows the text of
	the last error (an access-denied or configuration message from the page) as it is.
--%>
<%
	System.Resources.ResourceManager rm = ClassFactory.CreateResourceManager();
	Exception lastError = Server.GetLastError();
	// Shown here, so it is handled: Mono's System.Web would otherwise replace this page with its
	// own error page after the transfer.
	Server.ClearError();
	// An error the page did not handle itself arrives wrapped by ASP.NET.
	if (lastError is HttpUnhandledException && lastError.InnerException != null)
	{
		lastError = lastError.InnerException;
	}
	string message = (lastError != null) ? lastError.Message : rm.GetString("ERROR_UNKOWN_APP_ERROR");
%>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= String.Format(rm.GetString("RES_PAGE_TITLE"), rm.GetString("BRANDING_WEB_APP_NAME_LONG"), rm.GetString("BRANDING_WEB_APP_NAME_HEADER")) %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</head>
	<body>
		<h2><%= rm.GetString("BRANDING_WEB_APP_NAME_HEADER") %></h2>
		<p id="informationalMessage"><%= HttpUtility.HtmlEncode(message) %></p>
	</body>
</html>
