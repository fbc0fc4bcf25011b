<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.Admin.Status" %>
<%@ Register TagPrefix="gw" Namespace="Obrefen.Gardetra.WidgetsServerControls" Assembly="WidgetsServerControls" %>
<%@ Register TagPrefix="uc" TagName="Portal_Header" Src="~/Portal_Header.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= dlgTitle %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
			// Confirm prompts of the workflow delete, maintenance and restart buttons.
			function confirmDeleteWorkflows() { return confirm('<%= HttpUtility.JavaScriptStringEncode(js_strDeleteConfirm) %>'); }
			function confirmMaintenance() { return confirm('<%= HttpUtility.JavaScriptStringEncode(js_strMaintenanceConfirm) %>'); }
			function confirmRestart() { return confirm('<%= HttpUtility.JavaScriptStringEncode(js_strRestartConfirm) %>'); }
		</script>
	</head>
	<body>
		<form id="statusForm" method="post" runat="server">
			<gw:PageLayout id="pageLayout" runat="server" Width="100%">
				<gw:PageLayout_Head id="pageLayout_Head" runat="server" Type="NonCollapsible">
					<uc:Portal_Header id="adminHeader" runat="server"></uc:Portal_Header>
					<gw:Spacer id="Spacer1" runat="server" Height="10px"></gw:Spacer>
					<gw:StyledLabel id="titleLabel" runat="server" Type="pageTitle"></gw:StyledLabel>
					<gw:Spacer id="Spacer2" runat="server" Height="6px"></gw:Spacer>
					<gw:StyledLabel id="descriptionLabel" runat="server"></gw:StyledLabel>
					<gw:Spacer id="Spacer3" runat="server" Height="4px"></gw:Spacer>
					<gw:StyledHyperLink id="readmeLink2" runat="server" Target="_blank"></gw:StyledHyperLink>
					<gw:Spacer id="Spacer10" runat="server" Height="6px"></gw:Spacer>
					<gw:Seperator id="Seperator2" runat="server"></gw:Seperator>
				</gw:PageLayout_Head>
				<gw:PageLayout_Body id="pageLayout_Body" runat="server">
					<asp:ValidationSummary id="validationSummary" runat="server" EnableClientScript="False" CssClass="bodyError"></asp:ValidationSummary>
					<gw:BoundBox id="bodyScroll" runat="server" Type="NonCollapsible" BoxType="NoBox">
						<gw:BoundBox_Body id="bodyScrollInner" runat="server">
							<%-- Install status --%>
							<gw:BoundBox id="statusBoundbox" runat="server" Type="DefaultClose" Width="100%">
								<gw:BoundBox_Head id="statusBoundboxHeader" runat="server"></gw:BoundBox_Head>
								<gw:BoundBox_Body id="statusBoundboxBody" runat="server">
									<gw:StyledLabel id="statusInstrLabel" runat="server"></gw:StyledLabel>
									<gw:Spacer id="Spacer4" runat="server" Height="8px"></gw:Spacer>
									<gw:StyledLabel id="installStatusLabel" runat="server" Type="bodyBold"></gw:StyledLabel>
									<gw:Spacer id="Spacer5" runat="server" Height="8px"></gw:Spacer>
									<gw:ButtonContainer id="installButtonContainer" runat="server" Align="Left">
										<gw:StyledButton id="initDBButton" runat="server"></gw:StyledButton>
										<gw:StyledButton id="repairDBButton" runat="server"></gw:StyledButton>
										<gw:StyledButton id="updateButton" runat="server"></gw:StyledButton>
									</gw:ButtonContainer>
								</gw:BoundBox_Body>
							</gw:BoundBox>
							<%-- Custom services (plug-in applications) --%>
							<gw:BoundBox id="pluginBoundbox" runat="server" Width="100%">
								<gw:BoundBox_Head id="pluginBoundboxHeader" runat="server"></gw:BoundBox_Head>
								<gw:BoundBox_Body id="pluginBoundboxBody" runat="server">
									<gw:StyledLabel id="pluginInstrLabel" runat="server"></gw:StyledLabel>
									<gw:Spacer id="Spacer6" runat="server" Height="8px"></gw:Spacer>
									<asp:CustomValidator id="gridValidator" runat="server" EnableClientScript="False" Display="None"></asp:CustomValidator>
									<asp:DataGrid id="pluginGrid" runat="server" DataSource='<%# Applications %>' AutoGenerateColumns="False"
										Width="100%" CellPadding="3" CssClass="bodyReg">
										<HeaderStyle CssClass="bodyBold"></HeaderStyle>
										<Columns>
											<asp:TemplateColumn>
												<ItemTemplate>
													<gw:StyledLabel id="enabledLabel" runat="server"></gw:StyledLabel>
													<asp:DropDownList id="enabledDropdownList" runat="server" CssClass="bodyReg" Visible="False"></asp:DropDownList>
												</ItemTemplate>
											</asp:TemplateColumn>
											<asp:BoundColumn DataField="DefaultCustomServiceName" ReadOnly="True"></asp:BoundColumn>
											<asp:BoundColumn DataField="DisplayName"></asp:BoundColumn>
											<asp:EditCommandColumn ButtonType="LinkButton"></asp:EditCommandColumn>
										</Columns>
									</asp:DataGrid>
								</gw:BoundBox_Body>
							</gw:BoundBox>
							<%-- Advanced maintenance --%>
							<gw:BoundBox id="advMaintBoundbox" runat="server" Type="DefaultClose" Width="100%">
								<gw:BoundBox_Head id="advMaintBoundboxHeader" runat="server"></gw:BoundBox_Head>
								<gw:BoundBox_Body id="advMaintBoundboxBody" runat="server">
									<gw:BoundBox id="wfBoundbox" runat="server" Width="100%">
										<gw:BoundBox_Head id="wfBoundboxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="wfBoundboxBody" runat="server">
											<gw:StyledLabel id="wfInstrLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer7" runat="server" Height="8px"></gw:Spacer>
											<gw:ButtonContainer id="wfButtonContainer" runat="server" Align="Left">
												<gw:StyledButton id="wfCheckButton" runat="server"></gw:StyledButton>
												<gw:StyledButton id="wfRepairButton" runat="server"></gw:StyledButton>
												<gw:StyledButton id="wfDeleteButton" runat="server" ConfirmJavaScript="confirmDeleteWorkflows()"></gw:StyledButton>
												<asp:CustomValidator id="wfValidator" runat="server" EnableClientScript="False" Display="None"></asp:CustomValidator>
											</gw:ButtonContainer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:BoundBox id="appControlBoundbox" runat="server" Width="100%">
										<gw:BoundBox_Head id="appControlBoundboxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="appControlBoundboxBody" runat="server">
											<gw:StyledLabel id="appControlInstrLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer8" runat="server" Height="8px"></gw:Spacer>
											<gw:ButtonContainer id="maintButtonContainer" runat="server" Align="Left">
												<gw:StyledButton id="startMaintButton" runat="server" OnClick="StartMaintButton_Click" ConfirmJavaScript="confirmMaintenance()"></gw:StyledButton>
												<gw:StyledButton id="stopMaintButton" runat="server" OnClick="StopMaintButton_Click"></gw:StyledButton>
												<gw:StyledButton id="resetAppButton" runat="server" OnClick="ResetAppButton_Click" ConfirmJavaScript="confirmRestart()"></gw:StyledButton>
											</gw:ButtonContainer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:BoundBox id="importExportBoundbox" runat="server" Width="100%">
										<gw:BoundBox_Head id="importExportBoundboxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="importExportBoundboxBody" runat="server">
											<gw:StyledLabel id="importExportInstrLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer9" runat="server" Height="8px"></gw:Spacer>
											<asp:CheckBox id="generalCheckBox" runat="server" CssClass="bodyReg"></asp:CheckBox><br>
											<asp:CheckBox id="shortcutsCheckBox" runat="server" CssClass="bodyReg"></asp:CheckBox><br>
											<asp:CheckBox id="registrationsCheckBox" runat="server" CssClass="bodyReg"></asp:CheckBox>
											<gw:Spacer id="Spacer11" runat="server" Height="8px"></gw:Spacer>
											<gw:ButtonContainer id="importButtonContainer" runat="server" Align="Left">
												<gw:StyledButton id="importButton" runat="server"></gw:StyledButton>
											</gw:ButtonContainer>
											<gw:Spacer id="Spacer12" runat="server" Height="8px"></gw:Spacer>
											<gw:StyledLabel id="exportFilenameLabel" runat="server"></gw:StyledLabel>
											<asp:TextBox id="exportFilenameTextBox" runat="server" CssClass="bodyReg"></asp:TextBox>
											<gw:Spacer id="Spacer13" runat="server" Height="8px"></gw:Spacer>
											<gw:ButtonContainer id="importExportButtonContainer2" runat="server" Align="Left">
												<gw:StyledButton id="browseButton" runat="server"></gw:StyledButton>
												<gw:StyledButton id="exportButton" runat="server"></gw:StyledButton>
											</gw:ButtonContainer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
								</gw:BoundBox_Body>
							</gw:BoundBox>
							<gw:Spacer id="Spacer14" runat="server" Height="10px"></gw:Spacer>
						</gw:BoundBox_Body>
					</gw:BoundBox>
					<gw:Spacer id="Spacer15" runat="server" Height="10px"></gw:Spacer>
				</gw:PageLayout_Body>
				<gw:PageLayout_Foot id="pageLayout_Foot" runat="server"></gw:PageLayout_Foot>
			</gw:PageLayout>
			<gw:Spacer id="Spacer18" runat="server" Height="1px"></gw:Spacer>
			<script type="text/javascript"><%= js_data %></script>
		</form>
	</body>
</html>
