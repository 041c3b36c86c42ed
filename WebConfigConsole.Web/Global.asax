<%@ Application Codebehind="src/Global.asax.cs" Inherits="WebConfigConsole.Web.Global" Language="C#" %>
