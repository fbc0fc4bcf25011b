<%-- Stand-in for the DSP back-end server: the service registry (stubs/Dsp/src/RegistryServices.cs) --%>
<%@ WebService Language="C#" Class="MivaLix.DspStandIn.ServiceRegistryReaderService" %>
