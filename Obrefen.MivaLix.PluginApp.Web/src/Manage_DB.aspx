<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.ManageDB" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title>Manage DB</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</head>
	<body>
		<form id="manageDBForm" method="post" runat="server">
			<h3><asp:Label id="pageTitle" runat="server">Manage DB</asp:Label></h3>
			<p>
				<asp:Label id="statusDBLabel" runat="server">Database status:</asp:Label>
				<asp:Label id="statusDB" runat="server"></asp:Label>
				<asp:Image id="phase4Image" runat="server" Visible="False"></asp:Image>
			</p>
			<p>
				<asp:Label id="contectLabel" runat="server">Connection</asp:Label><br>
				<asp:Label id="serverLabel" runat="server">Server</asp:Label><br>
				<asp:Label id="dbLabel" runat="server">Database</asp:Label><br>
				<asp:Label id="userLabel" runat="server">User name:</asp:Label>
				<asp:TextBox id="usernameTextBox" runat="server"></asp:TextBox><br>
				<asp:Label id="pwLabel" runat="server">Password:</asp:Label>
				<asp:TextBox id="passwordTextBox" runat="server" TextMode="Password"></asp:TextBox>
				<asp:Button id="applyConnButton" runat="server" Text="Apply"></asp:Button>
			</p>
			<p>
				<asp:Label id="nofServicesLabel" runat="server">Number of services:</asp:Label>
				<asp:Label id="nofServices" runat="server"></asp:Label>
				<asp:Label id="index1" runat="server"></asp:Label>
			</p>
			<p>
				<asp:Label id="servicesLabel" runat="server">Services</asp:Label><br>
				<%-- Cells of a row: service ID, display name, active; then Edit and Select. --%>
				<asp:DataGrid id="serviceGrid" runat="server" DataSource='<%# services %>' AutoGenerateColumns="False" CellPadding="3">
					<SelectedItemStyle Font-Bold="True"></SelectedItemStyle>
					<Columns>
						<asp:BoundColumn DataField="ServiceID" HeaderText="Service ID" ReadOnly="True"></asp:BoundColumn>
						<asp:BoundColumn DataField="DisplayName" HeaderText="Display name"></asp:BoundColumn>
						<asp:BoundColumn DataField="Active" HeaderText="Active"></asp:BoundColumn>
						<asp:EditCommandColumn ButtonType="LinkButton" EditText="Edit" UpdateText="Update" CancelText="Cancel"></asp:EditCommandColumn>
						<asp:ButtonColumn ButtonType="LinkButton" CommandName="Select" Text="Select"></asp:ButtonColumn>
					</Columns>
				</asp:DataGrid>
				<asp:Button id="initNamesButton" runat="server" Text="Fill named locations"></asp:Button>
				<asp:Button id="createSSWorkflowsButton" runat="server" Text="Create workflows"></asp:Button>
			</p>
			<p>
				<%-- Named locations of the selected service; the first cell is the name. --%>
				<asp:DataGrid id="namedLocationGrid" runat="server" DataSource='<%# namedLocations %>' AutoGenerateColumns="False" CellPadding="3">
					<Columns>
						<asp:BoundColumn DataField="DisplayName" HeaderText="Name"></asp:BoundColumn>
						<asp:BoundColumn DataField="Handle" HeaderText="Location"></asp:BoundColumn>
						<asp:BoundColumn DataField="IsFile" HeaderText="File"></asp:BoundColumn>
						<asp:ButtonColumn ButtonType="LinkButton" CommandName="Delete" Text="Delete"></asp:ButtonColumn>
					</Columns>
				</asp:DataGrid>
				<asp:Label id="addNameLabel" runat="server">Name:</asp:Label>
				<asp:TextBox id="addNameTextbox" runat="server"></asp:TextBox>
				<asp:Label id="addLocationLabel" runat="server">Location:</asp:Label>
				<asp:TextBox id="addLocationTextbox" runat="server"></asp:TextBox>
				<asp:Button id="addNamedLocationButton" runat="server" Text="Add"></asp:Button>
			</p>
			<p>
				<asp:Label id="Label1" runat="server">Job expiration (minutes):</asp:Label>
				<asp:TextBox id="JobExpirMinsBox" runat="server" Width="60px"></asp:TextBox>
				<asp:Label id="Label2" runat="server">Cleanup every (minutes):</asp:Label>
				<asp:TextBox id="JobCleanupFreqBox" runat="server" Width="60px"></asp:TextBox>
				<asp:Button id="ApplyJobExpirSettingsButton" runat="server" Text="Apply"></asp:Button>
			</p>
			<p>
				<asp:HyperLink id="HyperLink1" runat="server" NavigateUrl="~/Admin/Status.aspx">Status</asp:HyperLink> |
				<asp:HyperLink id="HyperLink2" runat="server" NavigateUrl="~/Devices.aspx">Devices</asp:HyperLink> |
				<asp:HyperLink id="HyperLink3" runat="server" NavigateUrl="~/Destinations.aspx">Destinations</asp:HyperLink> |
				<asp:HyperLink id="HyperLink4" runat="server" NavigateUrl="~/Settings.aspx">Settings</asp:HyperLink> |
				<asp:HyperLink id="HyperLink5" runat="server" NavigateUrl="~/Services.aspx">Services</asp:HyperLink> |
				<asp:HyperLink id="HyperLink6" runat="server" NavigateUrl="~/About.aspx">About</asp:HyperLink> |
				<asp:HyperLink id="testHyperLink1" runat="server" NavigateUrl="~/BrowseScan.aspx">Scan</asp:HyperLink> |
				<asp:HyperLink id="testPageLink" runat="server" NavigateUrl="~/App/TestRegEx.aspx">TestRegEx</asp:HyperLink>
			</p>
		</form>
	</body>
</html>
