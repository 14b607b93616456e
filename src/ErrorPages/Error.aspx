<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Error.aspx.cs" Inherits="WebSlideProjector.ErrorPages.Error" %>
<!DOCTYPE html>
<html>
<head runat="server">
  <title id="Title1" runat="server"></title>
  <link id="Link1" runat="server" rel="stylesheet" type="text/css" href="~/Styles/Site.css" />
  <link id="Link2" runat="server" rel="stylesheet" type="text/css" href="~/Styles/Buttons.css" />
</head>
<body>
  <form id="form1" runat="server">
    <asp:ImageButton ID="SlideShowButton" runat="server" CssClass="button" ImageUrl="~/Images/SlideShow.png" AlternateText="Slide Show" ToolTip="Back to the slide show" OnClick="SlideShowButton_Click" />
    <h1><span id="TitleSpan" runat="server"></span></h1>
    <div><span id="ErrorSpan" runat="server"></span></div>
  </form>
</body>
</html>
