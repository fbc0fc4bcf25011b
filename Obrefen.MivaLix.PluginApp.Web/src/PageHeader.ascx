<%@ Control Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.PageHeader" %>
<%--
	Header of the device pages (id headerPage on each page): the logo, the Back and Options
	buttons, and the status, fault and info texts the page sets. The buttons call showWait().
--%>
<script type="text/javascript">
	// shows the wait text while a button's request runs
	function showWait()
	{
		document.getElementById('talriraWait').style.display = 'block';
	}
</script>
<table class="pageHeader" border="0" cellspacing="0" cellpadding="2" width="100%">
	<tr>
		<td><asp:Image id="logo" runat="server" /></td>
		<td align="right">
			<asp:Button id="backPluginButton" runat="server" />
			<asp:Button id="goButton" runat="server" />
			<asp:Button id="optionsButton" runat="server" />
			<asp:Button id="Button1" runat="server" Visible="false" />
			<asp:Button id="hiddenButton" runat="server" Visible="false" />
		</td>
	</tr>
	<tr><td colspan="2" id="talriraSR1Text" class="headerStatus"><%= HttpUtility.HtmlEncode(srStatus) %></td></tr>
	<tr><td colspan="2" id="talriraSR2Text" class="headerFault"><%= HttpUtility.HtmlEncode(srFault) %></td></tr>
	<tr><td colspan="2" id="talriraSR3Text" class="headerInfo"><%= HttpUtility.HtmlEncode(srInfo) %></td></tr>
	<tr><td colspan="2" id="talriraTBText"><%= HttpUtility.HtmlEncode(tbInfo) %> <span class="headerFault"><%= HttpUtility.HtmlEncode(tbFault) %></span></td></tr>
</table>
<div id="talriraWait" style="display:none"><%= Obrefen.MivaLix.PluginApp.PluginAppResources.ClassFactory.CreateResourceManager().GetString("SDE_PLEASE_WAIT") %></div>
