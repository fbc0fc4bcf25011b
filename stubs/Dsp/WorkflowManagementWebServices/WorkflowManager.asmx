<%-- Stand-in for the DSP back-end server: sign-in check and workflows (stubs/Dsp/src/WorkflowServices.cs) --%>
<%@ WebService Language="C#" Class="MivaLix.DspStandIn.WorkflowManagerService" %>
