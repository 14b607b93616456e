<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="WebSlideProjector.Login" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
  <title id="Title1" runat="server"></title>
  <link id="Link1" runat="server" rel="stylesheet" type="text/css" href="~/Styles/Site.css" />
  <link id="Link2" runat="server" rel="stylesheet" type="text/css" href="~/Styles/Buttons.css" />
</head>
<body>
  <form id="form1" runat="server">
    <asp:Login ID="Login1" runat="server" TitleText="Slide Carousel Login" DisplayRememberMe="false" OnAuthenticate="Login1_Authenticate" />
  </form>
</body>
</html>
