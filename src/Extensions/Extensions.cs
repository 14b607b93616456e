/*
 * Extension helpers that turn any object into JSON through JavaScriptSerializer and an exception
 * into error text, either as an HTML fragment for a page or as plain text for a log.
 */
using System;
using System.Web;
using System.Web.Script.Serialization;

namespace WebSlideProjector.Extensions
{
    public static class Extensions
    {
        public static string ToJSON(this object obj)
        {
            return new JavaScriptSerializer().Serialize(obj);
        }

        public static string ToErrorMessageHTML(this Exception exception)
        {
            return string.Format("<pre class=\"error\">{0}</pre>", HttpUtility.HtmlEncode(exception.ToString()));
        }

        public static string ToErrorMessageHTML(this Exception exception, string url, string methodName)
        {
            // The url and method name are encoded here and the exception by the one-argument
            // overload, so every part of the fragment is HTML-encoded.
            return string.Format("<p>{0}: {1}</p>{2}", HttpUtility.HtmlEncode(url), HttpUtility.HtmlEncode(methodName), exception.ToErrorMessageHTML());
        }

        public static string ToErrorMessageString(this Exception exception, string url, string methodName)
        {
            return string.Format("{0}: {1}{2}{3}", url, methodName, Environment.NewLine, exception);
        }
    }
}
