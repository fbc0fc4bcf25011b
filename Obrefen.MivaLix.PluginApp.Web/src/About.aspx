<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.About" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= pageTitle %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</head>
	<body>
		<table width="435" border="0" cellpadding="2" cellspacing="0">
			<tr>
				<td colspan="2"><h2 class="abouttitle"><%= prodGraphic %></h2></td>
			</tr>
			<tr>
				<td class="aboutlabel" id="productInfoLbl"><%= productInfoLbl %></td>
				<td class="aboutvalue" id="productLbl"><%= productLbl %></td>
			</tr>
			<tr>
				<td class="aboutlabel" id="versionInfoLbl"><%= versionInfoLbl %></td>
				<td class="aboutvalue" id="versionLbl"><%= versionLbl %></td>
			</tr>
			<tr>
				<td class="aboutlabel" id="revisionInfoLbl"><%= revisionInfoLbl %></td>
				<td class="aboutvalue" id="revisionLbl"><%= revisionLbl %></td>
			</tr>
			<% AddTrademarkDetails(); %>
			<tr>
				<td class="aboutlabel"><%= obrefenLogo %></td>
				<td align="right"><a href="javascript:window.close();"><%= closeWindow %></a></td>
			</tr>
		</table>
	</body>
</html>
