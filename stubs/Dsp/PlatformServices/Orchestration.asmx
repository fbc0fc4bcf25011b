<%-- Stand-in for the DSP back-end server: running jobs (stubs/Dsp/src/WorkflowServices.cs) --%>
<%@ WebService Language="C#" Class="MivaLix.DspStandIn.OrchestrationService" %>
