// Stand-in for UnityEngine.Resources: loads assets from <Host.ResourcesPath> (JSON data, text) or host-registered objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Load(path): an object the host registered (Host.AddResource), else &lt;path&gt;.json read into the asked type
	/// (keys = public field names, "name" = Object.name, default the file name; enums by name or number; a Sprite
	/// given by name becomes a blank placeholder; other engine objects given as a string are loaded as another
	/// Resources path; [x, y, z] fills a struct's fields in order), else, for TextAsset or an
	/// untyped load, a .txt/.csv/.json/.bytes file as a TextAsset. Missing → null. The same path and type give the
	/// same instance until Host.Reset.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, object> Registered = new Dictionary<string, object>();
		static readonly Dictionary<(string, Type), object> s_Cache = new Dictionary<(string, Type), object>();
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static void Reset() { Registered.Clear(); s_Cache.Clear(); }

		public static T Load<T>(string path) { return (T)LoadAny(path, typeof(T)); }
		public static Object Load(string path) { return LoadAny(path, typeof(Object)) as Object; }

		static object LoadAny(string path, Type type)
		{
			object found;
			if (Registered.TryGetValue(path, out found)) return type.IsInstanceOfType(found) && !(found is Object o && !o) ? found : null;
			if (s_Cache.TryGetValue((path, type), out found)) return found;
			string basePath = Path.Combine(Host.ResourcesPath, path);
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				foreach (string ext in new[] { ".txt", ".csv", ".json", ".bytes" })
					if (found == null && File.Exists(basePath + ext)) found = new TextAsset(File.ReadAllText(basePath + ext)) { m_Name = Path.GetFileName(path) };
			}
			else if (File.Exists(basePath + ".json"))
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(basePath + ".json"), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
				{
					object obj = NewInstance(type);
					if (obj is Object uo) uo.m_Name = Path.GetFileName(path);
					Populate(obj, doc.RootElement);
					found = obj;
				}
			}
			if (found != null) s_Cache[(path, type)] = found;
			return found;
		}

		static object NewInstance(Type t)
		{
			return t.GetConstructor(AnyInstance, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		static void Populate(object obj, JsonElement e)
		{
			foreach (JsonProperty p in e.EnumerateObject())
			{
				FieldInfo f = null;
				for (Type t = obj.GetType(); f == null && t != null; t = t.BaseType)
					f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (f != null) f.SetValue(obj, Convert(p.Value, f.FieldType));
				else if (p.Name == "name" && obj is Object o) o.m_Name = p.Value.GetString();
				else Debug.LogWarning("Resources: " + obj.GetType().Name + " has no field '" + p.Name + "'");
			}
			if (obj is ScriptableObject so) so.Awaken();
		}

		static object Convert(JsonElement e, Type t)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
			if (t == typeof(bool)) return e.GetBoolean();
			if (t.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), t);
			if (typeof(Object).IsAssignableFrom(t) && e.ValueKind == JsonValueKind.String)
			{
				string s = e.GetString();
				return t == typeof(Sprite) ? Sprite.CreatePlaceholder(s) : LoadAny(s, t);
			}
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
				foreach (JsonElement x in e.EnumerateArray()) l.Add(Convert(x, et));
				if (!t.IsArray) return l;
				Array a = Array.CreateInstance(et, l.Count);
				l.CopyTo(a, 0);
				return a;
			}
			object v = NewInstance(t);
			if (e.ValueKind == JsonValueKind.Array)
			{
				FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray()) { fs[i].SetValue(v, Convert(x, fs[i].FieldType)); i++; }
			}
			else Populate(v, e);
			return v;
		}
	}
}
