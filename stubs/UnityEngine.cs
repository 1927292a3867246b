// Stand-in for the Unity engine (UnityEngine), which no registry serves: a plain replacement with
// only the members that src/ calls and that the stand-in game builds its objects with. Every
// object is active, so includeInactive changes nothing here.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }

		/// <summary>
		/// A real copy: changing a field of the copy leaves the original as it was.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			T copy = (T)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}

	public class GameObject : Object {
		private readonly List<GameObject> children = new List<GameObject>();
		private readonly List<Component> components = new List<Component>();

		public GameObject(string name, GameObject parent = null) {
			this.name = name;
			parent?.children.Add(this);
		}

		/// <summary>
		/// Runs the new component's Awake, as the engine does.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
			return component;
		}

		public T GetComponentInChildren<T>() where T : Component {
			return GetComponentsInChildren<T>(false).FirstOrDefault();
		}

		/// <summary>
		/// This object's components, then each child's in turn, depth first.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			return components.OfType<T>().Concat(children.SelectMany(child => child.GetComponentsInChildren<T>(includeInactive))).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
	}

	public class MonoBehaviour : Component {
	}

	public class Renderer : Component {
	}

	public class Material : Object {
		public Color color;
		public Texture2D mainTexture;
	}

	public class Texture2D : Object {
		private readonly int width;
		private readonly Color[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) {
			pixels[y * width + x] = color;
		}
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture) {
			return new Sprite { texture = texture };
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f) {
		}

		public static Color red => new Color(1f, 0f, 0f);
		public static Color green => new Color(0f, 1f, 0f);
		public static Color blue => new Color(0f, 0f, 1f);
		public static Color yellow => new Color(1f, 1f, 0f);
		public static Color white => new Color(1f, 1f, 1f);
	}
}

namespace UnityEngine.Rendering {
	public enum ShadowCastingMode {
		On
	}
}

namespace UnityEngine.AddressableAssets {
	/// <summary>
	/// Points at an asset by its address.
	/// </summary>
	public class AssetReferenceT<TObject> where TObject : Object {
		public string address { get; }

		public AssetReferenceT(string address) {
			this.address = address;
		}
	}
}

namespace UnityEngine.ResourceManagement.AsyncOperations {
	public struct AsyncOperationHandle<TObject> {
		private readonly TObject result;

		internal AsyncOperationHandle(TObject result) {
			this.result = result;
		}

		/// <summary>
		/// Blocks until the asset is loaded; here it is loaded already.
		/// </summary>
		public TObject WaitForCompletion() {
			return result;
		}
	}
}
