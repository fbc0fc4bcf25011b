<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.SelectItem" %>
<%@ Register TagPrefix="mivalix" TagName="PageHeader" Src="PageHeader.ascx" %>
<%-- The select page of both applications: the folder to scan to or the file to print. --%>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= NextButton.Text %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
			var browseType = <%= js_browseType %>;
			var appType = "<%= js_appType %>";
			var selectedNames = <%= js_selectedNames %>;
			var templateName = "<%= js_templateName %>";

			// keeps the user from starting the job twice while it starts
			function SubDisableButtons()
			{
				var ids = ['NextButton', 'ExpandButton', 'upFolderButton'];
				for (var i = 0; i < ids.length; i++)
				{
					var button = document.getElementById(ids[i]);
					if (button != null)
						button.disabled = true;
				}
			}
		</script>
	</head>
	<body>
		<form id="selectItemForm" runat="server">
			<mivalix:PageHeader id="headerPage" runat="server" />
			<table border="0" cellpadding="2" cellspacing="0">
				<tr>
					<td rowspan="3"><asp:ListBox id="SelectFolderList" runat="server" Width="300" /></td>
					<td><asp:ImageButton id="pageUpButton" runat="server" AlternateText="^" /></td>
				</tr>
				<tr>
					<td><asp:Label id="pageCountLabel" runat="server" /></td>
				</tr>
				<tr>
					<td><asp:ImageButton id="pageDownButton" runat="server" AlternateText="v" /></td>
				</tr>
				<tr>
					<td colspan="2">
						<asp:Button id="upFolderButton" runat="server" />
						<asp:Button id="ExpandButton" runat="server" CssClass="actionButton" />
						<asp:Button id="NextButton" runat="server" CssClass="actionButton" />
					</td>
				</tr>
			</table>
			<%-- debugging aids of the code-behind; set Visible to use them --%>
			<asp:Button id="cleanupJobButton" runat="server" Text="Cleanup" Visible="false" />
			<asp:TextBox id="jobIDTextBox" runat="server" Visible="false" />
			<asp:TextBox id="debugTextBox" runat="server" TextMode="MultiLine" Visible="false" />
		</form>
	</body>
</html>
