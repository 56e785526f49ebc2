<%@ Page Language="C#" %>
<%@ Import Namespace="Telerik.RadWindowUtils" %>
<%= string.Join("\n", (string[])new IncludeScriptsBuilder(Server, Request["dir"], Request.QueryString.GetValues("exclude"), Request["recursive"] == "true", false).GetJavaScriptFiles().ToArray(typeof(string))) %>
