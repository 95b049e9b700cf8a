// Stand-in for the Unity engine: Transform, with world values that follow the parents.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Transform by storing local values and working out world position, rotation
	/// and scale through the parent chain on every read. SetParent keeps each parent's children
	/// list in step.
	/// </summary>
	public class Transform : Component
	{
		[NonSerialized] private Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] private Quaternion rotationLocal = Quaternion.identity;
		// Kept as set, as Unity keeps its euler hint, so reading back gives what was written.
		[NonSerialized] private Vector3 eulerLocal;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Quaternion localRotation
		{
			get { return rotationLocal; }
			set { rotationLocal = value; eulerLocal = value.eulerAngles; }
		}

		public Vector3 localEulerAngles
		{
			get { return eulerLocal; }
			set { eulerLocal = value; rotationLocal = Quaternion.Euler( value ); }
		}

		public Vector3 lossyScale
		{
			get { return parent ? Vector3.Scale( parent.lossyScale, localScale ) : localScale; }
		}

		public Vector3 position
		{
			get { return parent ? parent.TransformPoint( localPosition ) : localPosition; }
			set { localPosition = parent ? parent.InverseTransformPoint( value ) : value; }
		}

		public Quaternion rotation
		{
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse( parent.rotation ) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler( value ); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				SetParent( value );
				position = p;
				rotation = r;
				localScale = value ? Vector3.Scale( s, Vector3.Inverse( value.lossyScale ) ) : s;
			}
		}

		internal void SetParent( Transform value )
		{
			if( !ReferenceEquals( parentTransform, null ) )
				parentTransform.children.Remove( this );
			parentTransform = value;
			if( !ReferenceEquals( value, null ) )
				value.children.Add( this );
		}

		internal void CopyLocal( Transform from, Transform newParent )
		{
			SetParent( newParent );
			localPosition = from.localPosition;
			rotationLocal = from.rotationLocal;
			eulerLocal = from.eulerLocal;
			localScale = from.localScale;
		}

		public Vector3 TransformPoint( Vector3 p )
		{
			return position + rotation * Vector3.Scale( lossyScale, p );
		}

		public Vector3 InverseTransformPoint( Vector3 p )
		{
			return Vector3.Scale( Vector3.Inverse( lossyScale ), Quaternion.Inverse( rotation ) * ( p - position ) );
		}

		public void Rotate( Vector3 axis, float angle )
		{
			localRotation = localRotation * Quaternion.AngleAxis( angle, axis );
		}

		public Transform FindChild( string childName )
		{
			return children.Find( c => c.name == childName );
		}
	}
}
