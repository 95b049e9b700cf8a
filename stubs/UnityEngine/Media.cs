// Stand-in for the Unity engine: renderers, materials, particles, text meshes, textures, audio and
// gizmos. Nothing is drawn or heard; what is asked is kept, and a sound played is logged.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		// Set by the host: nothing is rendered.
		public Bounds bounds;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Texture2D : Object
	{
		public readonly int width;
		public readonly int height;

		public Texture2D( int width, int height )
		{
			this.width = width;
			this.height = height;
		}
	}

	public class AudioClip : Object
	{
		// Stand-in only: the host names its blank clips.
		public AudioClip( string name )
		{
			this.name = name;
		}
	}

	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool loop;
		public AudioRolloffMode rolloffMode;
		public float volume = 1;
		public float pitch = 1;
		[NonSerialized] public bool isPlaying;
		// Stand-in only: every clip played, in order.
		[NonSerialized] public readonly List<AudioClip> played = new List<AudioClip>();

		public void Play()
		{
			isPlaying = true;
			Played( clip );
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot( AudioClip oneShot )
		{
			Played( oneShot );
		}

		private void Played( AudioClip sound )
		{
			played.Add( sound );
			Debug.Log( "Sound: " + ( sound ? sound.name : "none" ) + " on " + name );
		}
	}

	public static class Gizmos
	{
		public static void DrawCube( Vector3 center, Vector3 size )
		{
		}
	}
}
