/*
 * Shows one error message as HTML in the page's error span and offers a button back to the slide
 * show. The message comes first from the session entry "SiteError", which SlideCarousel stores
 * before redirecting here, and is cleared once read so it shows only once. Otherwise it comes from
 * the current request's last server error, which is then cleared.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Web;
using WebSlideProjector.Configuration;
using WebSlideProjector.Extensions;

namespace WebSlideProjector.ErrorPages
{
    public partial class Error : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.TitleSpan.InnerText = string.Format("{0} - {1}: Error", AppSettings.AssemblyName, AppSettings.AssemblyVersion);
            this.Title = string.Format("{0} - {1}: Error", AppSettings.AssemblyName, AppSettings.AssemblyVersion);

            HttpContext context = HttpContext.Current;
            // Stays empty when neither source holds an error, which leaves the span blank.
            string errorMessageHtml = string.Empty;
            if (null != Session["SiteError"])
            {
                errorMessageHtml = Session["SiteError"].ToString();
                Session["SiteError"] = null;
            }
            else
            {
                Exception exception = Server.GetLastError();
                if (null != exception)
                {
                    string url = context.Request.Url.ToString();
                    errorMessageHtml = exception.ToErrorMessageHTML(url, MethodInfo.GetCurrentMethod().Name);
                    Server.ClearError();
                }
            }
            this.ErrorSpan.InnerHtml = errorMessageHtml;
        }

        #region UI events
        protected void SlideShowButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            try
            {
                // Redirect with true ends the request by throwing ThreadAbortException, which is
                // caught apart so it is not shown as an error.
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
                this.ErrorSpan.InnerHtml = errorMessageHtml;
            }
        }
        #endregion
    }
}
