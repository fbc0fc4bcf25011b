<%@ WebHandler Language="C#" Class="DeviceStandIn.TemplateManagementHandler" %>
