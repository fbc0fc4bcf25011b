<%@ Control Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.Portal_Header" %>
<%@ Import Namespace="Obrefen.Gardetra.WidgetsServerControls" %>
<%-- Navigation of the admin pages; the admin pages are ILangInfo pages (AdminBasePage). --%>
<table class="portalHeader" border="0" cellspacing="0" cellpadding="4">
	<tr>
		<td><asp:HyperLink id="mainButton" runat="server" NavigateUrl="~/Admin/Status.aspx"><%= ((ILangInfo)Page).getString("RES_SHOW_STATUS") %></asp:HyperLink></td>
		<td><asp:HyperLink id="devicesButton" runat="server" NavigateUrl="~/Devices.aspx"><%= ((ILangInfo)Page).getString("RES_REGISTER_DEVICES") %></asp:HyperLink></td>
		<td><asp:HyperLink id="destButton" runat="server" NavigateUrl="~/Destinations.aspx"><%= ((ILangInfo)Page).getString("RES_DESTINATIONS") %></asp:HyperLink></td>
		<td><asp:HyperLink id="settingsButton" runat="server" NavigateUrl="~/Settings.aspx"><%= ((ILangInfo)Page).getString("RES_MANAGE_SETTINGS") %></asp:HyperLink></td>
	</tr>
</table>
