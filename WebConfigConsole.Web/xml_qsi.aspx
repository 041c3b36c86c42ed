<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="src/xml_qsi.aspx.cs" Inherits="WebConfigConsole.Web.QSI" %>
