/*
 * Handles sign-in for the slide carousel when AppSettings.SlideCarouselLoginMode is on, and sends
 * visitors to Default.aspx when it is off. A first visit tries to restore the user from an
 * existing forms authentication cookie. Otherwise FormsAuthentication checks the Login control's
 * credentials and, on success, a persistent ticket cookie is written and the user redirected. Both
 * paths put a UserBLL marked Authorized into Session["User"], which SlideCarousel checks.
 */
using System;
using System.Web;
using WebSlideProjector.Configuration;

namespace WebSlideProjector
{
    public partial class Login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Clearing the user on every load means that opening this page signs the session out
            // until a login succeeds.
            Session["User"] = null;
            if (!AppSettings.SlideCarouselLoginMode)
            {
                // Redirect without a second argument ends the response, so nothing below runs when
                // login mode is off.
                Response.Redirect("~/Default.aspx");
            }
            if (!Page.IsPostBack)
            {
                this.Title = string.Format("{0} - {1}: Slide Carousel Login", AppSettings.AssemblyName, AppSettings.AssemblyVersion);
                tryAutoLogin();
            }
        }

        #region Login1 EventHandlers
        protected void Login1_Authenticate(object sender, System.Web.UI.WebControls.AuthenticateEventArgs e)
        {
            string userName = Login1.UserName;
            string password = Login1.Password;
            // Authenticate checks the name and password against the credentials in the forms
            // authentication configuration.
            if (System.Web.Security.FormsAuthentication.Authenticate(userName, password))
            {
                int expirationInMinutes = AppSettings.CookieExpireInMinutes;
                generateAuthenticationCookie(expirationInMinutes, userName);
                Session["User"] = new UserBLL { UserName = userName, Authorized = true };
                // The cookie made above lasts beyond the user's session; RedirectFromLoginPage would replace it with one of its own.
                Response.Redirect(System.Web.Security.FormsAuthentication.GetRedirectUrl(userName, true), false);
            }
            else
            {
                Response.Write("Invalid login details. Please try again.");
            }
        }
        #endregion

        private void generateAuthenticationCookie(int expirationInMinutes, string userName)
        {
            // The ticket and the cookie share this expiry; with CookieExpireInMinutes of 60, both
            // end an hour from now.
            DateTime expirationTime = DateTime.Now.AddMinutes(expirationInMinutes);
            var authenticationTicket = new System.Web.Security.FormsAuthenticationTicket(
                2,
                userName,
                DateTime.Now,
                expirationTime,
                true,
                string.Empty,
                System.Web.Security.FormsAuthentication.FormsCookiePath
            );

            string encryptedTicket = System.Web.Security.FormsAuthentication.Encrypt(authenticationTicket);

            HttpCookie authenticationCookie = new HttpCookie(System.Web.Security.FormsAuthentication.FormsCookieName, encryptedTicket);

            authenticationCookie.Expires = authenticationTicket.Expiration;
            authenticationCookie.Path = System.Web.Security.FormsAuthentication.FormsCookiePath;

            // Removing any cookie of the same name already in the response means the browser
            // receives only this one.
            System.Web.HttpContext.Current.Response.Cookies.Remove(System.Web.Security.FormsAuthentication.FormsCookieName);

            System.Web.HttpContext.Current.Response.Cookies.Add(authenticationCookie);
        }

        private bool tryAutoLogin()
        {
            var authenticationCookie = System.Web.HttpContext.Current.Request.Cookies.Get(System.Web.Security.FormsAuthentication.FormsCookieName);
            // Only a cookie that decrypts to a ticket with a non-empty name restores the user.
            if (null != authenticationCookie && null != System.Web.Security.FormsAuthentication.Decrypt(authenticationCookie.Value))
            {
                var authenticationTicket = System.Web.Security.FormsAuthentication.Decrypt(authenticationCookie.Value);
                if (authenticationTicket.Name.Length > 0)
                {
                    try
                    {
                        var userName = authenticationTicket.Name;
                        Session["User"] = new UserBLL { UserName = userName, Authorized = true };
                        // RedirectFromLoginPage writes its own persistent forms cookie and
                        // redirects to the return URL; a failure here is swallowed, and the login
                        // form is shown instead.
                        System.Web.Security.FormsAuthentication.RedirectFromLoginPage(userName, true);
                        return true;
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }
            }
            return false;
        }
    }
}
