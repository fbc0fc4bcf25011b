<%@ Control Language="C#" AutoEventWireup="false" Inherits="Obrefen.MivaLix.PluginApp.Web.ServiceDropDownList" %>
<asp:DropDownList id="serviceDropdownList" runat="server" CssClass="bodyReg"></asp:DropDownList>
