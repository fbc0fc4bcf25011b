<%-- Stand-in for the DSP back-end server: deleting workflows (stubs/Dsp/src/WorkflowServices.cs) --%>
<%@ WebService Language="C#" Class="MivaLix.DspStandIn.DSPAdminService" %>
