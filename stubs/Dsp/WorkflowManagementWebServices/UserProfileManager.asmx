<%-- Stand-in for the DSP back-end server: the users' repository credentials (stubs/Dsp/src/RepositoryServices.cs) --%>
<%@ WebService Language="C#" Class="MivaLix.DspStandIn.UserProfileManagerService" %>
