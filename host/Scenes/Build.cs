using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Small helpers the scene builders share: objects, labels, buttons, and the inspector defaults.
public static class Build
{
	// Widgets a panel's public field of that type gets as a child named after the field.
	static readonly Type[] widgets = {
		typeof(UILabel), typeof(UISprite), typeof(UISlicedSprite), typeof(UISlider), typeof(UIInput), typeof(UICheckbox),
		typeof(UITable), typeof(UIDraggablePanel), typeof(UIPanel), typeof(UIButtonScale), typeof(UIButtonPlayAnimation),
		typeof(ParticleSystem), typeof(Animation), typeof(Camera), typeof(TextMesh), typeof(AudioSource), typeof(UIAtlas), typeof(UIFont)
	};

	// A scene root. Awake waits until the scene's builder returns (as in Unity), so objects are
	// built active and their fields filled in any order; Start runs in the order the objects were
	// created.
	public static GameObject Root(string name)
	{
		return new GameObject(name);
	}

	// "<rootName>/Camera/panel_loading_screen", as the loading screens and PopupHelper look it up:
	// an NGUI root, its UI camera and the loading screen panel.
	public static PanelLoadingScreenElements UiRoot(string rootName, bool panelActive, out GameObject root)
	{
		root = Root(rootName);
		root.AddComponent<UIRoot>();
		GameObject camera = Child(root, "Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		return Comp<PanelLoadingScreenElements>(Child(camera, "panel_loading_screen", panelActive));
	}

	// An asset to instantiate: outside the scene, never updated.
	public static GameObject Prefab(string name)
	{
		return EngineHost.Prefab(new GameObject(name));
	}

	public static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (!active) go.SetActive(false);
		go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		return Child(parent, name, active).AddComponent<T>();
	}

	// Adds T to go and gives its unset public fields the values Unity's serializer and a plain
	// scene would.
	public static T Comp<T>(GameObject go) where T : Component
	{
		return Fill(go.AddComponent<T>());
	}

	public static UILabel Label(GameObject parent, string name, string text = "")
	{
		UILabel label = Add<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	// An NGUI button: a collider to hit and a ButtonController that sends message (sender = the
	// button) to receiver.
	public static GameObject Button(GameObject parent, string name, Component receiver, string message = "OnButton")
	{
		GameObject go = Child(parent, name);
		go.AddComponent<BoxCollider>();
		ButtonController button = go.AddComponent<ButtonController>();
		button.eventReceiver = receiver.gameObject;
		button.functionButtonUp = message;
		return go;
	}

	// A button with its title label directly under it; returns the label.
	public static UILabel ButtonLabel(GameObject parent, string name, Component receiver)
	{
		return Label(Button(parent, name, receiver), "label");
	}

	public static void Buttons(GameObject parent, Component receiver, params string[] names)
	{
		foreach (string name in names) Button(parent, name, receiver);
	}

	// Lists and [Serializable] objects start non-null (Unity's serializer); widget, GameObject and
	// Transform fields get a child named after the field (a blank placeholder).
	public static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.IsInitOnly || f.DeclaringType.Namespace == "UnityEngine" || f.GetValue(c) != null) continue;
			object v = null;
			if (t == typeof(GameObject)) v = Child(c.gameObject, f.Name);
			else if (t == typeof(Transform)) v = Child(c.gameObject, f.Name).transform;
			else if (Array.IndexOf(widgets, t) >= 0) v = Child(c.gameObject, f.Name).AddComponent(t);
			else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
			else if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(t);
			if (v is Animation) Clip((Animation)v, f.Name, 1f);
			if (v != null) f.SetValue(c, v);
		}
		return c;
	}

	// A clip of the given length whose events call the named methods at their times (name@seconds).
	public static AnimationClip Clip(Animation animation, string name, float length, params string[] events)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		foreach (string e in events)
		{
			string[] p = e.Split('@');
			AnimationEvent ev = new AnimationEvent();
			ev.functionName = p[0];
			ev.time = float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture);
			clip.AddEvent(ev);
		}
		animation.AddClip(clip, name);
		animation.clip = clip;
		return clip;
	}
}
