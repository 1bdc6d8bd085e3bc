// Stand-in for LitJson (outside code that no registry here serves): the members that MyData and ServerData call,
// parsing for real through System.Text.Json. Text that is not JSON, or a key that is not there, throws.
using System.Collections.Generic;
using System.Text.Json;

namespace LitJson
{
	public class JsonData
	{
		JsonElement element;
		bool parsed;

		public JsonData()
		{
		}

		internal JsonData(JsonElement element)
		{
			this.element = element;
			parsed = true;
		}

		public JsonData this[string key]
		{
			get
			{
				if (!parsed) throw new KeyNotFoundException(key);
				return new JsonData(element.GetProperty(key));
			}
		}

		public JsonData this[int index] { get { return new JsonData(element[index]); } }

		public int Count
		{
			get
			{
				if (element.ValueKind != JsonValueKind.Object) return element.GetArrayLength();
				int count = 0;
				foreach (JsonProperty p in element.EnumerateObject()) count++;
				return count;
			}
		}

		// A string's text; a number's digits; an array's or an object's JSON text.
		public override string ToString()
		{
			if (!parsed) return string.Empty;
			return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
		}

		public static explicit operator string(JsonData data) { return data.element.GetString(); }
	}

	public class JsonMapper
	{
		public static JsonData ToObject(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return new JsonData(doc.RootElement.Clone());
		}

		public static T ToObject<T>(string json) { return JsonSerializer.Deserialize<T>(json); }
	}
}
