/*
 * Builds the slide show page: on each load it scans the slide folder for files with allowed
 * extensions, turns them into absolute URLs and puts them as JSON in a hidden field, along with a
 * randomly chosen transition mode. A timer whose interval comes from the session's refresh minutes
 * posts back to rebuild that JSON, so added or removed slides show up. Two image buttons redirect
 * to the projector setup page or to the slide carousel, going through the login page first when
 * carousel login mode is on. Errors while listing slides are written to the response and to the
 * event log, and unhandled page errors redirect to the shared error page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using WebSlideProjector.Configuration;
using WebSlideProjector.GetFiles;
using WebSlideProjector.Extensions;
using WebSlideProjector.EventLogs;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using System.IO;
using System.Web.Script.Serialization;

namespace WebSlideProjector
{
  public partial class _Default : System.Web.UI.Page
  {

    protected string SlideShowPath
    {
      get
      {
        // Maps the configured virtual folder to its physical path on each access; its length is
        // later used to cut that prefix off every file found.
        return this.Context.Server.MapPath( AppSettings.SlideShowFolder );
      }
    }

    protected void Page_Load( object sender, EventArgs e )
    {
      this.hiddenSlidesJSON.Value = getSlidesJSONString();
      // The session value is in minutes while the timer expects milliseconds, e.g. 5 minutes gives
      // 5 * 1000 * 60 = 300000.
      this.timerSlidesRefresh.Interval = Convert.ToInt32( Session["SlideShowRefreshMinutes"] ) * 1000 * 60;
      // Reads the previous mode from the hidden field before overwriting it, so the new mode can
      // be chosen to differ from the last one.
      this.hiddenSlidesTransistionMode.Value = getRandomSlideTransition();

      if( !this.Page.IsPostBack )
      {
        this.Title = string.Format( "{0} - {1}", AppSettings.AssemblyName, AppSettings.AssemblyVersion );
      }
    }
    protected override void OnInit( EventArgs e )
    {
      // Wires the Error handler before the base initialization runs.
      InitializeComponent();
      base.OnInit( e );
    }
    private void InitializeComponent()
    {
      this.Error += new EventHandler( this.SlideShow_Error );
    }

    protected void SlideShow_Error( object sender, EventArgs e )
    {
      Response.Redirect( "~/ErrorPages/Error.aspx", true );
    }
    protected class SlideShowImage
    {
      private string image_;
      public string image { get { return image_; } set { image_ = value; } }

      private string title_;
      public string title { get { return title_; } set { title_ = value; } }

    }

    private string getSlidesJSONString()
    {
      string retVal = "";
      string[] files;
      try
      {
        HashSet<string> hsExtensions = AppSettings.SlideShowFileExtensionSet;
        HashSet<string> hsExemptFolders = AppSettings.SlideShowExemptFolders;

        // Exempt folders are skipped during the recursive walk, and then only files whose
        // extension, dot included, is in the configured set remain.
        files = FileHelper.GetFilesRecursive( SlideShowPath, hsExemptFolders )
                          .Where( f => hsExtensions.Contains( Path.GetExtension( f ) ) )
                          .ToArray();

        List<SlideShowImage> slideShowFiles = new List<SlideShowImage>();

         int slideShowPathLength = SlideShowPath.Length;
         char[] TrimChars = { '\\', '/' };
         foreach( string file in files )
        {
          //This section of code converts the file names found under the slide show folder
          //to paths that can be accessed throughout that network.
          //****************************
          // Start of a path converison
          var item = file.Substring( slideShowPathLength );
          // Example: with slide path C:\Slides and file C:\Slides\Team\a.jpg, the cut leaves
          // \Team\a.jpg, trimming gives Team\a.jpg and the replace gives Team/a.jpg.
          item = item.TrimStart( TrimChars );
          item = item.Replace( "\\", "/" );
          var itemPath = AppSettings.SlideShowFolder + "/" + item;

          string urlPath = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Authority + HttpContext.Current.Request.ApplicationPath;

          // Trimming keeps a root application path of / from producing a double slash before the
          // folder and relative path are appended.
          urlPath = urlPath.TrimEnd( '/', ' ' );

          urlPath = urlPath + "/" + itemPath;
          // End of a path converison
          //****************************
          if( Uri.IsWellFormedUriString( urlPath, UriKind.Absolute ) )
          {
            // Files whose URL is not well-formed are dropped silently; the title keeps the path
            // relative to the slide folder.
            slideShowFiles.Add( new SlideShowImage() { image = urlPath, title = item } );
          }
        }

        retVal = slideShowFiles.ToJSON();

      }
      catch( Exception error )
      {
        // On failure the error HTML is written straight into the response and logged, and the
        // empty string is returned, which leaves the hidden field empty.
        HttpContext ctx = HttpContext.Current;

        string info = ctx.Request.Url.ToString();
        info += ": _Default.getSlidesJSONString()";
        string message = error.ToErrorMessageHTML();
        ctx.Response.Write( message );

        WebEventLog log = new WebEventLog();
        log.LogException( error, info );
      }
      return retVal;
    }

    private string getRandomSlideTransition()
    {
      int currentTransitionMode = 0;
      int randomStart = 1;
      int randomEnd = 7;
      // A blank or non-numeric field, as on the first load, keeps the default range; Random.Next
      // excludes its upper bound, so that range yields 1 to 6.
      if( Int32.TryParse( hiddenSlidesTransistionMode.Value, out currentTransitionMode ) )
      {
        switch( currentTransitionMode )
        {
          case 0: break;
          case 1: case 2: case 3: case 4:
            // Modes 1 to 4 pick above the current one, e.g. 3 gives Next(4, 7), so 4, 5 or 6.
            randomStart = currentTransitionMode + 1;
            break;
          case 5: case 6: case 7:
            // Modes 5 to 7 pick below it, e.g. 6 gives Next(1, 5), so 1 to 4.
            randomEnd = currentTransitionMode - 1;
            break;
        }
      }

      Random random = new Random();
      currentTransitionMode = random.Next( randomStart, randomEnd );
      return currentTransitionMode.ToString();
    }


    /// <summary>
    /// Runs on each timer postback to pick up slides added or removed since the last scan.
    /// </summary>
    protected void SlidesRefresh_Tick( object sender, EventArgs e )
    {
      try
      {
        this.hiddenSlidesJSON.Value = getSlidesJSONString();
      }
      catch( Exception error )
      {
        HttpContext ctx = HttpContext.Current;

        string info = ctx.Request.Url.ToString();
        info += ": _Default.SlidesRefresh_Tick()";
        string message = error.ToErrorMessageHTML();
        ctx.Response.Write( message );

        WebEventLog log = new WebEventLog();
        log.LogException( error, info );
      }
    }

    protected void ProjectorSetupButton_Click( object sender, ImageClickEventArgs e )
    {
      try
      {
        // Redirect ends the response by throwing ThreadAbortException, which the empty catch below
        // lets pass so it is not treated as an error.
        Response.Redirect( "~/ProjectorSetup.aspx" );
      }
      catch( ThreadAbortException )
      {
      }
      catch( Exception error )
      {
        HttpContext ctx = HttpContext.Current;
        string info = ctx.Request.Url.ToString();
        string message = error.ToErrorMessageHTML( info, MethodBase.GetCurrentMethod().Name );

        // The formatted message is handed to the error page through the session.
        Session["SiteError"] = message;

        Response.Redirect( "~/ErrorPages/Error.aspx", true );

      }
    }

    protected void SlideCarouselButton_Click( object sender, ImageClickEventArgs e )
    {
      try
      {
        // Drops any stored user before leaving; in login mode the login page is told to return to
        // the carousel afterwards.
        Session["User"] = null;
        if( AppSettings.SlideCarouselLoginMode )
        {
          Response.Redirect( "~/Login.aspx?ReturnUrl=SlideCarousel.aspx" );
        }
        else
        {
          Response.Redirect( "~/SlideCarousel.aspx" );
        }
      }
      catch( ThreadAbortException )
      {
      }
      catch( Exception error )
      {
        HttpContext ctx = HttpContext.Current;
        string info = ctx.Request.Url.ToString();
        string message = error.ToErrorMessageHTML( info, MethodBase.GetCurrentMethod().Name );

        Session["SiteError"] = message;

        Response.Redirect( "~/ErrorPages/Error.aspx", true );

      }
    }
    /// <summary>
    /// Sends the browser to the shared error page when an unhandled page exception occurs.
    /// </summary>
    protected override void OnError( EventArgs e )
    {
      Response.Redirect( "~/ErrorPages/Error.aspx", true );
      base.OnError( e );
    }

  }
}
