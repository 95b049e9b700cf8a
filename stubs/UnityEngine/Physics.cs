// Stand-in for the Unity engine: rigidbodies, box colliders, ray and capsule tests against their
// world boxes, and collision messages. No gravity and no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity physics with unrotated world boxes in place of real shapes. Raycast, the
	/// capsule tests and Step all measure those boxes, and Step sends collision messages only when
	/// boxes overlap.
	/// </summary>
	public enum ForceMode
	{
		Force,
		VelocityChange
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public void AddForce( Vector3 force, ForceMode mode )
		{
			if( mode == ForceMode.Force )
				velocity += force / mass * Time.fixedDeltaTime;
			else
				velocity += force;
		}
	}

	public class Collider : Component
	{
		/// <summary>
		/// Any collider other than a BoxCollider is a zero-size box at its position here, unlike
		/// Unity, where bounds covers the collider's own shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds( transform.position, Vector3.zero ); } }

		// The nearest Rigidbody among the collider's object and its parents.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for( Transform t = transform; t; t = t.parent )
					if( t.rigidbody )
						return t.rigidbody;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The world box; rotation is ignored, of the centre too.
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale( size, transform.lossyScale );
				return new Bounds( transform.position + Vector3.Scale( center, transform.lossyScale ), new Vector3( Math.Abs( s.x ), Math.Abs( s.y ), Math.Abs( s.z ) ) );
			}
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray( Vector3 origin, Vector3 direction )
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Rigidbody rigidbody;
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public Transform transform { get { return gameObject.transform; } }
	}

	public static class Physics
	{
		public static float minPenetrationForPenalty = 0.01f;

		private static Dictionary<(GameObject, GameObject), bool> touching = new Dictionary<(GameObject, GameObject), bool>();

		internal static List<Collider> Colliders( int layerMask )
		{
			List<Collider> found = new List<Collider>();
			foreach( GameObject go in EngineHost.objects )
				if( go.InScene && ( layerMask & ( 1 << go.layer ) ) != 0 )
					foreach( Collider c in go.GetComponents<Collider>() )
						found.Add( c );
			return found;
		}

		// Rays ignore colliders that they start inside.
		public static bool Raycast( Ray ray, out RaycastHit hit, float maxDistance, int layerMask )
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach( Collider c in Colliders( layerMask ) )
			{
				Bounds b = c.bounds;
				if( b.Contains( ray.origin ) || !Enters( b, ray, out float distance ) || distance > maxDistance || distance >= hit.distance )
					continue;
				hit = new RaycastHit { distance = distance, point = ray.origin + ray.direction * distance, collider = c };
			}
			return hit.collider;
		}

		private static bool Enters( Bounds b, Ray ray, out float distance )
		{
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { b.min.x, b.min.y, b.min.z };
			float[] max = { b.max.x, b.max.y, b.max.z };
			for( int i = 0; i < 3; i++ )
			{
				if( Math.Abs( d[i] ) < 1e-6f )
				{
					if( o[i] < min[i] || o[i] > max[i] )
						near = float.MaxValue;
					continue;
				}
				float t1 = ( min[i] - o[i] ) / d[i], t2 = ( max[i] - o[i] ) / d[i];
				near = Math.Max( near, Math.Min( t1, t2 ) );
				far = Math.Min( far, Math.Max( t1, t2 ) );
			}
			distance = near;
			return near <= far;
		}

		private static Bounds Capsule( Vector3 point1, Vector3 point2, float radius )
		{
			Vector3 r = new Vector3( radius, radius, radius );
			return Bounds.FromMinMax( Vector3.Min( point1, point2 ) - r, Vector3.Max( point1, point2 ) + r );
		}

		/// <summary>
		/// Tests the box around the capsule, so points near its corners but beyond the rounded ends
		/// count as hits, unlike Unity, which tests the capsule shape.
		/// </summary>
		public static bool CheckCapsule( Vector3 start, Vector3 end, float radius, int layerMask )
		{
			Bounds capsule = Capsule( start, end, radius );
			return Colliders( layerMask ).Exists( c => c.bounds.Intersects( capsule ) );
		}

		// Sweeps the capsule's box; colliders that it starts in are ignored.
		public static bool CapsuleCast( Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, int layerMask )
		{
			Bounds start = Capsule( point1, point2, radius );
			Vector3 shift = direction.normalized * maxDistance;
			Bounds swept = Bounds.FromMinMax( Vector3.Min( start.min, start.min + shift ), Vector3.Max( start.max, start.max + shift ) );
			return Colliders( layerMask ).Exists( c => !c.bounds.Intersects( start ) && c.bounds.Intersects( swept ) );
		}

		// One step: OnCollisionEnter or OnCollisionStay for each pair of bodies whose boxes overlap
		// where the scripts left them, then drag and motion by velocity.
		internal static void Step( float dt )
		{
			List<Collider> colliders = Colliders( ~0 );
			// Each collider's body and world box, read once for the step.
			List<Rigidbody> bodies = colliders.ConvertAll( c => c.attachedRigidbody );
			List<Bounds> boxes = colliders.ConvertAll( c => c.bounds );
			Dictionary<(GameObject, GameObject), bool> now = new Dictionary<(GameObject, GameObject), bool>();
			for( int i = 0; i < colliders.Count; i++ )
			{
				for( int j = i + 1; j < colliders.Count; j++ )
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					GameObject ga = ra ? ra.gameObject : a.gameObject, gb = rb ? rb.gameObject : b.gameObject;
					if( ( !ra && !rb ) || ga == gb || now.ContainsKey( ( ga, gb ) ) || !boxes[i].Intersects( boxes[j] ) )
						continue;
					now[( ga, gb )] = true;
					string message = touching.ContainsKey( ( ga, gb ) ) || touching.ContainsKey( ( gb, ga ) ) ? "OnCollisionStay" : "OnCollisionEnter";
					EngineHost.Send( ga, message, Contact( boxes[i], ra, boxes[j], b, rb, gb ) );
					EngineHost.Send( gb, message, Contact( boxes[j], rb, boxes[i], a, ra, ga ) );
				}
			}
			// No OnCollisionExit is sent when a pair stops overlapping, unlike Unity, which sends
			// one.
			touching = now;
			foreach( GameObject go in EngineHost.objects )
			{
				Rigidbody body = go.InScene ? go.GetComponent<Rigidbody>() : null;
				if( body == null )
					continue;
				body.velocity = body.velocity * Mathf.Clamp01( 1 - body.drag * dt );
				// Angular velocity only decays here and never turns the object, unlike Unity,
				// which rotates bodies by it.
				body.angularVelocity = body.angularVelocity * Mathf.Clamp01( 1 - body.angularDrag * dt );
				go.transform.position += body.velocity * dt;
			}
		}

		// What one body is told of the other, from the step's boxes: the normal is the axis of least
		// overlap, pointing from the other body towards this one.
		private static Collision Contact( Bounds a, Rigidbody selfBody, Bounds b, Collider other, Rigidbody otherBody, GameObject otherObject )
		{
			Vector3 min = Vector3.Max( a.min, b.min ), max = Vector3.Min( a.max, b.max );
			Vector3 overlap = max - min, away = a.center - b.center;
			Vector3 normal = overlap.x <= overlap.y && overlap.x <= overlap.z ? new Vector3( Mathf.Sign( away.x ), 0, 0 )
				: overlap.z <= overlap.y ? new Vector3( 0, 0, Mathf.Sign( away.z ) ) : new Vector3( 0, Mathf.Sign( away.y ), 0 );
			Vector3 selfVelocity = selfBody ? selfBody.velocity : Vector3.zero;
			Vector3 otherVelocity = otherBody ? otherBody.velocity : Vector3.zero;
			return new Collision
			{
				gameObject = otherObject,
				rigidbody = otherBody,
				collider = other,
				relativeVelocity = selfVelocity - otherVelocity,
				contacts = new[] { new ContactPoint { point = ( min + max ) * 0.5f, normal = normal } }
			};
		}

		internal static void Clear()
		{
			touching.Clear();
		}
	}
}
