// Stand-in for the Easy Save 2 plug-in: a small working replacement. Identifiers are "file?tag=name";
// each file under Application.persistentDataPath is a JSON object of tag -> value, so one file holds
// many tags and saving a tag again overwrites it.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2 {

	public static void Save<T> (T data, string identifier) {
		string path, tag;
		Parse(identifier, out path, out tag);
		JsonObject tags = Read(path) ?? new JsonObject();
		tags[tag] = JsonSerializer.SerializeToNode(data);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, tags.ToJsonString());
	}

	public static T Load<T> (string identifier) {
		string path, tag;
		Parse(identifier, out path, out tag);
		return Read(path)[tag].Deserialize<T>();
	}

	public static T[] LoadArray<T> (string identifier) {
		string path, tag;
		Parse(identifier, out path, out tag);
		return Read(path)[tag].Deserialize<T[]>();
	}

	// True when the file exists and holds the tag (or, with no tag, when the file exists).
	public static bool Exists (string identifier) {
		string path, tag;
		Parse(identifier, out path, out tag);
		JsonObject tags = Read(path);
		if (tags == null)
			return false;
		return tag == null || tags.ContainsKey(tag);
	}

	static void Parse (string identifier, out string path, out string tag) {
		string file = identifier;
		tag = null;
		int q = identifier.IndexOf('?');
		if (q >= 0) {
			file = identifier.Substring(0, q);
			string query = identifier.Substring(q + 1);
			if (query.StartsWith("tag="))
				tag = query.Substring(4);
		}
		path = Path.Combine(Application.persistentDataPath, file);
	}

	static JsonObject Read (string path) {
		if (!File.Exists(path))
			return null;
		return JsonNode.Parse(File.ReadAllText(path)).AsObject();
	}
}
