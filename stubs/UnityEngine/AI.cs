// A stand-in for the Unity engine: the navmesh agent. There is no navmesh: an agent goes straight to its
// destination at its speed, through walls.
using System;

namespace UnityEngine.AI
{
	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 v;
		bool pushed, going;
		public float speed { get; set; } = 3.5f;
		public float acceleration { get; set; } = 8;
		public Vector3 destination { get; private set; }
		public Vector3 velocity { get { return v; } set { v = value; pushed = true; } }

		/// <summary>
		/// Always returns true here; Unity returns false when the path request fails, and Unity's
		/// destination can also be set directly.
		/// </summary>
		public bool SetDestination(Vector3 target) { destination = target; going = true; return true; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; going = false; v = Vector3.zero; return true; }

		internal void Step(float dt)
		{
			if (!live || dt <= 0) return;
			if (pushed)
			{
				pushed = false;
				transform.position = transform.position + v * dt;
				return;
			}
			if (!going) { v = Vector3.zero; return; }
			Vector3 to = destination - transform.position;
			to.y = 0;
			float step = speed * dt;
			if (to.magnitude <= step)
			{
				transform.position = new Vector3(destination.x, transform.position.y, destination.z);
				v = Vector3.zero;
				going = false;
				return;
			}
			Vector3 move = to.normalized * step;
			transform.position = transform.position + move;
			transform.rotation = Quaternion.LookRotation(move, Vector3.up);
			v = move * (1 / dt);
		}
	}
}
