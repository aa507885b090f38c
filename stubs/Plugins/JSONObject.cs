// Stand-in for the JSONObject plug-in: reads JSON with System.Text.Json.
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement element;

	public JSONObject(string json) : this(JsonDocument.Parse(json).RootElement) { }

	JSONObject(JsonElement element) { this.element = element; }

	public JSONObject GetField(string name)
	{
		return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out var v) ? new JSONObject(v) : null;
	}

	public JSONObject this[int index] { get { return new JSONObject(element[index]); } }

	public string str { get { return element.ValueKind == JsonValueKind.String ? element.GetString() : null; } }
}
