// Stand-in for Unity's state-holding components, assets, attributes and KeyCode: they keep what the
// game sets so it can be read back; nothing is drawn, played or animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Canvas : Behaviour {}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	// No state machine runs: a trigger stays set until ResetTrigger, and every parameter can be read back.
	public class Animator : Behaviour
	{
		Dictionary<int, bool> bools = new Dictionary<int, bool>();
		Dictionary<int, int> ints = new Dictionary<int, int>();

		public void SetTrigger (int id) { bools[id] = true; }
		public void SetTrigger (string name) { SetTrigger(StringToHash(name)); }
		public void ResetTrigger (int id) { bools[id] = false; }
		public void ResetTrigger (string name) { ResetTrigger(StringToHash(name)); }
		public void SetBool (int id, bool value) { bools[id] = value; }
		public void SetBool (string name, bool value) { SetBool(StringToHash(name), value); }
		public bool GetBool (int id) { bool v; bools.TryGetValue(id, out v); return v; }
		public bool GetBool (string name) { return GetBool(StringToHash(name)); }
		public void SetInteger (int id, int value) { ints[id] = value; }
		public void SetInteger (string name, int value) { SetInteger(StringToHash(name), value); }
		public int GetInteger (int id) { int v; ints.TryGetValue(id, out v); return v; }
		public int GetInteger (string name) { return GetInteger(StringToHash(name)); }

		// FNV-1a over the string's characters: the same value in every run.
		public static int StringToHash (string name)
		{
			uint h = 2166136261;
			foreach (char c in name) { h ^= c; h *= 16777619; }
			return (int)h;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] _materials;

		public Material[] materials
		{
			// With no materials set, the first read creates one new default Material. Unity's
			// getter instead hands back copies of the renderer's materials, so editing that array
			// there changes nothing, while here it edits the renderer's own array.
			get { if (_materials == null) _materials = new Material[] { new Material() }; return _materials; }
			set { _materials = value; }
		}
		public Material material
		{
			// Gives the held Material itself, where Unity's getter returns a copy made for this
			// renderer.
			get { return materials[0]; }
			set { materials[0] = value; }
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material () {}
		public void SetVector (string name, Vector4 value) { vectors[name] = value; }
		public Vector4 GetVector (string name) { Vector4 v; vectors.TryGetValue(name, out v); return v; }
		public void SetTextureOffset (string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset (string name) { Vector2 v; offsets.TryGetValue(name, out v); return v; }
		/// <summary>
		/// Draws nothing and always reports success, where Unity's SetPass activates the pass for
		/// GL drawing.
		/// </summary>
		public bool SetPass (int pass) { return true; }

		// What the material holds, as the host prints it.
		public override string ToString ()
		{
			List<string> held = new List<string>();
			foreach (var o in offsets) held.Add(o.Key + " offset " + (Vector3)o.Value);
			foreach (var v in vectors) held.Add(v.Key + " " + new Vector3(v.Value.x, v.Value.y, v.Value.z));
			return string.Join(", ", held);
		}
	}

	public class Shader : Object {}

	public class Sprite : Object
	{
		public Sprite () {}
	}

	public class TextAsset : Object
	{
		public TextAsset (string text) { this.text = text; }
		public string text { get; private set; }
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}

	// Immediate-mode drawing: accepted and dropped.
	public static class GL
	{
		public const int QUADS = 7;
		public static void PushMatrix () {}
		public static void PopMatrix () {}
		public static void LoadOrtho () {}
		public static void Color (Color c) {}
		public static void Begin (int mode) {}
		public static void Vertex3 (float x, float y, float z) {}
		public static void End () {}
	}

	/// <summary>
	/// Only these keys exist here; Unity's KeyCode also has arrows, function keys, and mouse and
	/// joystick buttons.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute (float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute (string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute (string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {}

	// Read by GameObject.AddComponent, which adds these types first.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// Two slots only; Unity's attribute also takes a third required type.
		/// </summary>
		public Type m_Type0, m_Type1;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu path is dropped, where Unity uses it to place the script in the Add Component
		/// menu.
		/// </summary>
		public AddComponentMenu (string menuName) {}
	}
}
