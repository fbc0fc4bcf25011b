<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.Destinations" %>
<%@ Register TagPrefix="gw" Namespace="Obrefen.Gardetra.WidgetsServerControls" Assembly="WidgetsServerControls" %>
<%@ Register TagPrefix="uc" TagName="Portal_Header" Src="~/Portal_Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="ServiceDropDownList" Src="~/ServiceDropDownList.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= dlgTitle %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
			// Confirm prompt of the Delete links of the destinations grid.
			function getdeleteconfirm(message) { return confirm(message); }
		</script>
	</head>
	<body>
		<form id="destinationsForm" method="post" runat="server">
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
					<gw:StyledLabel id="noLocationsLabel" runat="server" Type="bodyBold"></gw:StyledLabel>
					<gw:Spacer id="Spacer4" runat="server" Height="6px"></gw:Spacer>
					<gw:BoundBox id="bodyScroll" runat="server" Type="NonCollapsible" BoxType="NoBox">
						<gw:BoundBox_Body id="bodyScrollInner" runat="server">
							<%-- New destination --%>
							<gw:BoundBox id="addBoundbox" runat="server" Type="DefaultClose" Width="100%">
								<gw:BoundBox_Head id="addBoundBoxHeader" runat="server"></gw:BoundBox_Head>
								<gw:BoundBox_Body id="addBoundBoxBody" runat="server">
									<table border="0" cellpadding="2" cellspacing="0">
										<tr>
											<td><gw:StyledLabel id="displayNameLabel" runat="server"></gw:StyledLabel></td>
											<td>
												<asp:TextBox id="displayNameTextBox" runat="server" CssClass="bodyReg" Width="300px"></asp:TextBox>
												<asp:CustomValidator id="displayNameValidator" runat="server" EnableClientScript="False" Display="Dynamic" CssClass="bodyError"></asp:CustomValidator>
											</td>
										</tr>
										<tr>
											<td><gw:StyledLabel id="selectApplicationsLabel" runat="server"></gw:StyledLabel></td>
											<td><uc:ServiceDropDownList id="applicationDropDownList" runat="server"></uc:ServiceDropDownList></td>
										</tr>
										<tr>
											<td><gw:StyledLabel id="serviceLabel" runat="server"></gw:StyledLabel></td>
											<td>
												<gw:StyledDropDownList id="servicesDropDown" runat="server" CssClass="bodyReg" Action="None" AutoPostBack="True"></gw:StyledDropDownList>
												<asp:TextBox id="Textbox1" runat="server" Visible="False"></asp:TextBox>
											</td>
										</tr>
										<tr>
											<td><gw:StyledLabel id="destinationLabel" runat="server"></gw:StyledLabel></td>
											<td>
												<asp:TextBox id="destinationTextbox" runat="server" CssClass="bodyReg" Width="300px"></asp:TextBox>
												<asp:CustomValidator id="destinationValidator" runat="server" EnableClientScript="False" Display="Dynamic" CssClass="bodyError"></asp:CustomValidator>
											</td>
										</tr>
										<tr>
											<td><gw:StyledLabel id="exampleLabel" runat="server"></gw:StyledLabel></td>
											<td><gw:StyledLabel id="exampleTextLabel" runat="server" Type="smallReg"></gw:StyledLabel></td>
										</tr>
										<tr>
											<td><gw:StyledLabel id="fileLabel" runat="server"></gw:StyledLabel></td>
											<td>
												<asp:CheckBox id="isFileCheckBox" runat="server"></asp:CheckBox>
												<gw:StyledLabel id="documentLabel" runat="server"></gw:StyledLabel>
											</td>
										</tr>
									</table>
									<gw:Spacer id="Spacer5" runat="server" Height="6px"></gw:Spacer>
									<gw:ButtonContainer id="addButtonContainer" runat="server" Align="Left">
										<gw:StyledButton id="addButton" runat="server" OnClick="OnClickAddDestination"></gw:StyledButton>
										<gw:StyledButton id="clearButton" runat="server" Action="JavaScript" JavaScript="document.forms[0].reset()"></gw:StyledButton>
									</gw:ButtonContainer>
									<gw:ButtonContainer id="buttonContainer" runat="server" Visible="False"></gw:ButtonContainer>
								</gw:BoundBox_Body>
							</gw:BoundBox>
							<gw:Spacer id="Spacer6" runat="server" Height="6px"></gw:Spacer>
							<%-- Destinations --%>
							<gw:BoundBox id="gridBoundBox" runat="server" Width="100%">
								<gw:BoundBox_Head id="gridBoundBoxHeader" runat="server"></gw:BoundBox_Head>
								<gw:BoundBox_Body id="gridBoundboxBody" runat="server">
									<asp:CustomValidator id="gridValidator" runat="server" EnableClientScript="False" Display="None"></asp:CustomValidator>
									<asp:DataGrid id="namedLocationGrid" runat="server" DataSource='<%# NamedLocations %>' AutoGenerateColumns="False"
										AllowSorting="True" Width="100%" CellPadding="3" CssClass="bodyReg">
										<HeaderStyle CssClass="bodyBold"></HeaderStyle>
										<Columns>
											<asp:BoundColumn DataField="DisplayName" SortExpression="DisplayName" ReadOnly="True"></asp:BoundColumn>
											<asp:TemplateColumn>
												<ItemTemplate>
													<gw:StyledLabel id="applicationNameLabel" runat="server"></gw:StyledLabel>
													<uc:ServiceDropDownList id="gridServiceDropdownList" runat="server" Visible="False"></uc:ServiceDropDownList>
												</ItemTemplate>
											</asp:TemplateColumn>
											<asp:BoundColumn DataField="ServiceName" SortExpression="ServiceName" ReadOnly="True"></asp:BoundColumn>
											<asp:BoundColumn DataField="Location"></asp:BoundColumn>
											<asp:TemplateColumn>
												<ItemTemplate>
													<gw:StyledLabel id="isFileAnswerLabel" runat="server"></gw:StyledLabel>
													<gw:StyledDropDownList id="typeDropdownList" runat="server" CssClass="bodyReg" Action="None" Visible="False"></gw:StyledDropDownList>
												</ItemTemplate>
											</asp:TemplateColumn>
											<asp:EditCommandColumn ButtonType="LinkButton"></asp:EditCommandColumn>
											<asp:TemplateColumn>
												<ItemTemplate>
													<asp:LinkButton id="DeleteButtonId" runat="server" CommandName="Delete"></asp:LinkButton>
												</ItemTemplate>
											</asp:TemplateColumn>
										</Columns>
									</asp:DataGrid>
								</gw:BoundBox_Body>
							</gw:BoundBox>
							<gw:Spacer id="Spacer10" runat="server" Height="6px"></gw:Spacer>
							<gw:Seperator id="Seperator2" runat="server"></gw:Seperator>
							<gw:Spacer id="Spacer13" runat="server" Height="6px"></gw:Spacer>
						</gw:BoundBox_Body>
					</gw:BoundBox>
					<gw:Spacer id="Spacer16" runat="server" Height="6px"></gw:Spacer>
				</gw:PageLayout_Body>
				<gw:PageLayout_Foot id="pageLayout_Foot" runat="server"></gw:PageLayout_Foot>
			</gw:PageLayout>
			<gw:Spacer id="Spacer17" runat="server" Height="1px"></gw:Spacer>
			<asp:Literal id="javaLiteral" runat="server"></asp:Literal>
			<script type="text/javascript"><%= js_data %></script>
		</form>
	</body>
</html>
