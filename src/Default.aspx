<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="WebSlideProjector._Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
  <title id="Title1" runat="server"></title>
  <link id="Link1" runat="server" rel="stylesheet" type="text/css" href="~/Styles/Site.css" />
  <link id="Link2" runat="server" rel="stylesheet" type="text/css" href="~/Styles/Buttons.css" />
</head>
<body class="slideshow">
  <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:Timer ID="timerSlidesRefresh" runat="server" OnTick="SlidesRefresh_Tick" />
    <div id="controls">
      <asp:ImageButton ID="ProjectorSetupButton" runat="server" CssClass="button" ImageUrl="~/Images/Setup.png" AlternateText="Projector Setup" ToolTip="Projector Setup" OnClick="ProjectorSetupButton_Click" />
      <asp:ImageButton ID="SlideCarouselButton" runat="server" CssClass="button" ImageUrl="~/Images/Carousel.png" AlternateText="Slide Carousel" ToolTip="Slide Carousel" OnClick="SlideCarouselButton_Click" />
    </div>
    <input type="hidden" id="hiddenSlidesJSON" runat="server" />
    <input type="hidden" id="hiddenSlidesTransistionMode" runat="server" />
    <div id="show" data-interval="<%: Session["SlideShowIntervalSeconds"] %>" data-speed="<%: Session["SlideShowTransistionSpeedMilliSeconds"] %>"
      data-random="<%: Session["SlideShowRandomModeRBL"] %>" data-controls="<%: Session["SlideShowControlsModeRBL"] %>" data-cursor="<%: Session["SlideShowMouseCursorModeRBL"] %>">
      <img class="slide" alt="" /><img class="slide" alt="" />
    </div>
  </form>
  <script type="text/javascript">
    (function () {
      var settings = document.getElementById('show').dataset, images = document.querySelectorAll('img.slide');
      var slides = JSON.parse(document.getElementById('hiddenSlidesJSON').value || '[]');
      var mode = +document.getElementById('hiddenSlidesTransistionMode').value;
      var speed = settings.speed + 'ms', turn = 0, index = -1;
      // The style each transition mode (1 to 7) starts the incoming slide from.
      var from = ['', 'opacity:0', 'transform:translateX(100%)', 'transform:translateY(-100%)', 'transform:scale(0)',
        'transform:rotate(180deg) scale(0)', 'transform:translateX(-100%)', 'opacity:0;transform:scale(3)'];
      document.getElementById('controls').style.display = settings.controls == 'true' ? '' : 'none';
      document.body.style.cursor = settings.cursor == 'true' ? '' : 'none';
      function next() {
        if (!slides.length) return;
        // In random mode any slide but the current one comes next.
        index = settings.random == 'true' && slides.length > 1
          ? (index + 1 + Math.floor(Math.random() * (slides.length - 1))) % slides.length : (index + 1) % slides.length;
        var image = images[turn ^= 1], old = images[turn ^ 1];
        image.onload = function () {
          old.style.zIndex = 1;
          image.style.cssText = 'z-index:2;' + from[mode];
          image.offsetWidth;
          image.style.cssText = 'z-index:2;transition:opacity ' + speed + ',transform ' + speed;
        };
        image.src = slides[index].image;
        image.alt = image.title = slides[index].title;
      }
      next();
      setInterval(next, settings.interval * 1000);
    })();
  </script>
</body>
</html>
