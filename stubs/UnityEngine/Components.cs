// Stand-in for Unity's camera, rendering placeholders, audio, particles, animator, UI and the
// ad service: they hold what the scripts set and read, and play for the length they are given.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60;
		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject g in Engine.objects) {
					if (g.destroyed || g.tag != "MainCamera" || !g.activeInHierarchy) continue;
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		float Tan { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }
		public Ray ScreenPointToRay(Vector3 pos) {
			float x = (2 * pos.x / Screen.width - 1) * Tan * Aspect, y = (2 * pos.y / Screen.height - 1) * Tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x = l.x / (l.z * Tan * Aspect), y = l.y / (l.z * Tan);
			return new Vector3((x + 1) / 2 * Screen.width, (y + 1) / 2 * Screen.height, l.z);
		}
	}

	public class Shader : Object {
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object {
		public Shader shader;
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public Material(Shader shader) { this.shader = shader; }
		public void SetVector(string name, Vector4 value) { vectors[name] = value; }
	}
	public class RenderTexture : Object {
		public int width, height;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}
	public static class Graphics {
		public static void Blit(RenderTexture source, RenderTexture dest) { }
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
	}
	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}
	public class MeshRenderer : Renderer { }

	public class AudioClip : Object {
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}
	/// <summary>Plays for its clip's length in real time (audio does not follow the time scale).</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public float spatialBlend;
		public bool playOnAwake = true;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		[NonSerialized] float playedAt = float.NegativeInfinity;
		public void Play() { playedAt = Time.unscaledTime; }
		public bool isPlaying { get { return clip != null && Time.unscaledTime - playedAt < clip.length / Math.Abs(pitch); } }
	}

	/// <summary>Plays from its start (when its object wakes) and is alive while its duration has not passed.</summary>
	public class ParticleSystem : Component {
		public float duration = 1;
		[NonSerialized] float started;
		internal override void Awoken() { started = Time.time; }
		public bool IsAlive() { return Time.time - started < duration; }
	}

	public class Animator : Behaviour { }

	public class GUIText : Behaviour {
		public string text;
	}
}

namespace UnityEngine.Audio {
	public class AudioMixerGroup : Object { }
	public class AudioMixer : Object {
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour { public string text; }
	public class Slider : Behaviour { public float value; }
	public class Toggle : Behaviour { public bool isOn; }
}

namespace UnityEngine.EventSystems {
	public class EventSystem : Behaviour { }
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}
	/// <summary>Stand-in for the ad service: it has one ad ready and reports Finished as soon as it is shown.</summary>
	public static class Advertisement {
		public static bool IsReady() { return true; }
		public static void Show(ShowOptions options) {
			Debug.Log("Ad shown");
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
