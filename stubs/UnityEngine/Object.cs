// Stand-in for the Unity engine (namespace UnityEngine): Object, with Unity's null rules,
// Instantiate, Destroy and DontDestroyOnLoad. Only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] private string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object equals null and converts to false, as in Unity.
		public static implicit operator bool( Object o )
		{
			return !ReferenceEquals( o, null ) && !o.destroyed;
		}

		public static bool operator ==( Object a, Object b )
		{
			if( !a || !b )
				return !a && !b;
			return ReferenceEquals( a, b );
		}

		public static bool operator !=( Object a, Object b )
		{
			return !( a == b );
		}

		public override bool Equals( object o )
		{
			return ReferenceEquals( this, o );
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}

		// Takes effect at the end of the frame; a GameObject takes its children with it.
		public static void Destroy( Object o )
		{
			if( o )
				EngineHost.pendingDestroy.Add( o );
		}

		public static void DontDestroyOnLoad( Object o )
		{
			GameObject go = o as GameObject ?? ( (Component)o ).gameObject;
			go.Root.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach( GameObject go in EngineHost.objects )
				if( go.InScene )
					foreach( Component c in go.components )
						if( c is T t && c )
							return t;
			return null;
		}

		// Clones the whole hierarchy with every field of every component; references into the
		// original hierarchy point at the clone's parts. The clone is put in the scene and woken.
		public static T Instantiate<T>( T original, Vector3 position, Quaternion rotation ) where T : Object
		{
			GameObject source = original as GameObject ?? ( (Component)(Object)original ).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>( ReferenceEqualityComparer.Instance );
			GameObject copy = source.Clone( map, null );
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach( KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>( map ) )
				if( pair.Key is Component && !( pair.Key is Transform ) )
					CopyFields( pair.Key, pair.Value, map );
			EngineHost.Wake( copy );
			return (T)map[original];
		}

		private static void CopyFields( object from, object to, Dictionary<object, object> map )
		{
			for( Type t = from.GetType(); t != typeof( Object ); t = t.BaseType )
				foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					if( ( f.Attributes & FieldAttributes.NotSerialized ) == 0 )
						f.SetValue( to, Remap( f.GetValue( from ), map ) );
		}

		private static object Remap( object value, Dictionary<object, object> map )
		{
			if( value == null )
				return null;
			if( map.TryGetValue( value, out object mapped ) )
				return mapped;
			if( value is Material material )
				return new Material { color = material.color };
			if( value is Array array )
			{
				Array copy = Array.CreateInstance( array.GetType().GetElementType(), array.Length );
				for( int i = 0; i < array.Length; i++ )
					copy.SetValue( Remap( array.GetValue( i ), map ), i );
				return copy;
			}
			if( value is IList list && value.GetType().IsGenericType )
			{
				IList copy = (IList)Activator.CreateInstance( value.GetType() );
				foreach( object item in list )
					copy.Add( Remap( item, map ) );
				return copy;
			}
			return value;
		}
	}
}
