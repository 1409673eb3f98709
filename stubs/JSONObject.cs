// Replacement for the JSONObject parser that Data.cs uses (outside code), written over System.Text.Json
// with only the members Data.cs calls.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
	Dictionary<string, JSONObject> _fields = new Dictionary<string, JSONObject>();

	public List<JSONObject> list = new List<JSONObject>();
	public string str;
	public float n;
	public bool b;

	public bool IsArray { get; private set; }
	public float f { get { return n; } }

	public JSONObject(string text) : this(JsonDocument.Parse(text).RootElement)
	{
	}

	JSONObject(JsonElement element)
	{
		switch (element.ValueKind)
		{
		case JsonValueKind.Object:
			// Object members go only into this dictionary and list stays empty, unlike the
			// JSONObject library, which also keeps them in list alongside keys.
			foreach (JsonProperty property in element.EnumerateObject())
			{
				_fields[property.Name] = new JSONObject(property.Value);
			}
			break;
		case JsonValueKind.Array:
			IsArray = true;
			list = element.EnumerateArray().Select(e => new JSONObject(e)).ToList();
			break;
		case JsonValueKind.String:
			str = element.GetString();
			break;
		case JsonValueKind.Number:
			n = element.GetSingle();
			break;
		case JsonValueKind.True:
			b = true;
			break;
		}
	}

	public bool HasField(string name)
	{
		return _fields.ContainsKey(name);
	}

	public JSONObject GetField(string name)
	{
		return _fields.TryGetValue(name, out JSONObject field) ? field : null;
	}
}
