<%@ WebService Language="C#" CodeBehind="src/WebConfigService.asmx.cs" Class="WebConfigConsole.Web.WebConfigService" %>
