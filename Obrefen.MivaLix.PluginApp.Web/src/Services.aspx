<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.Services" %>
<%@ Register TagPrefix="gw" Namespace="Obrefen.Gardetra.WidgetsServerControls" Assembly="WidgetsServerControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title>Services</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</head>
	<body>
		<form id="servicesForm" method="post" runat="server">
			<gw:PageLayout id="pageLayout" runat="server" Width="100%">
				<gw:PageLayout_Head id="pageLayout_Head" runat="server" Type="NonCollapsible">
					<gw:StyledLabel id="titleLabel" runat="server" Type="pageTitle" Text="Services"></gw:StyledLabel>
				</gw:PageLayout_Head>
				<gw:PageLayout_Body id="pageLayout_Body" runat="server">
					<%-- Cells of a row: service ID, display name, active; then Edit and Select. --%>
					<asp:DataGrid id="serviceGrid" runat="server" DataSource='<%# services %>' AutoGenerateColumns="False"
						Width="100%" CellPadding="3" CssClass="bodyReg">
						<HeaderStyle CssClass="bodyBold"></HeaderStyle>
						<SelectedItemStyle CssClass="bodyBold"></SelectedItemStyle>
						<Columns>
							<asp:BoundColumn DataField="ServiceID" HeaderText="Service ID" ReadOnly="True"></asp:BoundColumn>
							<asp:BoundColumn DataField="DisplayName" HeaderText="Service Name"></asp:BoundColumn>
							<asp:BoundColumn DataField="Active" HeaderText="Active"></asp:BoundColumn>
							<asp:EditCommandColumn ButtonType="LinkButton" EditText="Edit" UpdateText="Update" CancelText="Cancel"></asp:EditCommandColumn>
							<asp:ButtonColumn ButtonType="LinkButton" CommandName="Select" Text="Select"></asp:ButtonColumn>
						</Columns>
					</asp:DataGrid>
				</gw:PageLayout_Body>
				<gw:PageLayout_Foot id="pageLayout_Foot" runat="server"></gw:PageLayout_Foot>
			</gw:PageLayout>
		</form>
	</body>
</html>
