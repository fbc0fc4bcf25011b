<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.App.NewWidgetTest" %>
<%@ Register TagPrefix="gw" Namespace="Obrefen.Gardetra.WidgetsServerControls" Assembly="WidgetsServerControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title>New Widget Test</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
			// Set by the page: the person last picked in the list box.
			var selectedName = '<%= HttpUtility.JavaScriptStringEncode(js_selectedName) %>';
		</script>
	</head>
	<body>
		<form id="newWidgetTestForm" method="post" runat="server">
			<gw:PageLayout id="pageLayout" runat="server" Width="100%">
				<gw:PageLayout_Head id="pageLayout_Head" runat="server">
					<gw:StyledLabel id="titleLabel" runat="server" Type="pageTitle" Text="New Widget Test"></gw:StyledLabel>
				</gw:PageLayout_Head>
				<gw:PageLayout_Body id="pageLayout_Body" runat="server">
					<gw:BoundBox id="testBoundbox" runat="server" Width="100%">
						<gw:BoundBox_Head id="testBoundboxHeader" runat="server" Text="Pins widget components"></gw:BoundBox_Head>
						<gw:BoundBox_Body id="testBoundboxBody" runat="server">
							<table border="0" cellspacing="0" cellpadding="4" class="bodyReg">
								<tr>
									<td>Spinner</td>
									<td><asp:TextBox id="mySpinnerTextBox" runat="server" CssClass="bodyReg">1,0</asp:TextBox>
										<asp:Button id="getSpinnerValButton" runat="server" Text="Get value"></asp:Button>
										<asp:Label id="Label1" runat="server"></asp:Label></td>
								</tr>
								<tr>
									<td>List box</td>
									<td><asp:ListBox id="aspListBox" runat="server" AutoPostBack="True" Rows="4"></asp:ListBox>
										<asp:Label id="selectedLabel" runat="server"></asp:Label></td>
								</tr>
								<tr>
									<td>Hidden command button</td>
									<td><input id="commandButtonHTML" type="button" value="Command" runat="server"
											onclick="document.getElementById('andyHiddenButton').click();">
										<asp:Button id="andyHiddenButton" runat="server" Text="Hidden" style="display:none;"></asp:Button>
										<asp:Label id="myTestCommandButtonLabel" runat="server"></asp:Label></td>
								</tr>
								<tr>
									<td><asp:Label id="commandButtonTestLabel" runat="server">Command button</asp:Label></td>
									<td><asp:Button id="commandButton" runat="server" Text="Command"></asp:Button>
										<button id="Button7" type="submit" runat="server">Button7</button></td>
								</tr>
								<tr>
									<td><asp:Label id="Label3" runat="server">Postback list box</asp:Label></td>
									<td><asp:ListBox id="postBackTestListbox" runat="server" AutoPostBack="True" Rows="4"></asp:ListBox>
										<asp:Label id="postbackSelectedLabel" runat="server"></asp:Label></td>
								</tr>
								<tr>
									<td><asp:Label id="radioButtonTestLabel" runat="server">Radio buttons</asp:Label></td>
									<td><asp:RadioButtonList id="radioButtonList" runat="server" AutoPostBack="True" RepeatDirection="Horizontal"></asp:RadioButtonList>
										<asp:Label id="radioButtonSelectionLabel" runat="server"></asp:Label></td>
								</tr>
								<tr>
									<td><asp:Label id="Label2" runat="server">Radio style list box</asp:Label></td>
									<td><asp:ListBox id="radioStyleListBox" runat="server" AutoPostBack="True" Rows="4"></asp:ListBox>
										<asp:Label id="selectedRadioListItem" runat="server"></asp:Label></td>
								</tr>
								<tr>
									<td><asp:Label id="deviceRadioButtonTestLabel" runat="server">Device radio buttons</asp:Label></td>
									<td><asp:RadioButtonList id="Radiobuttonlist1" runat="server" RepeatDirection="Horizontal"></asp:RadioButtonList>
										<asp:Label id="deviceSelectedItemLabel" runat="server"></asp:Label></td>
								</tr>
								<tr>
									<td colspan="2"><asp:Button id="backToDeviceButton" runat="server" Text="Back"></asp:Button></td>
								</tr>
							</table>
						</gw:BoundBox_Body>
					</gw:BoundBox>
				</gw:PageLayout_Body>
				<gw:PageLayout_Foot id="pageLayout_Foot" runat="server"></gw:PageLayout_Foot>
			</gw:PageLayout>
		</form>
	</body>
</html>
