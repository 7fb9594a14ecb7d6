// Stand-in for the Population Engine asset (PopulationEngine.PopulationGenerator), outside code that no registry
// serves: only the members that TerrainGeneratorController uses.
using System;
using UnityEngine;

namespace PopulationEngine
{
	public class PopulationGenerator : MonoBehaviour
	{
		public GameObject[] objectsToSpawn;
		public int totalToSpawn;
		public string[] spawnOnTags;
		public float spawnRadius;

		const float castHeight = 1000f;

		// Casts down at random points within spawnRadius of itself; where the first collider hit has one of
		// spawnOnTags, a random one of objectsToSpawn is put there as its child. Stops at totalToSpawn children
		// or after totalToSpawn points.
		public void StartGeneratingInstant()
		{
			for (int tries = 0; tries < totalToSpawn && transform.childCount < totalToSpawn; tries++)
			{
				float angle = UnityEngine.Random.Range(0f, 2f * MathF.PI);
				float distance = spawnRadius * Mathf.Sqrt(UnityEngine.Random.Range(0f, 1f));
				Vector3 origin = transform.position + new Vector3(MathF.Cos(angle) * distance, castHeight, MathF.Sin(angle) * distance);
				RaycastHit hit;
				if (objectsToSpawn.Length > 0 && Physics.Raycast(origin, Vector3.down, out hit) && Array.IndexOf(spawnOnTags, hit.collider.tag) >= 0)
				{
					GameObject spawned = Instantiate(objectsToSpawn[UnityEngine.Random.Range(0, objectsToSpawn.Length)], hit.point, Quaternion.identity);
					spawned.transform.parent = transform;
				}
			}
		}
	}
}
