// Stand-in for Jayrock.Json (JsonObject, JsonArray): the members AlsaTec calls, rendered as JSON text by
// Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Jayrock.Json
{
    /// <summary>A JSON object: named members in the order they were put.</summary>
    public class JsonObject : Dictionary<string, object>
    {
        /// <summary>Sets the member, adding it when missing.</summary>
        public void Put(string name, object value)
        {
            base[name] = value;
        }

        /// <summary>The member's value, or null when it is missing.</summary>
        public new object this[string name]
        {
            get { object value; return TryGetValue(name, out value) ? value : null; }
            set { base[name] = value; }
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>A JSON array.</summary>
    public class JsonArray : List<object>
    {
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
