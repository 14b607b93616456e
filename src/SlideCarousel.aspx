<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SlideCarousel.aspx.cs" Inherits="WebSlideProjector.SlideCarousel" %>
<%@ Register Assembly="IZ.WebFileManager" Namespace="IZ.WebFileManager" TagPrefix="iz" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
  <title id="Title1" runat="server"></title>
  <link id="Link1" runat="server" rel="stylesheet" type="text/css" href="~/Styles/Site.css" />
  <link id="Link2" runat="server" rel="stylesheet" type="text/css" href="~/Styles/Buttons.css" />
</head>
<body>
  <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:ImageButton ID="SlideShowButton" runat="server" CssClass="button" ImageUrl="~/Images/SlideShow.png" AlternateText="Slide Show" ToolTip="Back to the slide show" OnClick="SlideShowButton_Click" />
    <asp:Panel ID="SlideCarouselPanel" runat="server">
      <h1><span id="TitleSpan" runat="server"></span></h1>
      <p><asp:LoginView ID="LoginView1" runat="server"><LoggedInTemplate>Logged in as</LoggedInTemplate></asp:LoginView> <asp:LoginName ID="LoginName1" runat="server" /></p>
      <p>Allowed file extensions: <span id="SlideFileExt" runat="server"></span>. Maximum image size: <span id="SlideFileMaxSize" runat="server"></span> KB.</p>
      <asp:Panel ID="WebFileManagePanel" runat="server">
        <iz:FileManager ID="WebFileManager1" runat="server" OnFileUploading="WebFileManager1_FileUploading" OnFileUploaded="WebFileManager1_FileUploaded"
          OnNewFolderCreating="WebFileManager1_NewFolderCreating" OnItemRenaming="WebFileManager1_ItemRenaming" />
      </asp:Panel>
    </asp:Panel>
  </form>
</body>
</html>
