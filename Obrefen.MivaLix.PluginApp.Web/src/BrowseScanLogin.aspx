<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.App.BrowseScanLogin" %>
<%-- Login form that starts a scan session with the account entered. --%>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title>Login</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
			var userName = "<%= js_userName %>";
		</script>
	</head>
	<body>
		<form id="loginForm" runat="server">
			<table border="0" cellpadding="2" cellspacing="0">
				<tr>
					<td>User name:</td>
					<td><asp:TextBox id="userNameTextBox" runat="server" /></td>
				</tr>
				<tr>
					<td>Password:</td>
					<td><asp:TextBox id="passwordTextBox" runat="server" TextMode="Password" /> <asp:Label id="passwordTestLabel" runat="server" /></td>
				</tr>
				<tr>
					<td>Domain:</td>
					<td><asp:TextBox id="domainTextBox" runat="server" /></td>
				</tr>
				<tr>
					<td colspan="2"><asp:Button id="loginInfoButton" runat="server" Text="OK" /> <asp:Label id="testLabel" runat="server" /></td>
				</tr>
			</table>
			<asp:TextBox id="headerPage_debugTextBox" runat="server" Visible="false" />
		</form>
	</body>
</html>
