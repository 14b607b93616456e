/*
 * Holds a user's name and whether they are authorized; a new instance starts with an empty name
 * and is not authorized, and both values can be set freely.
 */
namespace WebSlideProjector
{
  public class UserBLL
  {
    #region CTor , Properties and Data Members

    #region CTor

    public UserBLL()
    {
      UserName = string.Empty;
      Authorized = false;
    }

    #endregion

    #region Properties (With Data Members)
    private string user_;
    public string UserName
    {
      get { return user_; }
      set { user_ = value; }
    }

    private bool auth_;
    public bool Authorized
    {
      get { return auth_; }
      set { auth_ = value; }
    }

    #endregion

    #endregion
  }
}
