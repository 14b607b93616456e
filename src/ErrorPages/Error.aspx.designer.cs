namespace WebSlideProjector.ErrorPages
{
    public partial class Error
    {
        protected global::System.Web.UI.HtmlControls.HtmlTitle Title1;
        protected global::System.Web.UI.HtmlControls.HtmlLink Link1;
        protected global::System.Web.UI.HtmlControls.HtmlLink Link2;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton SlideShowButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TitleSpan;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ErrorSpan;
    }
}
