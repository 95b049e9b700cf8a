// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour with coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public ParticleSystem particleSystem { get { return owner.particleSystem; } }

		public T GetComponent<T>() where T : class
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			return owner.GetComponentsInChildren<T>();
		}

		public T GetComponentInParent<T>() where T : class
		{
			return owner.GetComponentInParent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		// Runs to the first yield at once; a coroutine ends with its behaviour's object.
		public Coroutine StartCoroutine( IEnumerator routine )
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			coroutine.Advance();
			if( !coroutine.done )
				EngineHost.coroutines.Add( coroutine );
			return coroutine;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds( float seconds )
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal bool endOfFrame;
		internal float resumeAt;
		internal int frame;

		internal void Advance()
		{
			if( !EngineHost.Run( () => done = !routine.MoveNext() ) || done )
			{
				done = true;
				return;
			}
			object yielded = routine.Current;
			frame = Time.frameCount;
			endOfFrame = yielded is WaitForEndOfFrame;
			// Any other yielded value, a nested Coroutine or an AsyncOperation included, resumes
			// on the next frame here, whereas Unity waits for those to finish.
			resumeAt = yielded is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		}
	}
}
