/// <summary>
/// The result of a task that has no value.
/// </summary>
public class AsyncVoid {
}
