<%@ WebHandler Language="C#" Class="DeviceStandIn.ScanHandler" %>
