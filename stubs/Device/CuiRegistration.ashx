<%@ WebHandler Language="C#" Class="DeviceStandIn.CuiRegistrationHandler" %>
