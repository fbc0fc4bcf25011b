<%-- Stand-in for the DSP back-end server: browsing the repositories (stubs/Dsp/src/RepositoryServices.cs) --%>
<%@ WebService Language="C#" Class="MivaLix.DspStandIn.RegisteredServiceAPIService" %>
