<%@ Application Codebehind="Global.asax.cs" Inherits="WebSlideProjector.Global" Language="C#" %>
