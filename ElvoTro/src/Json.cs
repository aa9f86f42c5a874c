using System.Collections.Generic;
using LitJson;

namespace ElvoTro
{
	/// <summary>Parses a JSON text into plain trees: objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;,
	/// and strings, numbers and booleans as themselves. The parsing is LitJson's.</summary>
	public static class Json
	{
		public static object Deserialize(string json) {
			if (json == null) {
				return null;
			}
			return Convert(JsonMapper.ToObject(json));
		}

		private static object Convert(JsonData data) {
			if (data == null) {
				return null;
			}
			if (data.IsObject) {
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (string key in data.Keys) {
					dict[key] = Convert(data[key]);
				}
				return dict;
			}
			if (data.IsArray) {
				List<object> list = new List<object>();
				for (int i = 0; i < data.Count; i++) {
					list.Add(Convert(data[i]));
				}
				return list;
			}
			if (data.IsString) return (string)data;
			if (data.IsBoolean) return (bool)data;
			if (data.IsInt) return (int)data;
			if (data.IsLong) return (long)data;
			if (data.IsDouble) return (double)data;
			return null;
		}
	}
}
