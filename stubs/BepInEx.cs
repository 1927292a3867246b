// Stand-in for the BepInEx mod loader, which no registry serves: a plain replacement with the
// plug-in base class, its logger and the attributes that src/ names.
using System;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx {
	public class BaseUnityPlugin : MonoBehaviour {
		protected ManualLogSource Logger { get; }

		protected BaseUnityPlugin() {
			Logger = new ManualLogSource(GetType().Name);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class BepInPlugin : Attribute {
		public BepInPlugin(string GUID, string Name, string Version) {
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class BepInDependency : Attribute {
		public enum DependencyFlags {
			HardDependency = 1
		}

		public BepInDependency(string DependencyGUID, DependencyFlags Flags) {
		}
	}
}

namespace BepInEx.Logging {
	public class ManualLogSource {
		public string SourceName { get; }

		public ManualLogSource(string sourceName) {
			SourceName = sourceName;
		}
	}
}
