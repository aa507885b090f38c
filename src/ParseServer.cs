/*
 * Wraps Parse cloud calls for the game client: a device-based login, and one method per server
 * function. Each of those methods sends a parameter dictionary, turns the reply into a model
 * object and, on success, adjusts the cached ServerUser counters. setup must run before
 * authenticate because it fills the username that logIn and signUp use, and currentUser returns a
 * model only once a Parse user exists. Replies pass through ServerResponse, which turns faulted,
 * empty or mistyped results into InvalidResponseException, and ThrowIfFailed rethrows the first
 * inner exception so callers see the server's own error. ContinueOn lets callers run a
 * continuation from the JobQueue that Update drains each frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Parse;
using System.Threading.Tasks;
using System.Security.Cryptography;

public class ParseServer {
  /// <summary>
  /// Jobs scheduled through ContinueOn wait here until Update calls executeJobs.
  /// </summary>
  public JobQueue queue = new JobQueue();
  /// <summary>
  /// Set by setup from saved prefs or the device identifier; logIn and signUp both send it and
  /// derive the password from it.
  /// </summary>
  private string username;

  /// <summary>
  /// Cached model built from ParseUser.CurrentUser on first request; the claim, scan, raffle and
  /// quiz methods change its counters in place.
  /// </summary>
  private ServerUser _currentUser;
  public ParseServer() {
  }

  /*
   * Setup - called to bootstrap the server
   */
  public void setup() {
    // Must run before authenticate, otherwise the username is still unset when logging in or
    // signing up.
    username = generateSystemUsername();
  }

  /*
   * Update - called once per frame in MonoBehaviour subclasses
   */
  public void Update() {
    // Runs the queued continuations, so work scheduled with ContinueOn happens during this call.
    queue.executeJobs();
  }


  /*
   * currentUser - returns the game model for the current user
   */
  public ServerUser currentUser() {
    // Once cached, the same instance is returned even if the Parse user later changes; while
    // nobody is logged in the result is null.
    if (_currentUser != null) {
      return _currentUser;
    } else if (ParseUser.CurrentUser != null) {
      _currentUser = new ServerUser(ParseUser.CurrentUser);
      return _currentUser;
    }

    return null;
  }

  /// <summary>
  /// Picks one of three paths: an editor-only spoofed name, a fresh log-in when no Parse user is
  /// stored, or a refresh of the stored user; the returned task completes when that path does.
  /// </summary>
  public Task authenticate() {
    Debug.Log("ParseServer: authenticate()");

    // The spoof name replaces the generated username in the field, so later sign-ups and password
    // lookups use it too.
    if (MApp.instance.spoofUserName != string.Empty && Application.isEditor) {
      Debug.Log("spoofing user:" + username);
      username = MApp.instance.spoofUserName;
      return logIn();
    }
    else if (ParseUser.CurrentUser == null) {
      Debug.Log("ParseServer: authenticate() (user is null, logging in...)");
      return logIn();
    } else {
      Debug.Log("ParseServer: authenticate() (have user, refreshing...)");
      return refreshUser();
    }

  }

  /// <summary>
  /// Tries to log in with the username and its password, and on any failure or cancellation falls
  /// back to signUp; a TaskCompletionSource merges both outcomes into one task.
  /// </summary>
  private Task logIn() {
    Debug.Log("ParseServer: logIn()");

    var tcs = new TaskCompletionSource<AsyncVoid>();
    ParseUser.LogInAsync(username, getPassword(username)).ContinueWith(task => {
      if(!task.IsFaulted && !task.IsCanceled) {
        Debug.Log("ParseServer: logIn() (login success)");
        tcs.SetResult(new AsyncVoid());
      } else {
        Debug.Log("ParseServer: logIn() (login failure, signing up)");
        // Only a faulted sign-up fails the returned task; any other outcome completes it.
        signUp().ContinueWith(t2 => {
          if(t2.IsFaulted) {
            tcs.SetException(t2.Exception);
          } else {
            tcs.SetResult(new AsyncVoid());
          }
        });
      }
    });

    return tcs.Task;
  }

  private Task signUp() {
    Debug.Log("ParseServer: signUp()");

    var user = new ParseUser() {
      Username = username,
      Password = getPassword(username),
      Email = "no-email@" + username + ".com"
    };
    // New accounts start with spins, prizes and tickets at zero.
    user["spins"] = 0;
    user["prizes"] = 0;
    user["tickets"] = 0;
    return user.SignUpAsync();
  }

  /// <summary>
  /// Fetches the stored user; if that fails, it logs out and runs authenticate again, which with no
  /// stored user goes through logIn and, if needed, signUp.
  /// </summary>
  private Task refreshUser() {
    Debug.Log("ParseServer: refreshUser()");

    var tcs = new TaskCompletionSource<AsyncVoid>();
    ParseUser.CurrentUser.FetchAsync().ContinueWith(task => {
      if(!task.IsFaulted && !task.IsCanceled) {
        Debug.Log("ParseServer: refreshUser() (user refreshed)");
        tcs.TrySetResult(new AsyncVoid());
      } else {
        // Only the first inner error message is logged.
        var error = (from e in task.Exception.InnerExceptions select e.Message).First();

        Debug.Log("ParseServer: refreshUser() (couldn't refresh (" + error + "), logging out and reauthenticating...)");
        // Unwrap turns the Task<Task> from this continuation into a task that finishes when
        // authenticate's task does, so the result below waits for the whole re-login.
        ParseUser.LogOutAsync().ContinueWith(task2 => {
          return authenticate();
        }).Unwrap().ContinueWith(t3 => {
          if(t3.IsFaulted) {
            tcs.SetException(t3.Exception);
          } else {
            tcs.SetResult(new AsyncVoid());
          }
        });
      }
    });
    return tcs.Task;
  }

  /// <summary>
  /// Starts from the device identifier with the digits 0 to 9 appended, e.g. ID becomes
  /// ID0123456789, but a username already saved in PlayerPrefs wins, so the name stays the same
  /// across launches.
  /// </summary>
  private string generateSystemUsername() {
    var basename = SystemInfo.deviceUniqueIdentifier;

    for(int i = 0; i < 10; i++) {
      basename += "" + i;
    } 

    if(PlayerPrefs.GetString("username") != null
    && PlayerPrefs.GetString("username") != string.Empty) {
      basename = PlayerPrefs.GetString("username");
    } else {
      // First run only: the generated name and a fresh password are stored together, so
      // getPassword finds the stored password from then on.
      PlayerPrefs.SetString("username", basename);
      // A new install gets its own random password; accounts made before keep theirs below.
      var secret = new byte[32];
      RandomNumberGenerator.Create().GetBytes(secret);
      PlayerPrefs.SetString("password", Convert.ToBase64String(secret));
    }

    return basename;
  }

  /// <summary>
  /// Prefers the stored password; without one, the password is a hash of the username plus a fixed
  /// suffix, so it can be recomputed from the username alone.
  /// </summary>
  private string getPassword(string username) {
    if(PlayerPrefs.HasKey("password")) {
      return PlayerPrefs.GetString("password");
    }
    var pass = Hash.Create(username + "PASSWORD_SALT_PLACEHOLDER");
    return pass;
  }


  /*
   * getStatus - gets the server status (frontpage, ongoing campaign problems)
   */
  public Task<ServerStatus> getStatus() {
    // ServerResponse throws inside the continuation on a faulted or non-dictionary reply, which
    // faults the returned task.
    return ParseCloud.CallFunctionAsync<object>("Status", null).ContinueWith(task => {
      return new ServerStatus(new ServerResponse(task));
    });
  }


  /*
   * getPrizes - gets a user's prize list
   */
  public Task<List<ServerPrize>> getPrizes() {
    // Reading Result of a faulted call throws, and each element must be a ParseObject or the cast
    // throws; either way the returned task faults.
    return ParseCloud.CallFunctionAsync<object>("GetPrizes", null).ContinueWith(task => {
      var list = (List<object>)task.Result;

      return (from data in list
        select new ServerPrize((ParseObject)data)).ToList();
    });
  }


  /// <summary>
  /// Thrown by getPendingSpin when the server returns no pending spin.
  /// </summary>
  public class NoResultException : Exception {
    public NoResultException() : base("No result") { }
  }
  /// <summary>
  /// Thrown by joinRaffle in place of the server error whose message is Not enough tickets.
  /// </summary>
  public class NotEnoughTicketsException : Exception {
    public NotEnoughTicketsException() : base("Not enough tickets") { }
  }


  /*
   * claimPrize - claims a prize and updates the user's counters
   */
  public Task<ServerPrizeClaim> claimPrize(string id, string userinput, bool isTicket) {
    var dict = new Dictionary<string, object>();
    dict.Add("id", id);
    dict.Add("userinput", userinput);
    // The first continuation parses the reply; the second rethrows any error unwrapped and only
    // then changes counters, so a failed claim leaves them as they were.
    return ParseCloud.CallFunctionAsync<object>("ClaimPrize", dict).ContinueWith(task => {
      return new ServerPrizeClaim(new ServerResponse(task));
    }).ContinueWith(task => {
      task.ThrowIfFailed();
      var claim = task.Result;

      // One spin is spent per claim; a ticket prize raises tickets, any other prize raises prizes.
      currentUser().spins--;
      if(isTicket) {
        currentUser().tickets++;
      } else {
        currentUser().prizes++;
      }

      return claim;
    });
  }


  public Task<ServerPrize> getPendingSpin() {
    var serverQuery = ParseCloud.CallFunctionAsync<object>("GetPendingSpin", null);
    return serverQuery.ContinueWith(task => {
      // A null result means nothing is pending and faults the task with NoResultException.
      if (task.Result != null) {
        return new ServerPrize((ParseObject)task.Result);
      } else {
        throw new NoResultException();
      }
    });
  }


  public Task scanResult(string text) {
    var dict = new Dictionary<string, object>();
    // The key hashes the device identifier with the scanned text, so the same code scanned on the
    // same device yields the same key.
    dict.Add("key", Hash.Create(SystemInfo.deviceUniqueIdentifier + text));
    dict.Add("result", text);
    dict.Add("isAndroid", Application.platform == RuntimePlatform.Android);
    return ParseCloud.CallFunctionAsync<object>("ScanResult", dict).ContinueWith<Task>(task => {
      var response = new ServerResponse(task);
      // Success must be the string true; a missing or non-string value reads as null and takes the
      // failure branch.
      if(response.getValue<string>("success", false) == "true") {
        return Task.FromResult<bool>(true);
      } else {
        //Invalid code, (non-prize) campaign not ongoing, etc.
        String message = response.getValue<string>("message");
        throw new ServerResponse.InvalidResponseException(message, response.data);
      }
    }).ContinueWith(task => {
      // The outer task carries any error thrown above; only on success is one spin added.
      task.ThrowIfFailed();

      currentUser().spins++;
    });
  }

  public Task<List<ServerCampaign>> getCampaigns() {
    return ParseCloud.CallFunctionAsync<object>("GetRaffles", null).ContinueWith(task => {
      task.ThrowIfFailed();
      var list = (List<object>)task.Result;

      // Each element must be a dictionary, and ServerCampaign throws if any required field is
      // missing, which faults the task.
      return (from data in list
        select new ServerCampaign(new ServerResponse((Dictionary<string, object>)data))).ToList();
    });
  }


  public Task<AsyncVoid> joinRaffle(ServerCampaign raffle, string name, string phone, string email) {
    var dict = new Dictionary<string, object>();
    dict.Add("raffleId", raffle.campaignId);
    dict.Add("name", name);
    dict.Add("phone", phone);
    dict.Add("email", email);
    return ParseCloud.CallFunctionAsync<object>("JoinRaffle", dict).ContinueWith(t => {
      // The catch turns the server error into NotEnoughTicketsException when its message matches
      // and rethrows anything else.
      try {
        t.ThrowIfFailed();
        // Counters change only after the call succeeded: the user pays ticketsRequired and the
        // campaign's total rises by the same amount, e.g. 3 required moves 3 tickets.
        currentUser().tickets -= raffle.ticketsRequired;
        raffle.ticketsPutIn += raffle.ticketsRequired;

        return new AsyncVoid();
      } catch (Exception e) {
        // An AggregateException is flattened here so the message check compares the first real
        // error.
        var inner = e is AggregateException ? ((AggregateException)e).Flatten().InnerExceptions.First() : e;
        if(inner.Message == "Not enough tickets") {
          throw new NotEnoughTicketsException();
        } else {
          throw e;
        }
      }
    });
  }

  public Task MarkPrizeUsed(ServerPrize prize, bool used) {
    var dict = new Dictionary<string, object>();
    dict.Add("prize", prize.objectId);
    dict.Add("used", used);
    return ParseCloud.CallFunctionAsync<object>("MarkPrizeUsed", dict).ContinueWith(task => {
      task.ThrowIfFailed();

      // The local flag follows the server only after a successful call.
      prize.used = used;
    });

  }

  public Task<ServerQuiz> getQuiz() {
    return ParseCloud.CallFunctionAsync<object>("GetQuiz", null).ContinueWith(task => {
      var response = new ServerResponse(task);
      return new ServerQuiz(response);
    });
  }

  public Task<bool> answerQuiz(int id, int answerindex) {
    var dict = new Dictionary<string, object>();
    dict.Add("quizid", id);
    dict.Add("answerindex", answerindex);

    return ParseCloud.CallFunctionAsync<object>("AnswerQuiz", dict).ContinueWith(task => {
      var response = new ServerResponse(task);
      // result is required; a missing or non-bool value throws and faults the task.
      var result = response.getValue<bool>("result");
      // A correct answer earns one spin.
      if(result) {
        currentUser().spins++;
      }
      return result;
    });
  }
}

internal static class TaskExtensions {
  /// <summary>
  /// Waits for the task on whatever thread completes it, then schedules the action on the queue so
  /// it runs when that queue's jobs are next executed.
  /// </summary>
  public static void ContinueOn<T>(this Task<T> task, JobQueue queue, Action<Task<T>> action) {
    task.ContinueWith(t => queue.scheduleJob(i => action(t)));
  }

  public static void ContinueOn(this Task task, JobQueue queue, Action<Task> action) {
    task.ContinueWith(t => queue.scheduleJob(i => action(t)));
  }

  /// <summary>
  /// Returns quietly unless the task faulted, so a cancelled task does not throw here.
  /// </summary>
  public static void ThrowIfFailed(this Task task) {
    if(task.IsFaulted) {
      // Flatten the exception if it's an aggregate to avoid weird wrappings
      if(task.Exception.GetType() == typeof(AggregateException)) {
        // Flatten removes nested AggregateException layers so the first real exception is thrown;
        // any further inner exceptions are dropped.
        throw task.Exception.Flatten().InnerExceptions.First();
      } else {
        throw task.Exception;
      }
    }
  }
}

// Converts: Task<object> -> object -> List<Dictionary<string, object>> -> List<ServerResponse>
internal class ServerListResponse {
  internal List<ServerResponse> data;

  /// <summary>
  /// Accepts only a result that is exactly a List&lt;Dictionary&lt;string, object&gt;&gt;; a
  /// faulted task throws with its first inner message.
  /// </summary>
  internal ServerListResponse(Task<object> task) {
    if(task.IsFaulted) {
      throw new ServerResponse.InvalidResponseException((from e in task.Exception.InnerExceptions select e.Message).First(), null);
    }

    var result = task.Result as List<Dictionary<string, object>>;
    if(result == null) {
      throw new ServerResponse.InvalidResponseException("Invalid server response", null);
    }

    data = (from dict in result
      select new ServerResponse(dict)).ToList();
  }


  internal ServerListResponse(List<ServerResponse> data) {
    this.data = data;
  }
}


// Converts: Task<object> -> object -> ServerResponse
public class ServerResponse {
  internal Dictionary<string, object> data;

  /// <summary>
  /// Checks in order for a faulted task, a null result and a non-dictionary result, each throwing
  /// InvalidResponseException with its own message; only a dictionary reply is kept and logged key
  /// by key.
  /// </summary>
  public ServerResponse(Task<object> task) {
    if(task.IsFaulted) {
      throw new InvalidResponseException((from e in task.Exception.InnerExceptions select e.Message).First(), null);
    }

    if(task.Result == null) {
      throw new InvalidResponseException("Empty server response", null);
    }

    var result = task.Result as Dictionary<string, object>;
    if(result == null) {
      throw new InvalidResponseException("Invalid server response (got " + task.Result.GetType() + ")", null);
    }

    data = result;

    Debug.Log("Response: ");
    foreach(var pair in data) {
        Debug.Log(pair.Key + ": " + pair.Value);
    }
  }

  public ServerResponse(Dictionary<string, object> data) {
    this.data = data;
  }

  /// <summary>
  /// With important true, a missing key or a value of another type throws; with false it returns
  /// default(T), e.g. getValue&lt;string&gt;("success", false) on a bool value gives null.
  /// </summary>
  public T getValue<T>(string key, bool important = true) {
    if(!data.ContainsKey(key)) {
      Debug.Log("Error on response for '" + key + "': null");
      if(important) {
        throw new InvalidResponseException("Missing " + key, data);
      } else {
        return default(T);
      }
    } 
    // The check uses is, so the stored object must already have type T; a boxed long does not pass
    // as int, which is why numeric fields are read as object or Int64 and then converted.
    if(!(data[key] is T)) {
      Debug.Log("Error on response for '" + key + "': " + data[key] + " (" + data[key].GetType() + ")");
      if(important) {
        throw new InvalidResponseException("Data type mismatch for " + key, data);
      } else {
        return default(T);
      }
    }  
    
    return (T)data[key];
  }
  /// <summary>
  /// Carries the reply dictionary, which may be null, in Exception.Data under a fixed key so
  /// handlers can inspect what came back.
  /// </summary>
  public class InvalidResponseException : Exception {
    public InvalidResponseException(string message, Dictionary<string, object> data) : base(message) {
      Data.Add("response data", data);
    }

    public Dictionary<string, object> data {
      get {
        return (Dictionary<string, object>)Data["response data"];
      }
    }
  }
}
