<%@ Application Codebehind="src\Global.asax.cs" Inherits="ws_api.WebApiApplication" Language="C#" %>
