<%-- Stand-in for the DSP back-end server: starts its scan inbox (stubs/Dsp/src/WorkflowServices.cs, Inbox.cs) --%>
<%@ Application Language="C#" Inherits="MivaLix.DspStandIn.Global" %>
