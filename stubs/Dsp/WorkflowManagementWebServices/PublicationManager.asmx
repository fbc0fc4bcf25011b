<%-- Stand-in for the DSP back-end server: publications and their scan templates (stubs/Dsp/src/WorkflowServices.cs) --%>
<%@ WebService Language="C#" Class="MivaLix.DspStandIn.PublicationManagerService" %>
