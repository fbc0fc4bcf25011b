<%@ Page Language="C#" AutoEventWireup="false" %>
<%@ Import Namespace="Obrefen.MivaLix.PluginApp.DataManager" %>
<%@ Import Namespace="Obrefen.MivaLix.PluginApp.PluginAppResources" %>
<%--
	Where a device lands without a session: the enabled applications, each a link to its start page.
--%>
<% System.Resources.ResourceManager rm = ClassFactory.CreateResourceManager(); %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= rm.GetString("BRANDING_WEB_APP_NAME_HEADER") %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</head>
	<body>
		<h2><%= rm.GetString("BRANDING_WEB_APP_NAME_HEADER") %></h2>
		<ul id="applications">
<% foreach (string appID in Settings.ListApplicationIDs()) {
	AppRegistrationSettings app = new AppRegistrationSettings(appID);
	if (app.Enabled) { %>
			<li><a href="<%= app.AppStartPageRDir %>"><%= HttpUtility.HtmlEncode(app.AppLabel) %></a></li>
<% } } %>
		</ul>
	</body>
</html>
