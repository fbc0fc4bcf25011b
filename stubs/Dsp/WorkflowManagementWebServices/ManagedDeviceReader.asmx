<%-- Stand-in for the DSP back-end server: the configured devices (stubs/Dsp/src/RegistryServices.cs) --%>
<%@ WebService Language="C#" Class="MivaLix.DspStandIn.ManagedDeviceReaderService" %>
