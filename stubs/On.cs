// Stand-in for the generated hook assembly (the On.* namespaces), which no registry serves: a plain
// replacement holding the hooks set on the character-select screen's Awake.
using System.Collections.Generic;

namespace On.RoR2.UI {
	public static class CharacterSelectController {
		public delegate void orig_Awake(global::RoR2.UI.CharacterSelectController self);

		public delegate void hook_Awake(orig_Awake orig, global::RoR2.UI.CharacterSelectController self);

		private static readonly List<hook_Awake> hooks = new List<hook_Awake>();

		public static event hook_Awake Awake {
			add { hooks.Add(value); }
			remove { hooks.Remove(value); }
		}

		/// <summary>
		/// Each hook wraps the ones added before it, with the original Awake innermost.
		/// </summary>
		internal static void Invoke(global::RoR2.UI.CharacterSelectController self, orig_Awake original) {
			orig_Awake chain = original;
			foreach (hook_Awake hook in hooks) {
				orig_Awake inner = chain;
				chain = controller => hook(inner, controller);
			}
			chain(self);
		}

		internal static void Clear() {
			hooks.Clear();
		}
	}
}
