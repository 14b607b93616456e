
namespace WebSlideProjector
{
    public partial class ProjectorSetup
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlTitle Title1;
        protected global::System.Web.UI.HtmlControls.HtmlLink Link1;
        protected global::System.Web.UI.HtmlControls.HtmlLink Link2;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton SlideShowButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TitleSpan;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl MessageSpan;
        protected global::System.Web.UI.WebControls.TextBox IntervalSecondsTextBox;
        protected global::System.Web.UI.WebControls.TextBox RefreshMinutesTextBox;
        protected global::System.Web.UI.WebControls.TextBox TransistionMilliSecondsTextBox;
        protected global::System.Web.UI.WebControls.RadioButtonList RandomModeRBL;
        protected global::System.Web.UI.WebControls.RadioButtonList ControlsModeRBL;
        protected global::System.Web.UI.WebControls.RadioButtonList MouseCursorModeRBL;
        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
