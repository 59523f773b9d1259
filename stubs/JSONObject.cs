/*
 * Stand-in for the JSONObject library the scripts use, handing the work to System.Text.Json. Text
 * that isn't JSON gives an object whose IsNull is true.
 */
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
    JsonNode node;

    JSONObject(JsonNode node)
    {
        this.node = node;
    }

    public static JSONObject Create()
    {
        return new JSONObject(new JsonObject());
    }

    public static JSONObject Create(string text)
    {
        try
        {
            return new JSONObject(JsonNode.Parse(text));
        }
        catch (JsonException)
        {
            return new JSONObject(null);
        }
    }

    public bool IsNull => node == null;

    // Null when there is no such field.
    public JSONObject this[string key] => node[key] is JsonNode child ? new JSONObject(child) : null;

    public string str => node.GetValue<string>();

    public float f => node.GetValue<float>();

    public bool HasField(string key) => node is JsonObject obj && obj.ContainsKey(key);

    public void AddField(string key, string value)
    {
        node.AsObject().Add(key, value);
    }

    public override string ToString()
    {
        return node == null ? "null" : node.ToJsonString();
    }
}
