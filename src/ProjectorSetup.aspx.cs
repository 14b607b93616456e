/*
 * Code-behind of the page where a viewer edits the slide show's session settings. Page_Load fills
 * the text boxes and radio lists from the session on the first request only, so a postback keeps
 * what was typed. SaveButton_Click checks the three numbers, writes all six values to the session
 * and a cookie, then sends the browser to Default.aspx through SlideShowButton_Click. An error
 * during that redirect is stored in the session as HTML for the error page.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.UI.WebControls;
using WebSlideProjector.Configuration;
using WebSlideProjector.Extensions;

namespace WebSlideProjector
{
    public partial class ProjectorSetup : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.TitleSpan.InnerText = string.Format("{0} - {1}: Projector Setup", AppSettings.AssemblyName, AppSettings.AssemblyVersion);
                this.Title = string.Format("{0} - {1}: Projector Setup", AppSettings.AssemblyName, AppSettings.AssemblyVersion);
                // ToString throws NullReferenceException if any of these session entries is
                // absent, so the session must already hold them when this page first loads.
                this.IntervalSecondsTextBox.Text = Session["SlideShowIntervalSeconds"].ToString();
                this.RefreshMinutesTextBox.Text = Session["SlideShowRefreshMinutes"].ToString();
                this.TransistionMilliSecondsTextBox.Text = Session["SlideShowTransistionSpeedMilliSeconds"].ToString();
                this.RandomModeRBL.SelectedValue = Session["SlideShowRandomModeRBL"].ToString();
                this.ControlsModeRBL.SelectedValue = Session["SlideShowControlsModeRBL"].ToString();
                this.MouseCursorModeRBL.SelectedValue = Session["SlideShowMouseCursorModeRBL"].ToString();
            }
        }

        #region UI event handlers
        // Keeps the settings in the session and, for the next session, in the cookie that Global.Session_Start reads.
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            int value;
            foreach (TextBox textBox in new[] { IntervalSecondsTextBox, RefreshMinutesTextBox, TransistionMilliSecondsTextBox })
            {
                // Refuses text, decimals, values beyond the int range, zero and negatives, such as
                // "abc", "1.5", "0" or "-3"; nothing is saved unless all three boxes pass.
                if (!int.TryParse(textBox.Text, out value) || value <= 0)
                {
                    this.MessageSpan.InnerText = "Interval, refresh and transition must be whole numbers above 0.";
                    return;
                }
            }
            Session["SlideShowIntervalSeconds"] = IntervalSecondsTextBox.Text;
            Session["SlideShowRefreshMinutes"] = RefreshMinutesTextBox.Text;
            Session["SlideShowTransistionSpeedMilliSeconds"] = TransistionMilliSecondsTextBox.Text;
            Session["SlideShowRandomModeRBL"] = RandomModeRBL.SelectedValue;
            Session["SlideShowControlsModeRBL"] = ControlsModeRBL.SelectedValue;
            Session["SlideShowMouseCursorModeRBL"] = MouseCursorModeRBL.SelectedValue;

            Response.Cookies.Add(Global.SettingsCookie(Session));

            // The redirect handler does not read its event arguments, so null is enough here.
            SlideShowButton_Click(sender, null);
        }

        protected void SlideShowButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            try
            {
                // Redirect with endResponse true aborts the thread, so the ThreadAbortException
                // caught below is the normal outcome and is swallowed.
                Response.Redirect("~/Default.aspx", true);
            }
            catch (ThreadAbortException)
            {
                // "ignore"
            }
            catch (Exception ex)
            {
                HttpContext context = HttpContext.Current;
                string url = context.Request.Url.ToString();
                string errorMessageHtml = ex.ToErrorMessageHTML(url, MethodInfo.GetCurrentMethod().Name);
                Session["SiteError"] = errorMessageHtml;
                Response.Redirect("~/ErrorPages/Error.aspx", true);
            }
        }
        #endregion

        #region Error handling
        protected override void OnError(EventArgs e)
        {
            Response.Redirect("~/ErrorPages/Error.aspx", true);

            base.OnError(e);
        }
        #endregion
    }
}
