// Stand-in for Unity's colliders, physics queries, Animation, Terrain, Time, Input, WaitForSeconds and Header:
// only the members that the scripts, the example and the tests use.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get => isEnabled; set => isEnabled = value; }
	}

	public class BoxCollider : Collider
	{
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		Vector3 WorldCenter => transform.position + transform.rotation * center;

		// the point of the capsule's axis nearest to the box centre, within the capsule's radius of the box
		internal bool Overlaps(CharacterController body)
		{
			Vector3 box = WorldCenter, axis = body.transform.position + body.center;
			float half = Math.Max(0, body.height / 2 - body.radius);
			axis.y += Math.Clamp(box.y - axis.y, -half, half);
			Vector3 local = Quaternion.Inverse(transform.rotation) * (axis - box);
			Vector3 inside = new Vector3(Math.Clamp(local.x, -size.x / 2, size.x / 2),
				Math.Clamp(local.y, -size.y / 2, size.y / 2), Math.Clamp(local.z, -size.z / 2, size.z / 2));
			return (local - inside).sqrMagnitude <= body.radius * body.radius;
		}

		// slab test in the box's own space; a ray that starts inside the box does not hit it, as in Unity
		internal bool Cast(Vector3 origin, Vector3 direction, out float distance)
		{
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 o = inverse * (origin - WorldCenter), d = inverse * direction;
			float[] start = { o.x, o.y, o.z }, step = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(step[i]) < 1e-7f)
				{
					if (Math.Abs(start[i]) > half[i]) far = float.NegativeInfinity;
					continue;
				}
				float t1 = (-half[i] - start[i]) / step[i], t2 = (half[i] - start[i]) / step[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && near >= 0;
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		public void Move(Vector3 motion) => transform.position += motion;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		// nearest enabled BoxCollider of the scene along the ray
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = default;
			bool found = false;
			Vector3 d = direction.normalized;
			foreach (BoxCollider box in Host.Live().SelectMany(go => go.components.OfType<BoxCollider>()))
			{
				if (box.enabled && box.Cast(origin, d, out float distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
				{
					hitInfo = new RaycastHit { point = origin + d * distance, distance = distance, collider = box };
					found = true;
				}
			}
			return found;
		}
	}

	// the clip that CrossFade last asked for
	public class Animation : Behaviour
	{
		public string clip;

		public void CrossFade(string animation) => clip = animation;
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;
	}

	public class TerrainData : Object
	{
		public Vector3 size;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		public static bool GetKey(string name) => Host.keys.Contains(name);
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}
}
