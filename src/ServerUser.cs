using System;
using Parse;

/// <summary>
/// The player's counters, read from and written to the Parse user.
/// </summary>
public class ServerUser {
  private ParseUser user;

  public ServerUser(ParseUser user) {
    this.user = user;
  }

  public int spins {
    get { return count("spins"); }
    set { user["spins"] = value; }
  }

  public int prizes {
    get { return count("prizes"); }
    set { user["prizes"] = value; }
  }

  public int tickets {
    get { return count("tickets"); }
    set { user["tickets"] = value; }
  }

  private int count(string key) {
    return user.ContainsKey(key) ? Convert.ToInt32(user[key]) : 0;
  }
}
