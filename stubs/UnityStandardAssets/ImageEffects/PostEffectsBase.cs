// Stand-in for Standard Assets' PostEffectsBase (outside code): the members the image effects
// call, with the stand-in engine supporting every effect that has a shader.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class PostEffectsBase : MonoBehaviour {
		protected bool isSupported = true;

		protected bool CheckSupport(bool needDepth) {
			isSupported = true;
			return isSupported;
		}

		/// <summary>No shader: null and not supported; else the material, made for that shader when needed.</summary>
		protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create) {
			if (s == null) {
				isSupported = false;
				return null;
			}
			if (m2Create != null && m2Create.shader == s) {
				return m2Create;
			}
			return new Material(s);
		}

		protected void ReportAutoDisable() {
			Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
		}

		public virtual bool CheckResources() {
			Debug.LogWarning("CheckResources () for " + ToString() + " should be overwritten.");
			return isSupported;
		}
	}
}
