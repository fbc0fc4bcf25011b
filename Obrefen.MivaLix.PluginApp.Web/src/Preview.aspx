<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.Preview" %>
<%@ Register TagPrefix="mivalix" TagName="PageHeader" Src="PageHeader.ascx" %>
<%--
	Preview page of the scan application. The device scans with the template named in
	scanTemplate; until the thumbnails are there the page asks App/AjaxPreviewUpdate.aspx for
	them every second and shows itself again once they are.
--%>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= browseApplication.SelectText %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
			var templateName = "<%= js_templateName %>";

			function pollPreview()
			{
				var request = new XMLHttpRequest();
				request.open('GET', 'App/AjaxPreviewUpdate.aspx?t=' + new Date().getTime(), true);
				request.onreadystatechange = function()
				{
					if (request.readyState != 4)
						return;
					var uri = (request.responseXML != null) ? request.responseXML.getElementsByTagName('firstPageUri') : [];
					if (uri.length > 0)
						window.location.replace('Preview.aspx');
					else
						setTimeout(pollPreview, 1000);
				};
				request.send(null);
			}
<% if (browseApplication.ThumbnailList.NumberOfImages == 0) { %>
			setTimeout(pollPreview, 1000);
<% } %>
		</script>
	</head>
	<body>
		<form id="previewForm" runat="server">
			<mivalix:PageHeader id="headerPage" runat="server" />
			<div id="scanTemplate"><%= HttpUtility.HtmlEncode(js_templateName) %></div>
			<table border="0" cellpadding="2" cellspacing="0">
				<tr>
					<td colspan="3">
<% if (CurrentThumbnail.Length > 0) { %>
						<img id="currentPage" src="<%= CurrentThumbnail %>" alt="">
<% } %>
					</td>
				</tr>
				<tr>
					<td><asp:Button id="previousPageButton" runat="server" Text="&lt;" /></td>
					<td><asp:Label id="pageCountLabel" runat="server" /></td>
					<td><asp:Button id="nextPageButton" runat="server" Text="&gt;" /></td>
				</tr>
				<tr>
					<td colspan="3">
						<asp:Button id="zoomButton" runat="server" Text="Zoom" />
						<asp:Button id="storeButton" runat="server" Text="Store" />
					</td>
				</tr>
			</table>
			<div id="thumbnails">
<% for (int i = 0; i < browseApplication.ThumbnailList.NumberOfImages; i++) { %>
				<img class="thumbnail" src="<%= browseApplication.ThumbnailList.GetImage(i) %>" alt="">
<% } %>
			</div>
		</form>
	</body>
</html>
