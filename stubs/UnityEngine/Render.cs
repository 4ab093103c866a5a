// Stand-in for UnityEngine's renderer side: Renderer, Material, Texture, Light, Camera, TextMesh,
// Animation, LayerMask; GUI, GUILayout and Gizmos draw nothing, as there is no screen to draw on.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(string name) { this.name = name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture;
		public Color GetColor(string p) { object v; return props.TryGetValue(p, out v) ? (Color)v : Color.white; }
		public void SetColor(string p, Color c) { props[p] = c; }
		public Vector2 GetTextureOffset(string p) { object v; return props.TryGetValue(p + "_ST_off", out v) ? (Vector2)v : new Vector2(0, 0); }
		public void SetTextureOffset(string p, Vector2 v) { props[p + "_ST_off"] = v; }
		public Vector2 GetTextureScale(string p) { object v; return props.TryGetValue(p + "_ST_scl", out v) ? (Vector2)v : new Vector2(1, 1); }
		public void SetTextureScale(string p, Vector2 v) { props[p + "_ST_scl"] = v; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Vector3 size = Vector3.one;
		/// <summary>
		/// Unity's material and materials give the renderer its own copies; here material is
		/// sharedMaterials[0] itself and materials copies only the array, so edits reach every
		/// renderer sharing those objects.
		/// </summary>
		public Material material { get { return sharedMaterials[0]; } set { sharedMaterials[0] = value; } }
		public Material[] materials { get { return (Material[])sharedMaterials.Clone(); } set { sharedMaterials = (Material[])value.Clone(); } }
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class Light : Behaviour { public float intensity = 1f; }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, aspect = 16f / 9f, nearClipPlane = 0.3f, farClipPlane = 1000f;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, whereas Unity clears it when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public enum TextAnchor { UpperLeft, MiddleCenter, LowerRight }
	public class GUIStyle { public TextAnchor alignment; }
	public class GUILayoutOption { }

	public static class GUI
	{
		public static void Box(Rect r, string text) { }
		public static void Label(Rect r, string text) { }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect r) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static GUILayoutOption ExpandHeight(bool expand) { return null; }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawWireSphere(Vector3 c, float r) { }
	}
}
