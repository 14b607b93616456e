/*
 * Keeps each user's slide show settings in session state, carries them between sessions in the
 * "SlideShowSettings" cookie, and logs unhandled application errors to an event log. Session_Start
 * loads the settings from the cookie when its version matches the running assembly version;
 * otherwise it loads AppSettings defaults and writes a fresh cookie. SettingsCookie turns the
 * session values back into that cookie, and Session_End writes it when a request is still present.
 * Cookie keys and session keys have different names, so Session_Start and SettingsCookie must be
 * changed together.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using WebSlideProjector.Configuration;
using WebSlideProjector.EventLogs;
using WebSlideProjector.Extensions;

namespace WebSlideProjector
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {

        }

        protected void Session_Start(object sender, EventArgs e)
        {
            // A cookie is reused only when its Version equals AppSettings.AssemblyVersion; a
            // cookie with no Version entry is read as it stands.
            if (null != Request.Cookies["SlideShowSettings"])
            {
                bool removeCookie = false;
                if (null != Request.Cookies["SlideShowSettings"]["Version"])
                {
                    var version = Request.Cookies["SlideShowSettings"]["Version"];
                    if (0 != string.Compare(AppSettings.AssemblyVersion, version))
                    {
                        // Must remove old cookies with different AssemblyVersion
                        var cookie = new HttpCookie("SlideShowSettings");
                        cookie.Expires = DateTime.Now.AddDays(-1d); // To delete a cookie from a client's machine, set its Expires value before the present date and time
                        Response.Cookies.Add(cookie);
                        removeCookie = true;
                    }
                }
                if (!removeCookie)
                {
                    // Each setting falls back to its AppSettings default on its own, so a cookie
                    // that lacks one key still supplies the others; values taken from the cookie
                    // are strings.
                    Session["SlideShowIntervalSeconds"] = null != Request.Cookies["SlideShowSettings"]["IntervalSeconds"] ? Request.Cookies["SlideShowSettings"]["IntervalSeconds"] : AppSettings.SlideShowIntervalSeconds;
                    Session["SlideShowRefreshMinutes"] = null != Request.Cookies["SlideShowSettings"]["RefreshMinutes"] ? Request.Cookies["SlideShowSettings"]["RefreshMinutes"] : AppSettings.SlideShowRefreshMinutes;
                    Session["SlideShowTransistionSpeedMilliSeconds"] = null != Request.Cookies["SlideShowSettings"]["TransistionMilliSeconds"] ? Request.Cookies["SlideShowSettings"]["TransistionMilliSeconds"] : AppSettings.SlideShowTransistionSpeedMilliSeconds;
                    Session["SlideShowMaxImageSizeKB"] = null != Request.Cookies["SlideShowSettings"]["MaxImageSizeKB"] ? Request.Cookies["SlideShowSettings"]["MaxImageSizeKB"] : AppSettings.SlideShowMaxImageSizeKB;
                    Session["SlideShowRandomModeRBL"] = null != Request.Cookies["SlideShowSettings"]["RandomMode"] ? Request.Cookies["SlideShowSettings"]["RandomMode"] : AppSettings.SlideShowRandomMode;
                    Session["SlideShowControlsModeRBL"] = null != Request.Cookies["SlideShowSettings"]["ControlsMode"] ? Request.Cookies["SlideShowSettings"]["ControlsMode"] : AppSettings.SlideShowControlsMode;
                    Session["SlideShowMouseCursorModeRBL"] = null != Request.Cookies["SlideShowSettings"]["MouseCursorMode"] ? Request.Cookies["SlideShowSettings"]["MouseCursorMode"] : AppSettings.SlideShowMouseCursorMode;
                }
                else
                {
                    // The stale-cookie branch restores every default, the folder included, then
                    // writes a cookie with the current version for the next session to read.
                    Session["SlideShowFolder"] = AppSettings.SlideShowFolder;
                    Session["SlideShowIntervalSeconds"] = AppSettings.SlideShowIntervalSeconds;
                    Session["SlideShowRefreshMinutes"] = AppSettings.SlideShowRefreshMinutes;
                    Session["SlideShowTransistionSpeedMilliSeconds"] = AppSettings.SlideShowTransistionSpeedMilliSeconds;
                    Session["SlideShowMaxImageSizeKB"] = AppSettings.SlideShowMaxImageSizeKB;
                    Session["SlideShowRandomModeRBL"] = AppSettings.SlideShowRandomMode;
                    Session["SlideShowControlsModeRBL"] = AppSettings.SlideShowControlsMode;
                    Session["SlideShowMouseCursorModeRBL"] = AppSettings.SlideShowMouseCursorMode;

                    Response.Cookies.Add(SettingsCookie(Session));
                }
            }
            else    // no cookie exists
            {
                // With no cookie, the session starts from AppSettings and a cookie is written for
                // the next session.
                Session["SlideShowFolder"] = AppSettings.SlideShowFolder;
                Session["SlideShowIntervalSeconds"] = AppSettings.SlideShowIntervalSeconds;
                Session["SlideShowRefreshMinutes"] = AppSettings.SlideShowRefreshMinutes;
                Session["SlideShowTransistionSpeedMilliSeconds"] = AppSettings.SlideShowTransistionSpeedMilliSeconds;
                Session["SlideShowMaxImageSizeKB"] = AppSettings.SlideShowMaxImageSizeKB;
                Session["SlideShowRandomModeRBL"] = AppSettings.SlideShowRandomMode;
                Session["SlideShowControlsModeRBL"] = AppSettings.SlideShowControlsMode;
                Session["SlideShowMouseCursorModeRBL"] = AppSettings.SlideShowMouseCursorMode;

                Response.Cookies.Add(SettingsCookie(Session));
            }
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {
            // Builds a text message from the last error, using the request URL when a context
            // exists and the label "Application_Error" otherwise. It clears the error so ASP.NET
            // does not go on to its default error response, then writes the message to the event
            // log.
            Exception exception = Server.GetLastError();

            if (null != exception)
            {
                HttpContext context = HttpContext.Current;
                string url = context != null ? context.Request.Url.ToString() : "Application_Error";
                string errorMessageString = exception.ToErrorMessageString(url, MethodInfo.GetCurrentMethod().Name);
                Server.ClearError();
                var eventLog = new WebEventLog();
                eventLog.LogError(errorMessageString);
            }
        }

        protected void Session_End(object sender, EventArgs e)
        {
            // A session that times out ends without a request, so there is no response to write to.
            if (null != HttpContext.Current)
            {
                // Stores the settings the session holds at its end, kept for one day by
                // SettingsCookie.
                HttpContext.Current.Response.Cookies.Add(SettingsCookie(Session));
            }
        }

        // The session's slide show settings as the cookie that Session_Start reads in the next session.
        public static HttpCookie SettingsCookie(HttpSessionState session)
        {
            var cookie = new HttpCookie("SlideShowSettings");
            cookie["Version"] = AppSettings.AssemblyVersion;
            // ToString is called on every session value, so all seven slide show entries must be
            // set; each Session_Start branch that calls this sets them first. The folder is not
            // stored.
            cookie["IntervalSeconds"] = session["SlideShowIntervalSeconds"].ToString();
            cookie["RefreshMinutes"] = session["SlideShowRefreshMinutes"].ToString();
            cookie["TransistionMilliSeconds"] = session["SlideShowTransistionSpeedMilliSeconds"].ToString();
            cookie["MaxImageSizeKB"] = session["SlideShowMaxImageSizeKB"].ToString();
            cookie["RandomMode"] = session["SlideShowRandomModeRBL"].ToString();
            cookie["ControlsMode"] = session["SlideShowControlsModeRBL"].ToString();
            cookie["MouseCursorMode"] = session["SlideShowMouseCursorModeRBL"].ToString();
            // The cookie expires one day after it is written, so settings not rewritten within a
            // day fall back to defaults at the next session start.
            cookie.Expires = DateTime.Now.AddDays(1d);
            return cookie;
        }

        protected void Application_End(object sender, EventArgs e)
        {

        }
    }
}
