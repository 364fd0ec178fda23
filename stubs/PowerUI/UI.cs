// Stand-in for PowerUI: the UI entry point (UI), the 3D UIs (WorldUI), input (Input, UIEvent,
// HitResult) and the image cache (ImageCache). Nothing is drawn: a WorldUI is a GameObject with an
// empty mesh renderer, holding its document and the sizes set on it.
using System.Collections.Generic;
using UnityEngine;
using UnityHttp;
using Object = UnityEngine.Object;

namespace PowerUI
{
	public static class UI
	{
		static Document screenDocument;
		static GameObject updater;
		static int rate;
		internal static readonly List<WorldUI> worldUIs = new List<WorldUI>();

		public static RenderMode RenderMode { get; set; }
		public static InputMode WorldInputMode { get; set; }

		/// <summary>The screen UI's document.</summary>
		public static Document document
		{
			get
			{
				if (screenDocument == null) screenDocument = new Document(null);
				return screenDocument;
			}
		}

		internal static bool HasScreenDocument { get { return screenDocument != null; } }

		/// <summary>Sets up the screen document and the object whose Update runs PowerUI's work (HTTP requests).</summary>
		public static void Start()
		{
			if (screenDocument == null) screenDocument = new Document(null);
			EnsureUpdater();
		}

		/// <summary>The redraw rate in frames a second; kept, as nothing is drawn.</summary>
		public static void SetRate(int framesPerSecond) { rate = framesPerSecond; }

		/// <summary>Nothing is drawn, so there is nothing to redraw.</summary>
		public static void RedrawNow() { }

		internal static void EnsureUpdater()
		{
			if (updater != null) return;
			updater = new GameObject("#PowerUI");
			updater.AddComponent<Updater>();
			Object.DontDestroyOnLoad(updater);
		}

		/// <summary>The WorldUIs whose GameObject still exists, oldest first.</summary>
		internal static List<WorldUI> LiveWorldUIs()
		{
			worldUIs.RemoveAll(w => w.gameObject == null);
			return new List<WorldUI>(worldUIs);
		}

		/// <summary>Forgets every document, WorldUI, cached image, focus and pending request (EngineHost.Reset).</summary>
		internal static void ResetState()
		{
			screenDocument = null;
			updater = null;
			worldUIs.Clear();
			RenderMode = RenderMode.Atlas;
			WorldInputMode = InputMode.Physics;
			rate = 0;
			ImageCache.images.Clear();
			Input.focused = null;
			Input.CameraFor3DInput = null;
			HttpRequest.pending.Clear();
		}

		class Updater : MonoBehaviour
		{
			void Update() { HttpRequest.Poll(); }
		}
	}

	/// <summary>A UI in the 3D world: a GameObject (named as given) that shows a document.</summary>
	public class WorldUI
	{
		readonly GameObject root;
		readonly Document doc;
		internal int width, height;
		internal int pixelsPerUnitX = 100, pixelsPerUnitY = 100;
		internal float depthResolution = 0.01f;
		internal float originX = 0.5f, originY = 0.5f;

		/// <summary>A WorldUI the size of the screen.</summary>
		public WorldUI(string name) : this(name, Screen.width, Screen.height) { }

		public WorldUI(string name, int widthPX, int heightPX)
		{
			root = new GameObject(name);
			root.AddComponent<MeshFilter>();
			// The document is drawn with a material of its own.
			root.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
			width = widthPX;
			height = heightPX;
			doc = new Document(this);
			UI.worldUIs.Add(this);
		}

		public GameObject gameObject { get { return root; } }
		public Transform transform { get { return root.transform; } }
		public Document document { get { return doc; } }

		/// <summary>The layer of its GameObject.</summary>
		public int Layer
		{
			get { return root.layer; }
			set { root.layer = value; }
		}

		public FilterMode TextFilterMode { get; set; }

		/// <summary>The document's size in pixels.</summary>
		public void SetDimensions(int widthPX, int heightPX)
		{
			width = widthPX;
			height = heightPX;
		}

		/// <summary>Pixels per world unit.</summary>
		public void SetResolution(int pixelsPerUnit) { SetResolution(pixelsPerUnit, pixelsPerUnit); }

		public void SetResolution(int x, int y)
		{
			pixelsPerUnitX = x;
			pixelsPerUnitY = y;
		}

		/// <summary>World distance between stacked elements.</summary>
		public void SetDepthResolution(float depth) { depthResolution = depth; }

		/// <summary>Where the GameObject's position lies on the UI, 0..1 from the left and from the bottom.</summary>
		public void SetOrigin(float x, float y)
		{
			originX = x;
			originY = y;
		}

		/// <summary>Nothing is drawn, so there is nothing to rebuild.</summary>
		public void UpdateResolution() { }

		/// <summary>The UI is done with: its GameObject is destroyed.</summary>
		public void Expire()
		{
			if (root != null) Object.Destroy(root);
		}
	}

	public static class Input
	{
		/// <summary>The element that has the focus (an input that typed text goes to).</summary>
		internal static Element focused;

		public static Camera CameraFor3DInput;

		/// <summary>Sends a press and a release to the element, as a click on it would.</summary>
		public static void ClickOn(Element element, UIEvent uiEvent)
		{
			HtmlHost.Press(element, uiEvent);
		}
	}

	public class UIEvent
	{
		/// <summary>The element whose handler runs.</summary>
		public Element target;
		/// <summary>The WorldUI of the target's document; null on the screen UI.</summary>
		public WorldUI worldUI;
		public int clientX;
		public int clientY;
		/// <summary>True while the button is down (a press), false on the release.</summary>
		public bool heldDown;

		public UIEvent(int x, int y, bool down)
		{
			clientX = x;
			clientY = y;
			heldDown = down;
		}
	}

	/// <summary>Finds the element of a WorldUI that a physics raycast hit.</summary>
	public class HitResult
	{
		public bool Success;
		public Element HitElement;

		/// <summary>With no layout to place elements, a hit on a WorldUI's GameObject (or a child of it) hits its body.</summary>
		public void FindElement(RaycastHit hit)
		{
			Success = false;
			HitElement = null;
			Transform hitTransform = hit.transform;
			if (hitTransform == null) return;
			foreach (WorldUI ui in UI.LiveWorldUIs())
			{
				for (Transform t = hitTransform; t != null; t = t.parent)
				{
					if (t != ui.transform) continue;
					HitElement = ui.document.body;
					Success = true;
					return;
				}
			}
		}
	}
}

/// <summary>
/// Textures made at run time, served as cache://name. It is PowerUI's, but it lives in the global
/// namespace: QuizzHtmlHelper (namespace ZenveRa, no using PowerUI) names it unqualified, as does
/// FullScreenHelperHtml.
/// </summary>
public static class ImageCache
{
	internal static readonly Dictionary<string, Texture2D> images = new Dictionary<string, Texture2D>();

	public static void Add(string name, Texture2D image) { images[name] = image; }

	internal static Texture2D Get(string name)
	{
		Texture2D t;
		return images.TryGetValue(name, out t) ? t : null;
	}
}
