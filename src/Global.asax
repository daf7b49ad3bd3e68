<%@ Application Codebehind="Global.asax.cs" Inherits="Stemplingsur_Weblogg.Global" Language="C#" %>
