<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.Devices" %>
<%@ Register TagPrefix="gw" Namespace="Obrefen.Gardetra.WidgetsServerControls" Assembly="WidgetsServerControls" %>
<%@ Register TagPrefix="uc" TagName="Portal_Header" Src="~/Portal_Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="ServiceDropDownList" Src="~/ServiceDropDownList.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= dlgTitle %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
			// Confirm prompt of the Delete links of the registrations grid.
			function getdeleteconfirm(message) { return confirm(message); }
		</script>
	</head>
	<body>
		<form id="devicesForm" method="post" runat="server">
			<gw:PageLayout id="pageLayout" runat="server" Width="100%">
				<gw:PageLayout_Head id="pageLayout_Head" runat="server" Type="NonCollapsible">
					<uc:Portal_Header id="adminHeader" runat="server"></uc:Portal_Header>
					<gw:Spacer id="Spacer1" runat="server" Height="10px"></gw:Spacer>
					<gw:StyledLabel id="titleLabel" runat="server" Type="pageTitle"></gw:StyledLabel>
					<gw:Spacer id="Spacer2" runat="server" Height="6px"></gw:Spacer>
					<gw:StyledLabel id="descriptionLabel" runat="server"></gw:StyledLabel>
					<gw:Spacer id="Spacer3" runat="server" Height="6px"></gw:Spacer>
					<gw:Seperator id="separator1" runat="server"></gw:Seperator>
				</gw:PageLayout_Head>
				<gw:PageLayout_Body id="pageLayout_Body" runat="server">
					<asp:ValidationSummary id="validationSummary" runat="server" EnableClientScript="False" CssClass="bodyError"></asp:ValidationSummary>
					<gw:StyledLabel id="noRegistrationsLabel" runat="server" Type="bodyBold"></gw:StyledLabel>
					<gw:Spacer id="Spacer4" runat="server" Height="6px"></gw:Spacer>
					<gw:BoundBox id="bodyScroll" runat="server" Type="NonCollapsible" BoxType="NoBox">
						<gw:BoundBox_Body id="bodyScrollInner" runat="server">
							<%-- New registration --%>
							<gw:BoundBox id="addRegistrationsBoundbox" runat="server" Type="DefaultClose" Width="100%">
								<gw:BoundBox_Head id="addRegistrationsBoundBoxHeader" runat="server"></gw:BoundBox_Head>
								<gw:BoundBox_Body id="addRegistrationsBoundBoxBody" runat="server">
									<gw:BoundBox id="selectApplicationsBoundBox" runat="server" Type="NonCollapsible" Width="100%">
										<gw:BoundBox_Head id="selectApplicationsBoundBoxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="selectApplicationsBoundBoxBody" runat="server">
											<gw:StyledLabel id="selectApplicationsBoundBoxDescLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer5" runat="server" Height="6px"></gw:Spacer>
											<uc:ServiceDropDownList id="serviceDropDownList" runat="server"></uc:ServiceDropDownList>
											<gw:StyledDropDownList id="appDropdownList" runat="server" Visible="False"></gw:StyledDropDownList>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:BoundBox id="selectDevicesBoundBox" runat="server" Type="NonCollapsible" Width="100%">
										<gw:BoundBox_Head id="selectDevicesBoundBoxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="selectDevicesBoundBoxBody" runat="server">
											<gw:StyledLabel id="selectDevicesBoundBoxDescLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer6" runat="server" Height="6px"></gw:Spacer>
											<gw:StyledButton id="deviceInputTypeButton" runat="server" OnClick="OnClickToggleDeviceInput"></gw:StyledButton>
											<gw:Spacer id="Spacer7" runat="server" Height="6px"></gw:Spacer>
											<gw:StyledLabel id="deviceInputLabel" runat="server"></gw:StyledLabel>
											<asp:TextBox id="deviceInputTextBox" runat="server" CssClass="bodyReg" Width="400px"></asp:TextBox>
											<asp:CustomValidator id="deviceInputValidator" runat="server" EnableClientScript="False" Display="Dynamic" CssClass="bodyError"></asp:CustomValidator>
											<asp:DataGrid id="devicesDatagrid" runat="server" DataSource='<%# SSDevices %>' AutoGenerateColumns="False"
												AllowSorting="True" Visible="False" Width="100%" CellPadding="3" CssClass="bodyReg">
												<HeaderStyle CssClass="bodyBold"></HeaderStyle>
												<Columns>
													<asp:TemplateColumn>
														<ItemTemplate>
															<asp:CheckBox id="deviceCheck" runat="server"></asp:CheckBox>
														</ItemTemplate>
													</asp:TemplateColumn>
													<asp:BoundColumn DataField="DeviceName" SortExpression="DeviceName"></asp:BoundColumn>
													<asp:BoundColumn DataField="DeviceAddress" SortExpression="DeviceAddress"></asp:BoundColumn>
												</Columns>
											</asp:DataGrid>
											<gw:StyledLabel id="noDevicesLabel" runat="server" Visible="False"></gw:StyledLabel>
											<gw:Spacer id="Spacer17" runat="server" Height="6px"></gw:Spacer>
											<gw:BoundBox id="searchDevicesBoundbox" runat="server" Type="DefaultClose" Visible="False" Width="100%">
												<gw:BoundBox_Head id="searchDevicesBoundBoxHeader" runat="server"></gw:BoundBox_Head>
												<gw:BoundBox_Body id="searchDevicesBoundBoxBody" runat="server">
													<gw:StyledLabel id="searchDevicesLabel" runat="server"></gw:StyledLabel>
													<asp:TextBox id="searchDeviceFilterTextbox" runat="server" CssClass="bodyReg"></asp:TextBox>
													<gw:Spacer id="Spacer18" runat="server" Height="6px"></gw:Spacer>
													<gw:ButtonContainer id="searchDevicesButtoncontainer" runat="server" Align="Left">
														<gw:StyledButton id="searchDevicesButton" runat="server" OnClick="OnClickSearchDevices"></gw:StyledButton>
														<gw:StyledButton id="cancelDeviceSearchButton" runat="server" Enabled="False" OnClick="OnClickCancelSearchDevices"></gw:StyledButton>
													</gw:ButtonContainer>
												</gw:BoundBox_Body>
											</gw:BoundBox>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:BoundBox id="adminPasswordBoundbox1" runat="server" Type="NonCollapsible" Width="100%">
										<gw:BoundBox_Head id="adminPasswordBoundboxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="adminPasswordBoundboxBody" runat="server">
											<gw:StyledLabel id="adminPasswordDesc" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer19" runat="server" Height="6px"></gw:Spacer>
											<table border="0" cellpadding="2" cellspacing="0">
												<tr>
													<td><gw:StyledLabel id="adminUsernameLabel" runat="server"></gw:StyledLabel></td>
													<td>
														<asp:TextBox id="adminUsernameTextbox" runat="server" CssClass="bodyReg"></asp:TextBox>
														<asp:CustomValidator id="adminUsernameValidator" runat="server" EnableClientScript="False" Display="Dynamic" CssClass="bodyError"></asp:CustomValidator>
													</td>
												</tr>
												<tr>
													<td><gw:StyledLabel id="adminPasswordLabel" runat="server"></gw:StyledLabel></td>
													<td>
														<asp:TextBox id="adminPasswordTextBox" runat="server" CssClass="bodyReg" TextMode="Password" OnTextChanged="OnAdminPasswordChanged"></asp:TextBox>
														<asp:CustomValidator id="adminPasswordValidator" runat="server" EnableClientScript="False" Display="Dynamic" CssClass="bodyError"></asp:CustomValidator>
													</td>
												</tr>
											</table>
											<gw:Spacer id="Spacer20" runat="server" Height="6px"></gw:Spacer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:ButtonContainer id="addButtonContainer" runat="server" Align="Left">
										<gw:StyledButton id="addButton" runat="server" OnClick="OnClickAddRegistrations"></gw:StyledButton>
										<gw:StyledButton id="cancelButton" runat="server" Action="JavaScript" JavaScript="document.forms[0].reset()"></gw:StyledButton>
									</gw:ButtonContainer>
								</gw:BoundBox_Body>
							</gw:BoundBox>
							<%-- Registrations --%>
							<gw:BoundBox id="gridBoundBox" runat="server" Width="100%">
								<gw:BoundBox_Head id="gridBoundBoxHeader" runat="server"></gw:BoundBox_Head>
								<gw:BoundBox_Body id="gridBoundboxBody" runat="server">
									<gw:BoundBox id="searchRegistrationsBoundbox" runat="server" Type="DefaultClose" Width="100%">
										<gw:BoundBox_Head id="searchRegistrationsBoundBoxHeader" runat="server">
											<gw:StyledButton id="searchRegistrationsHeaderButton" runat="server" Visible="False"></gw:StyledButton>
										</gw:BoundBox_Head>
										<gw:BoundBox_Body id="searchRegistrationsBoundBoxBody" runat="server">
											<gw:StyledLabel id="searchLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer8" runat="server" Height="6px"></gw:Spacer>
											<uc:ServiceDropDownList id="searchDropDownList" runat="server"></uc:ServiceDropDownList>
											<gw:Spacer id="Spacer9" runat="server" Height="6px"></gw:Spacer>
											<gw:StyledLabel id="whereLabel" runat="server"></gw:StyledLabel>
											<gw:StyledLabel id="containsLabel" runat="server"></gw:StyledLabel>
											<gw:StyledDropDownList id="columnDropDownList" runat="server" Visible="False"></gw:StyledDropDownList>
											<asp:TextBox id="deviceFilterTextbox" runat="server" CssClass="bodyReg"></asp:TextBox>
											<gw:Spacer id="Spacer10" runat="server" Height="6px"></gw:Spacer>
											<gw:ButtonContainer id="Buttoncontainer2" runat="server" Align="Left">
												<gw:StyledButton id="searchButton" runat="server" OnClick="OnClickSearchRegistrations"></gw:StyledButton>
												<gw:StyledButton id="cancelSearchButton" runat="server" Enabled="False" OnClick="OnClickCancelSearchRegistrations"></gw:StyledButton>
											</gw:ButtonContainer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:Spacer id="Spacer11" runat="server" Height="6px"></gw:Spacer>
									<asp:CustomValidator id="gridValidator" runat="server" EnableClientScript="False" Display="None"></asp:CustomValidator>
									<gw:StyledLabel id="noGridRegistrationsLabel" runat="server" Visible="False"></gw:StyledLabel>
									<asp:DataGrid id="registrationsGrid" runat="server" DataSource='<%# Registrations %>' AutoGenerateColumns="False"
										AllowSorting="True" Width="100%" CellPadding="3" CssClass="bodyReg">
										<HeaderStyle CssClass="bodyBold"></HeaderStyle>
										<Columns>
											<asp:BoundColumn DataField="DeviceName" SortExpression="DeviceName"></asp:BoundColumn>
											<asp:BoundColumn DataField="DeviceIPAddress" SortExpression="DeviceIPAddress"></asp:BoundColumn>
											<asp:BoundColumn DataField="ApplicationDisplayName"></asp:BoundColumn>
											<asp:BoundColumn DataField="ApplicationEnabled"></asp:BoundColumn>
											<asp:TemplateColumn>
												<ItemTemplate>
													<asp:LinkButton id="registerButtonId" runat="server" CommandName="Update"></asp:LinkButton>
												</ItemTemplate>
											</asp:TemplateColumn>
											<asp:TemplateColumn>
												<ItemTemplate>
													<asp:LinkButton id="DeleteButtonId" runat="server" CommandName="Delete"></asp:LinkButton>
												</ItemTemplate>
											</asp:TemplateColumn>
										</Columns>
									</asp:DataGrid>
								</gw:BoundBox_Body>
							</gw:BoundBox>
							<gw:Seperator id="Seperator1" runat="server"></gw:Seperator>
							<%-- Advanced settings --%>
							<gw:BoundBox id="advancedBoundbox" runat="server" Type="DefaultClose" Width="100%">
								<gw:BoundBox_Head id="advancedBoundboxHeader" runat="server"></gw:BoundBox_Head>
								<gw:BoundBox_Body id="advancedBoundboxBody" runat="server">
									<gw:Spacer id="Spacer12" runat="server" Height="6px"></gw:Spacer>
									<gw:BoundBox id="serverURLBoundbox" runat="server" Type="NonCollapsible" Width="100%">
										<gw:BoundBox_Head id="serverURLBoundboxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="serverURLBoundboxBody" runat="server">
											<gw:StyledLabel id="serverURLDescLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer13" runat="server" Height="6px"></gw:Spacer>
											<gw:StyledLabel id="serverURLLabel" runat="server"></gw:StyledLabel>
											<asp:TextBox id="serverURLTextbox" runat="server" CssClass="bodyReg" Width="400px"></asp:TextBox>
											<asp:CustomValidator id="serverURLValidator" runat="server" EnableClientScript="False" Display="Dynamic" CssClass="bodyError"></asp:CustomValidator>
											<gw:Spacer id="Spacer14" runat="server" Height="4px"></gw:Spacer>
											<gw:StyledLabel id="serverURLExampleLabel" runat="server" Type="smallReg"></gw:StyledLabel>
											<gw:Spacer id="Spacer15" runat="server" Height="4px"></gw:Spacer>
											<gw:StyledLabel id="serverURLFootNoteLabel" runat="server" Type="smallReg"></gw:StyledLabel>
											<gw:Spacer id="Spacer16" runat="server" Height="6px"></gw:Spacer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:ButtonContainer id="advancedButtoncontainer" runat="server" Align="Left">
										<gw:StyledButton id="advancedApplyButton" runat="server" OnClick="OnClickApplyAdvancedSettings"></gw:StyledButton>
										<gw:StyledButton id="advancedResetButton" runat="server" OnClick="OnClickResetAdvancedSettings"></gw:StyledButton>
									</gw:ButtonContainer>
								</gw:BoundBox_Body>
							</gw:BoundBox>
							<gw:Seperator id="Seperator2" runat="server"></gw:Seperator>
						</gw:BoundBox_Body>
					</gw:BoundBox>
				</gw:PageLayout_Body>
				<gw:PageLayout_Foot id="pageLayout_Foot" runat="server"></gw:PageLayout_Foot>
			</gw:PageLayout>
			<script type="text/javascript"><%= js_data %></script>
		</form>
	</body>
</html>
