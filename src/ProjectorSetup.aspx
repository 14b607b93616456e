<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ProjectorSetup.aspx.cs" Inherits="WebSlideProjector.ProjectorSetup" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
  <title id="Title1" runat="server"></title>
  <link id="Link1" runat="server" rel="stylesheet" type="text/css" href="~/Styles/Site.css" />
  <link id="Link2" runat="server" rel="stylesheet" type="text/css" href="~/Styles/Buttons.css" />
</head>
<body>
  <form id="form1" runat="server">
    <asp:ImageButton ID="SlideShowButton" runat="server" CssClass="button" ImageUrl="~/Images/SlideShow.png" AlternateText="Slide Show" ToolTip="Back to the slide show" OnClick="SlideShowButton_Click" />
    <h1><span id="TitleSpan" runat="server"></span></h1>
    <p><span id="MessageSpan" runat="server" class="error"></span></p>
    <table>
      <tr><td>Slide interval (seconds)</td><td><asp:TextBox ID="IntervalSecondsTextBox" runat="server" /></td></tr>
      <tr><td>Slide list refresh (minutes)</td><td><asp:TextBox ID="RefreshMinutesTextBox" runat="server" /></td></tr>
      <tr><td>Transition speed (milliseconds)</td><td><asp:TextBox ID="TransistionMilliSecondsTextBox" runat="server" /></td></tr>
      <tr><td>Random order</td><td><asp:RadioButtonList ID="RandomModeRBL" runat="server" RepeatDirection="Horizontal">
        <asp:ListItem Value="true">On</asp:ListItem><asp:ListItem Value="false">Off</asp:ListItem></asp:RadioButtonList></td></tr>
      <tr><td>Buttons</td><td><asp:RadioButtonList ID="ControlsModeRBL" runat="server" RepeatDirection="Horizontal">
        <asp:ListItem Value="true">Shown</asp:ListItem><asp:ListItem Value="false">Hidden</asp:ListItem></asp:RadioButtonList></td></tr>
      <tr><td>Mouse cursor</td><td><asp:RadioButtonList ID="MouseCursorModeRBL" runat="server" RepeatDirection="Horizontal">
        <asp:ListItem Value="true">Shown</asp:ListItem><asp:ListItem Value="false">Hidden</asp:ListItem></asp:RadioButtonList></td></tr>
    </table>
    <asp:Button ID="SaveButton" runat="server" Text="Save" OnClick="SaveButton_Click" />
  </form>
</body>
</html>
