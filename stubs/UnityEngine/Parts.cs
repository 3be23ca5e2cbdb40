// Stand-in for the game engine's script API (UnityEngine), not the engine: sound, light, effects,
// camera, art and the script attributes. Nothing is drawn or heard: a played sound leaves a log line.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, minDistance = 1, pitch = 1;

		public void Play() => Engine.Log("sound " + clip?.name + " at " + transform.position);

		public void PlayOneShot(AudioClip clip, float volumeScale) => Engine.Log("sound " + clip.name + " at " + transform.position);
	}

	public class Light : Behaviour { }

	public class Renderer : Behaviour { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class Camera : Behaviour
	{
		public static Camera main => (Camera)GameObject.scene.FirstOrDefault(g => g.tag == "MainCamera")?.GetComponent(typeof(Camera));
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class GUISkin : Object { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	public class HideInInspector : Attribute { }
}
