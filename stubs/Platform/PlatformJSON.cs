// Stand-in for the publisher's platform helper PlatformJSON: a string-keyed object whose
// serialized text is its JSON.
using System.Collections.Generic;
using System.Text.Json;

public class PlatformJSON
{
    readonly Dictionary<string, string> fields = new Dictionary<string, string>();

    public string this[string key]
    {
        get { return fields.TryGetValue(key, out string value) ? value : null; }
        set { fields[key] = value; }
    }

    public string serialized => JsonSerializer.Serialize(fields);
}
