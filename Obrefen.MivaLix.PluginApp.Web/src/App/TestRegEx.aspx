<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.App.TestRegEx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title>TestRegEx</title>
	</head>
	<body>
		<form id="Form1" method="post" runat="server">
			<p>
				<asp:Label id="Label1" runat="server">Repository URL:</asp:Label><br>
				<asp:TextBox id="docuShareURLTextBox" runat="server" Width="600px"></asp:TextBox>
				<asp:Button id="getURLButton" runat="server" Text="Get URL"></asp:Button>
			</p>
			<p>
				<asp:Label id="Label2" runat="server">Regular expression result:</asp:Label>
				<asp:Label id="genURLLabel" runat="server"></asp:Label>
			</p>
			<p>
				<asp:Label id="Label3" runat="server">Regular expression:</asp:Label>
				<asp:Label id="regExStrLabel" runat="server"></asp:Label>
			</p>
			<p>
				<asp:Label id="Label4" runat="server">String manipulation result:</asp:Label>
				<asp:Label id="strManipGenLabel" runat="server"></asp:Label>
			</p>
		</form>
	</body>
</html>
