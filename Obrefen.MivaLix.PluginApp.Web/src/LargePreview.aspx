<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.App.LargePreview" %>
<%@ Register TagPrefix="mivalix" TagName="PageHeader" Src="PageHeader.ascx" %>
<%-- Zoom of a scanned page: its strips one at a time; Close goes back to the preview. --%>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= att_close %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</head>
	<body>
		<form id="largePreviewForm" runat="server">
			<mivalix:PageHeader id="headerPage" runat="server" />
			<table border="0" cellpadding="2" cellspacing="0">
				<tr>
					<td rowspan="3"><asp:Image id="largePreviewImage" runat="server" /></td>
					<td><asp:ImageButton id="pageUpButton" runat="server" ImageUrl="/talrira_widgets/gifs/scrl_u_s.gif" AlternateText="^" /></td>
				</tr>
				<tr>
					<td><asp:Label id="pageCountLabel" runat="server" /></td>
				</tr>
				<tr>
					<td><asp:ImageButton id="pageDownButton" runat="server" ImageUrl="/talrira_widgets/gifs/scrl_d_s.gif" AlternateText="v" /></td>
				</tr>
			</table>
			<asp:Button id="closeHiddenButton" runat="server" style="display:none" />
			<a href="javascript:showWait();document.getElementById('closeHiddenButton').click();"><%= att_close %></a>
		</form>
	</body>
</html>
