// Stand-in for the DotNetSources.Web.UI.Buttons library, written from its callers in
// src/SlideCarousel.aspx.cs: MessageBox.Show puts the message into a browser message box
// (alert) that opens when the page being rendered is loaded.
using System.Web;
using System.Web.UI;

namespace DotNetSources.Web.UI.Buttons
{
    /// <summary>The base class of a page that shows message boxes.</summary>
    public class BoxContextPage : Page
    {
    }

    public class Popup
    {
        public enum Icon { Alert, Info }
    }

    public static class MessageBox
    {
        public static void Show(string message, Popup.Icon icon)
        {
            var page = (BoxContextPage)HttpContext.Current.Handler;
            string script = string.Format("alert(\"{0}\");", HttpUtility.JavaScriptStringEncode(message));
            page.ClientScript.RegisterStartupScript(typeof(MessageBox), icon + message, script, true);
        }
    }
}
