/// <summary>
/// Sets failure to the reply's message unless success is true; a missing or non-bool success counts
/// as failure, and then a missing message throws.
/// </summary>
public class ServerScanResult {
  public string failure;

  public ServerScanResult(ServerResponse data) {
    if(data.getValue<bool>("success", false))  {
      failure = null;
    } else {
      failure = data.getValue<string>("message");
    }
  }
}
