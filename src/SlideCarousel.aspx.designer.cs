namespace WebSlideProjector
{
    public partial class SlideCarousel
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlTitle Title1;
        protected global::System.Web.UI.HtmlControls.HtmlLink Link1;
        protected global::System.Web.UI.HtmlControls.HtmlLink Link2;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.ImageButton SlideShowButton;
        protected global::System.Web.UI.WebControls.Panel SlideCarouselPanel;
        protected global::System.Web.UI.WebControls.LoginView LoginView1;
        protected global::System.Web.UI.WebControls.LoginName LoginName1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TitleSpan;
        protected global::System.Web.UI.WebControls.Panel WebFileManagePanel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl SlideFileExt;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl SlideFileMaxSize;
        protected global::IZ.WebFileManager.FileManager WebFileManager1;
    }
}
