<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.GetLocationCredentials" %>
<%@ Register TagPrefix="mivalix" TagName="PageHeader" Src="PageHeader.ascx" %>
<%-- Login of a location the select page could not open. --%>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= browseApplication.SelectText %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</head>
	<body>
		<form id="locationCredentialsForm" runat="server">
			<mivalix:PageHeader id="headerPage" runat="server" />
			<table border="0" cellpadding="2" cellspacing="0">
				<tr>
					<td><asp:Label id="userNameLabel" runat="server" /></td>
					<td><asp:TextBox id="userNameTextBox" runat="server" /></td>
				</tr>
				<tr>
					<td><asp:Label id="passwordLabel" runat="server" /></td>
					<td><asp:TextBox id="passwordTextBox" runat="server" TextMode="Password" /></td>
				</tr>
				<tr>
					<td><asp:Label id="domainLabel" runat="server" /></td>
					<td><asp:TextBox id="domainTextBox" runat="server" /></td>
				</tr>
				<tr>
					<td colspan="2"><asp:Button id="okButton" runat="server" Text="OK" /></td>
				</tr>
			</table>
		</form>
	</body>
</html>
