// Stand-in for the JSONObject package (plain, parsed with System.Text.Json): a JSON tree with str, n, i, b, list/keys, indexers and enumeration.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using UnityEngine;

public class JSONObject : IEnumerable
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL, BAKED }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public float n;
    public long i;
    public bool b;
    public bool useInt;

    static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

    public JSONObject() { }

    // Parses json; text that is not JSON gives a NULL object and a warning, as the original prints an error.
    public JSONObject(string json)
    {
        if (string.IsNullOrWhiteSpace(json)) return;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json, Options)) Load(doc.RootElement);
        }
        catch (JsonException e)
        {
            Debug.LogWarning("JSONObject: improper JSON formatting: " + e.Message);
        }
    }

    void Load(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>();
                foreach (JsonProperty p in e.EnumerateObject()) { JSONObject c = new JSONObject(); c.Load(p.Value); keys.Add(p.Name); list.Add(c); }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY; list = new List<JSONObject>();
                foreach (JsonElement x in e.EnumerateArray()) { JSONObject c = new JSONObject(); c.Load(x); list.Add(c); }
                break;
            case JsonValueKind.String:
                type = Type.STRING; str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                double d = e.GetDouble();
                n = (float)d;
                useInt = e.TryGetInt64(out i);
                if (!useInt) i = (long)d;
                str = e.GetRawText();
                break;
            case JsonValueKind.True: type = Type.BOOL; b = true; break;
            case JsonValueKind.False: type = Type.BOOL; b = false; break;
        }
        // Lenient like loosely written data: a number or bool written as a string still reads as one.
        if (type == Type.STRING)
        {
            if (float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) { n = f; i = (long)f; }
            if (bool.TryParse(str, out bool bb)) b = bb;
        }
    }

    public int Count => list == null ? -1 : list.Count;

    public JSONObject this[int index]
    {
        get => list != null && index >= 0 && index < list.Count ? list[index] : null;
        set { if (list != null && index >= 0 && index < list.Count) list[index] = value; }
    }

    public JSONObject this[string key]
    {
        get => GetField(key);
        set => SetField(key, value);
    }

    public JSONObject GetField(string key)
    {
        if (type != Type.OBJECT || keys == null) return null;
        int k = keys.IndexOf(key);
        return k >= 0 ? list[k] : null;
    }

    public void SetField(string key, JSONObject value)
    {
        if (type == Type.NULL) { type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>(); }
        if (type != Type.OBJECT) return;
        int k = keys.IndexOf(key);
        if (k >= 0) list[k] = value; else { keys.Add(key); list.Add(value); }
    }

    // Array elements, or an object's values, in order.
    public IEnumerator GetEnumerator() => (list ?? new List<JSONObject>()).GetEnumerator();

    public static implicit operator bool(JSONObject o) => !ReferenceEquals(o, null);

    public override string ToString() { StringBuilder sb = new StringBuilder(); Print(sb); return sb.ToString(); }

    void Print(StringBuilder sb)
    {
        switch (type)
        {
            case Type.STRING: sb.Append(JsonSerializer.Serialize(str ?? string.Empty)); break;
            case Type.NUMBER: sb.Append(useInt ? i.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture)); break;
            case Type.BOOL: sb.Append(b ? "true" : "false"); break;
            case Type.NULL: sb.Append("null"); break;
            case Type.ARRAY:
                sb.Append('[');
                for (int k = 0; k < list.Count; k++) { if (k > 0) sb.Append(','); if (list[k] == null) sb.Append("null"); else list[k].Print(sb); }
                sb.Append(']');
                break;
            case Type.OBJECT:
                sb.Append('{');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    sb.Append(JsonSerializer.Serialize(keys[k])).Append(':');
                    if (list[k] == null) sb.Append("null"); else list[k].Print(sb);
                }
                sb.Append('}');
                break;
        }
    }
}
