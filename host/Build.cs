/*
 * Creates game objects, components and prefabs in code, then gives their empty serialized fields
 * blank values so game scripts find references that are not null. Prefab names the root after the
 * path's last segment, runs the caller's builder, fills the result and registers it with
 * Resources, with EngineHost.CreatingPrefabs set throughout. Scene does the same without
 * registering and activates the object only after it is filled. Fill hands each null field to
 * Placeholder, which may build child objects and fill those in turn.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>Builds in code what the scene and prefab files held.</summary>
public static class Build
{
	/// <summary>
	/// DeclaredOnly is needed because Fill walks each base type itself; without it, inherited
	/// fields would be visited again at every level.
	/// </summary>
	const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	/// <summary>
	/// Only components whose type comes from this assembly get filled; engine and library
	/// components are skipped.
	/// </summary>
	static readonly Assembly gameAssembly = typeof(Initializer).Assembly;

	/// New object, local pose zero, under parent.
	public static GameObject Obj(string name, Transform parent = null, bool active = true) => Obj(name, parent, active, typeof(Transform));

	// transformType RectTransform gives a UI object.
	static GameObject Obj(string name, Transform parent, bool active, Type transformType)
	{
		var go = new GameObject(name, transformType);
		if (!active) go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
	{
		var c = go.AddComponent<T>();
		init?.Invoke(c);
		return c;
	}

	/// A prefab asset served by Resources at path.
	public static GameObject Prefab(string path, Action<GameObject> build)
	{
		// The previous value is restored rather than set to false, so a builder can call Prefab
		// inside another Prefab.
		bool was = EngineHost.CreatingPrefabs;
		EngineHost.CreatingPrefabs = true;
		try
		{
			// "Prefabs/UI/Loading" gives "Loading"; a path with no '/' gives index -1 + 1 = 0, so
			// the whole path.
			var root = Obj(path.Substring(path.LastIndexOf('/') + 1));
			build(root);
			Fill(root);
			Resources.Register(path, root);
			return root;
		}
		finally { EngineHost.CreatingPrefabs = was; }
	}

	/// A scene object: built inactive and filled, then activated so Awake/OnEnable see its fields.
	public static GameObject Scene(string name, Action<GameObject> build)
	{
		var go = Obj(name, null, false);
		build(go);
		Fill(go);
		go.SetActive(true);
		return go;
	}

	/// Gives every still-null serialized field of the game's components a blank placeholder.
	public static void Fill(GameObject root) => Fill(root, 0);

	// depth bounds the filling of placeholders that are game components themselves.
	static void Fill(GameObject root, int depth)
	{
		foreach (var c in root.GetComponentsInChildren<Component>(true))
		{
			// The null check covers components whose script is missing.
			if (c == null || c.GetType().Assembly != gameAssembly) continue;
			// The walk stops at MonoBehaviour, so fields of Unity's own base classes are never
			// written.
			for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(InstanceFields))
					if (IsSerialized(f) && IsNull(f.GetValue(c)))
					{
						var value = Placeholder(f.FieldType, f.Name, c.transform, depth);
						if (value != null) f.SetValue(c, value);
					}
		}
	}

	/// <summary>
	/// These checks follow Unity's serialization rules: readonly, const and NonSerialized fields
	/// are skipped, and a private field needs [SerializeField].
	/// </summary>
	static bool IsSerialized(FieldInfo f) =>
		!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute))
		&& (f.IsPublic || f.IsDefined(typeof(SerializeField)));

	// Unity's destroyed objects compare equal to null.
	static bool IsNull(object v) => v == null || (v is UnityEngine.Object o && o == null);

	/// <summary>
	/// A null result leaves the field unset. Abstract and interface types are rejected before
	/// AddComponent or Activator could fail on them.
	/// </summary>
	static object Placeholder(Type type, string name, Transform parent, int depth)
	{
		if (type == typeof(string)) return "";
		if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
		if (type.IsAbstract || type.IsInterface) return null;
		if (type == typeof(GameObject)) return Obj(name, parent);
		if (typeof(Transform).IsAssignableFrom(type)) return Obj(name, parent, true, type).transform;
		if (typeof(Component).IsAssignableFrom(type))
		{
			var child = Obj(name, parent);
			var component = child.AddComponent(type);
			// When depth < 2, only two nested levels are filled, so a type that refers to itself
			// cannot build forever.
			if (type.Assembly == gameAssembly && depth < 2) Fill(child, depth + 1);
			return component;
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			try { return Blank(type, name); }
			catch (Exception) { return null; }
		}
		// Only plain [Serializable] classes with a parameterless constructor are created; System
		// types are skipped.
		if (type.IsClass && type.Namespace?.StartsWith("System") != true && type.IsDefined(typeof(SerializableAttribute), false)
			&& type.GetConstructor(Type.EmptyTypes) != null)
			return Activator.CreateInstance(type);
		return null;
	}

	/// A box collider on go, in go's local space.
	public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger) =>
		Add<BoxCollider>(go, b =>
		{
			b.center = center;
			b.size = size;
			b.isTrigger = trigger;
		});

	public static Sprite Sprite(string name) => (Sprite)Blank(typeof(Sprite), name);
	public static AudioClip Clip(string name) => (AudioClip)Blank(typeof(AudioClip), name);

	static UnityEngine.Object Blank(Type type, string name)
	{
		// The true argument lets a non-public parameterless constructor be used.
		var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
		asset.name = name;
		return asset;
	}
}
