// Stand-in for the Save Game Free asset: a small working replacement that writes and reads JSON files
// (Newtonsoft.Json, public fields) under Application.persistentDataPath, whatever format is asked for.
using System;
using System.IO;
using Newtonsoft.Json;

namespace SaveGameFree
{
	public enum FormatType
	{
		Binary,
		JSON,
		XML
	}

	public static class Saver
	{
		public static event Action<object> OnSaved;
		public static event Action<object> OnLoaded;

		private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			Formatting = Formatting.Indented,
			// Replace what a constructor put in a field, so lists are not read twice over.
			ObjectCreationHandling = ObjectCreationHandling.Replace
		};

		// Every format is written as JSON here.
		public static void Initialize(FormatType format)
		{
			Console.WriteLine("[Saver] Initialize " + format);
		}

		private static string PathOf(string identifier)
		{
			return Path.Combine(UnityEngine.Application.persistentDataPath, identifier + ".json");
		}

		public static void Save<T>(T obj, string identifier)
		{
			string path = PathOf(identifier);
			string folder = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			File.WriteAllText(path, JsonConvert.SerializeObject(obj, Settings));
			OnSaved?.Invoke(obj);
		}

		public static T Load<T>(string identifier) where T : new()
		{
			string path = PathOf(identifier);
			T obj = default(T);
			if (File.Exists(path))
			{
				obj = JsonConvert.DeserializeObject<T>(File.ReadAllText(path), Settings);
			}
			if (obj == null)
			{
				obj = new T();
			}
			OnLoaded?.Invoke(obj);
			return obj;
		}
	}
}
