<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.Options" %>
<%@ Register TagPrefix="mivalix" TagName="PageHeader" Src="PageHeader.ascx" %>
<%-- Options of the scanned document: its name and format. --%>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= browseApplication.SelectText %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</head>
	<body>
		<form id="optionsForm" runat="server">
			<mivalix:PageHeader id="headerPage" runat="server" />
			<table border="0" cellpadding="2" cellspacing="0">
				<tr>
					<td><asp:Label id="fileNameLabel" runat="server" /></td>
					<td><asp:TextBox id="fileNameTextBox" runat="server" /></td>
				</tr>
				<tr>
					<td><asp:Label id="formatLabel" runat="server" /></td>
					<td><asp:DropDownList id="formatDropDownList" runat="server" /></td>
				</tr>
				<tr>
					<td colspan="2"><asp:Button id="okButton" runat="server" Text="OK" /></td>
				</tr>
			</table>
		</form>
	</body>
</html>
