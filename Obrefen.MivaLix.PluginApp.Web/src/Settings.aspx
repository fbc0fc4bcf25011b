<%@ Page Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.Settings" %>
<%@ Register TagPrefix="gw" Namespace="Obrefen.Gardetra.WidgetsServerControls" Assembly="WidgetsServerControls" %>
<%@ Register TagPrefix="uc" TagName="Portal_Header" Src="~/Portal_Header.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title><%= dlgTitle %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</head>
	<body>
		<form id="settingsForm" method="post" runat="server">
			<gw:PageLayout id="pageLayout" runat="server" Width="100%">
				<gw:PageLayout_Head id="pageLayout_Head" runat="server" Type="NonCollapsible">
					<uc:Portal_Header id="adminHeader" runat="server"></uc:Portal_Header>
					<gw:Spacer id="Spacer" runat="server" Height="10px"></gw:Spacer>
					<gw:StyledLabel id="titleLabel" runat="server" Type="pageTitle"></gw:StyledLabel>
					<gw:Spacer id="Spacer1" runat="server" Height="6px"></gw:Spacer>
					<gw:StyledLabel id="descriptionLabel" runat="server"></gw:StyledLabel>
					<gw:Spacer id="Spacer2" runat="server" Height="6px"></gw:Spacer>
					<gw:Seperator id="Seperator2" runat="server"></gw:Seperator>
				</gw:PageLayout_Head>
				<gw:PageLayout_Body id="pageLayout_Body" runat="server">
					<gw:Spacer id="Spacer3" runat="server" Height="6px"></gw:Spacer>
					<gw:BoundBox id="bodyScroll" runat="server" Type="NonCollapsible" BoxType="NoBox">
						<gw:BoundBox_Body id="bodyScrollInner" runat="server">
							<%-- Advanced settings --%>
							<gw:BoundBox id="advSetBoundbox" runat="server" Width="100%">
								<gw:BoundBox_Head id="advSetBoundboxHeader" runat="server"></gw:BoundBox_Head>
								<gw:BoundBox_Body id="advSetBoundboxBody" runat="server">
									<gw:BoundBox id="loggingBoundbox" runat="server" Type="NonCollapsible" Width="100%">
										<gw:BoundBox_Head id="loggingBoundboxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="loggingBoundboxBody" runat="server">
											<gw:StyledLabel id="logRotationInstrLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer4" runat="server" Height="6px"></gw:Spacer>
											<asp:CheckBox id="loggingEnabledChk" runat="server" CssClass="bodyReg"></asp:CheckBox>
											<gw:Spacer id="Spacer5" runat="server" Height="6px"></gw:Spacer>
											<gw:StyledLabel id="logFileDaysLabel" runat="server"></gw:StyledLabel>
											<asp:TextBox id="txtLogFileDays" runat="server" CssClass="bodyReg" Width="50px"></asp:TextBox>
											<gw:Spacer id="Spacer6" runat="server" Height="6px"></gw:Spacer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:BoundBox id="ssUrlBoundbox" runat="server" Type="NonCollapsible" Width="100%">
										<gw:BoundBox_Head id="ssUrlBoundboxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="ssUrlBoundboxBody" runat="server">
											<gw:StyledLabel id="ssUrlInstrLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer7" runat="server" Height="6px"></gw:Spacer>
											<gw:StyledLabel id="ssUrlTextboxLabel" runat="server"></gw:StyledLabel>
											<asp:TextBox id="urlMivaLix" runat="server" CssClass="bodyReg" Width="400px"></asp:TextBox>
											<gw:Spacer id="Spacer8" runat="server" Height="6px"></gw:Spacer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:BoundBox id="logoBoundBox" runat="server" Type="NonCollapsible" Width="100%">
										<gw:BoundBox_Head id="logoBoundBoxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="logoBoundBoxBody" runat="server">
											<gw:StyledLabel id="logoInstrLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer27" runat="server" Height="6px"></gw:Spacer>
											<gw:StyledLabel id="logoLabel" runat="server"></gw:StyledLabel>
											<asp:TextBox id="logoTextBox" runat="server" CssClass="bodyReg" Width="400px"></asp:TextBox>
											<asp:Image id="logoImage" runat="server"></asp:Image>
											<gw:Spacer id="Spacer9" runat="server" Height="6px"></gw:Spacer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:ButtonContainer id="advButtonContainer" runat="server" Align="Left">
										<gw:StyledButton id="advApplyButton" runat="server"></gw:StyledButton>
									</gw:ButtonContainer>
									<gw:Spacer id="Spacer10" runat="server" Height="6px"></gw:Spacer>
								</gw:BoundBox_Body>
							</gw:BoundBox>
							<gw:Spacer id="Spacer11" runat="server" Height="6px"></gw:Spacer>
							<%-- Preferences --%>
							<gw:BoundBox id="prefBoundbox" runat="server" Width="100%">
								<gw:BoundBox_Head id="prefBoundboxHeader" runat="server"></gw:BoundBox_Head>
								<gw:BoundBox_Body id="prefBoundboxBody" runat="server">
									<gw:BoundBox id="maxPreviewsBoundbox" runat="server" Type="NonCollapsible" Width="100%">
										<gw:BoundBox_Head id="maxPreviewsBoundboxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="maxPreviewsBoundboxBody" runat="server">
											<gw:StyledLabel id="maxPreviewsInstrLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer12" runat="server" Height="6px"></gw:Spacer>
											<gw:StyledLabel id="maxPreviewsTextboxLabel" runat="server"></gw:StyledLabel>
											<asp:TextBox id="maxPreviewsTextbox" runat="server" CssClass="bodyReg" Width="50px"></asp:TextBox>
											<gw:Spacer id="Spacer13" runat="server" Height="6px"></gw:Spacer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:BoundBox id="defFormatBoundbox" runat="server" Type="NonCollapsible" Width="100%">
										<gw:BoundBox_Head id="defFormatBoundboxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="defFormatBoundboxBody" runat="server">
											<gw:StyledLabel id="defFormatInstrLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer14" runat="server" Height="6px"></gw:Spacer>
											<gw:StyledLabel id="defFormatTextboxLabel" runat="server"></gw:StyledLabel>
											<asp:ListBox id="defaultFileFormatListBox" runat="server" CssClass="bodyReg" Rows="2" SelectionMode="Single"></asp:ListBox>
											<asp:TextBox id="defFormatTextbox" runat="server" Visible="False"></asp:TextBox>
											<gw:Spacer id="Spacer15" runat="server" Height="6px"></gw:Spacer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:ButtonContainer id="prefButtonContainer" runat="server" Align="Left">
										<gw:StyledButton id="prefApplyButton" runat="server"></gw:StyledButton>
									</gw:ButtonContainer>
									<gw:Spacer id="Spacer16" runat="server" Height="6px"></gw:Spacer>
								</gw:BoundBox_Body>
							</gw:BoundBox>
							<gw:Spacer id="Spacer17" runat="server" Height="6px"></gw:Spacer>
							<%-- Security --%>
							<gw:BoundBox id="securityBoundbox" runat="server" Width="100%">
								<gw:BoundBox_Head id="securityBoundboxHeader" runat="server"></gw:BoundBox_Head>
								<gw:BoundBox_Body id="securityBoundboxBody" runat="server">
									<gw:BoundBox id="defLoginBoundbox" runat="server" Type="NonCollapsible" Width="100%">
										<gw:BoundBox_Head id="defLoginBoundboxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="defLoginBoundboxBody" runat="server">
											<gw:StyledLabel id="defLoginInstrLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer18" runat="server" Height="6px"></gw:Spacer>
											<asp:CheckBox id="defaultUserCheckBox" runat="server" CssClass="bodyReg" AutoPostBack="True"></asp:CheckBox>
											<gw:Spacer id="Spacer19" runat="server" Height="6px"></gw:Spacer>
											<table border="0" cellpadding="2" cellspacing="0">
												<tr>
													<td><gw:StyledLabel id="usernameLabel" runat="server"></gw:StyledLabel></td>
													<td><asp:TextBox id="usernameTextBox" runat="server" CssClass="bodyReg"></asp:TextBox></td>
												</tr>
												<tr>
													<td><gw:StyledLabel id="passwordLabel" runat="server"></gw:StyledLabel></td>
													<td><asp:TextBox id="passwordTextBox" runat="server" CssClass="bodyReg" TextMode="Password"></asp:TextBox></td>
												</tr>
												<tr>
													<td><gw:StyledLabel id="comfirmLabel" runat="server"></gw:StyledLabel></td>
													<td><asp:TextBox id="comfirmTextBox" runat="server" CssClass="bodyReg" TextMode="Password"></asp:TextBox></td>
												</tr>
												<tr>
													<td><gw:StyledLabel id="domainLabel" runat="server"></gw:StyledLabel></td>
													<td><asp:TextBox id="domainTextBox" runat="server" CssClass="bodyReg"></asp:TextBox></td>
												</tr>
											</table>
											<gw:Spacer id="Spacer20" runat="server" Height="6px"></gw:Spacer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:BoundBox id="certBoundbox" runat="server" Type="NonCollapsible" Width="100%">
										<gw:BoundBox_Head id="certBoundboxHeader" runat="server"></gw:BoundBox_Head>
										<gw:BoundBox_Body id="certBoundboxBody" runat="server">
											<gw:StyledLabel id="certInstrLabel" runat="server"></gw:StyledLabel>
											<gw:Spacer id="Spacer21" runat="server" Height="6px"></gw:Spacer>
											<asp:CheckBox id="securityCertificateExpirationCheckBox" runat="server" CssClass="bodyReg"></asp:CheckBox><br>
											<asp:CheckBox id="securityCertificateCACheckBox" runat="server" CssClass="bodyReg"></asp:CheckBox><br>
											<asp:CheckBox id="securityCertificateCNCheckBox" runat="server" CssClass="bodyReg"></asp:CheckBox>
											<gw:Spacer id="Spacer22" runat="server" Height="6px"></gw:Spacer>
										</gw:BoundBox_Body>
									</gw:BoundBox>
									<gw:ButtonContainer id="securityButtonContainer" runat="server" Align="Left">
										<gw:StyledButton id="securityApplyButton" runat="server"></gw:StyledButton>
									</gw:ButtonContainer>
									<gw:Spacer id="Spacer23" runat="server" Height="6px"></gw:Spacer>
								</gw:BoundBox_Body>
							</gw:BoundBox>
							<gw:BoundBox id="secuBoundbox" runat="server" Visible="False">
								<gw:BoundBox_Head id="secuirtyBoundboxHeader" runat="server"></gw:BoundBox_Head>
								<gw:BoundBox_Body id="secuirtyBoundboxBody" runat="server"></gw:BoundBox_Body>
							</gw:BoundBox>
							<gw:Spacer id="Spacer24" runat="server" Height="6px"></gw:Spacer>
						</gw:BoundBox_Body>
					</gw:BoundBox>
					<gw:Spacer id="Spacer25" runat="server" Height="6px"></gw:Spacer>
				</gw:PageLayout_Body>
				<gw:PageLayout_Foot id="pageLayout_Foot" runat="server"></gw:PageLayout_Foot>
			</gw:PageLayout>
			<gw:Spacer id="Spacer26" runat="server" Height="1px"></gw:Spacer>
			<script type="text/javascript"><%= js_data %></script>
		</form>
	</body>
</html>
