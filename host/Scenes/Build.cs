// What the scene builders share: making an object with its components, with the inspector's asset fields
// (textures, sounds, skins, materials, fonts) given blank placeholders, as the scenes' art is not shipped.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>A new scene object with these components; their empty asset fields get placeholders.</summary>
	static GameObject make(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in components) assets(go.AddComponent(t));
		return go;
	}

	static T make<T>(string name, params Type[] more) where T : Component
	{
		GameObject go = make(name, more);
		return (T)assets(go.AddComponent(typeof(T)));
	}

	static Component assets(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			if ((typeof(Texture).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(AudioClip) || f.FieldType == typeof(GUISkin)
				|| f.FieldType == typeof(Material) || f.FieldType == typeof(Font)) && f.GetValue(c) == null) {
				UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
				asset.name = f.Name;
				f.SetValue(c, asset);
			}
		return c;
	}
}
