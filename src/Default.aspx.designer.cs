namespace WebSlideProjector
{
  public partial class _Default
  {
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

    protected global::System.Web.UI.HtmlControls.HtmlTitle Title1;

    protected global::System.Web.UI.HtmlControls.HtmlLink Link1;

    protected global::System.Web.UI.HtmlControls.HtmlLink Link2;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.Timer timerSlidesRefresh;

    protected global::System.Web.UI.WebControls.ImageButton ProjectorSetupButton;

    protected global::System.Web.UI.WebControls.ImageButton SlideCarouselButton;

    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hiddenSlidesJSON;

    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hiddenSlidesTransistionMode;
  }
}
