// Stand-in for the Unity engine (not Unity itself): 2D bodies and trigger colliders, no physics
// engine. The player loop overlaps the colliders each frame.
using System;

namespace UnityEngine
{
	/// <summary>Position and rotation read and write the transform.</summary>
	public sealed class Rigidbody2D : Component
	{
		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public float rotation
		{
			get
			{
				Quaternion q = transform.rotation;
				return Mathf.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.y * q.y + q.z * q.z)) * Mathf.Rad2Deg;
			}
			set { transform.rotation = Quaternion.Euler(0, 0, value); }
		}

		public void MovePosition(Vector2 position) { this.position = position; }
		public void MoveRotation(float angle) { rotation = angle; }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal Vector3 Center() { return transform.position + Vector3.Scale(offset, transform.lossyScale); }

		internal Vector3 HalfSize()
		{
			Vector3 size = Vector3.Scale(Extent(), transform.lossyScale);
			return new Vector3(Math.Abs(size.x), Math.Abs(size.y));
		}

		internal abstract Vector2 Extent();
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Extent() { return size * 0.5f; }
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 Extent() { return new Vector2(radius, radius); }
	}
}
