// Stand-in for the Unity engine: GameObject, with components, layers and the Unity 4 shortcuts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefab;
		[NonSerialized] internal bool kept;
		[NonSerialized] private readonly Transform ownTransform;

		public int layer;

		public GameObject( string name )
		{
			this.name = name;
			ownTransform = new Transform();
			Attach( ownTransform );
			EngineHost.objects.Add( this );
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		internal GameObject Root
		{
			get { return transform.parent ? transform.parent.gameObject.Root : this; }
		}

		// Prefabs are kept out of the scene: no messages, no physics.
		internal bool InScene
		{
			get { return !destroyed && !Root.prefab; }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			SetSerializedDefaults( component );
			Attach( component );
			// While a scene builder runs, Awake waits until the whole scene exists, whereas Unity
			// runs it inside AddComponent.
			if( InScene && !EngineHost.building )
				EngineHost.Wake( component );
			return component;
		}

		internal void Attach( Component component )
		{
			component.owner = this;
			components.Add( component );
		}

		// Null serialized fields start as Unity's serializer leaves them.
		private static void SetSerializedDefaults( Component component )
		{
			if( !( component is MonoBehaviour ) )
				return;
			foreach( FieldInfo f in component.GetType().GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ) )
			{
				if( ( !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null ) || ( f.Attributes & FieldAttributes.NotSerialized ) != 0 || f.GetValue( component ) != null )
					continue;
				Type t = f.FieldType;
				if( t.IsArray )
					f.SetValue( component, Array.CreateInstance( t.GetElementType(), 0 ) );
				else if( t.IsGenericType && t.GetGenericTypeDefinition() == typeof( List<> ) )
					f.SetValue( component, Activator.CreateInstance( t ) );
				else if( t == typeof( string ) )
					f.SetValue( component, "" );
				else if( t == typeof( GUIStyle ) )
					f.SetValue( component, new GUIStyle() );
			}
		}

		public T GetComponent<T>() where T : class
		{
			List<T> found = GetComponents<T>();
			return found.Count > 0 ? found[0] : null;
		}

		internal List<T> GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach( Component c in components )
				if( c is T t && c )
					found.Add( t );
			return found;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			Collect( found );
			return found.ToArray();
		}

		private void Collect<T>( List<T> found ) where T : class
		{
			found.AddRange( GetComponents<T>() );
			foreach( Transform child in transform.children )
				child.gameObject.Collect( found );
		}

		public T GetComponentInParent<T>() where T : class
		{
			for( Transform t = transform; t; t = t.parent )
			{
				T found = t.gameObject.GetComponent<T>();
				if( found != null )
					return found;
			}
			return null;
		}

		internal GameObject Clone( Dictionary<object, object> map, Transform parent )
		{
			GameObject copy = new GameObject( name ) { layer = layer };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.CopyLocal( transform, parent );
			foreach( Component c in components )
			{
				if( c is Transform )
					continue;
				Component cc = (Component)Activator.CreateInstance( c.GetType(), true );
				copy.Attach( cc );
				map[c] = cc;
			}
			foreach( Transform child in transform.children )
				child.gameObject.Clone( map, copy.transform );
			return copy;
		}
	}
}
