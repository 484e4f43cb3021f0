/*
 * Records one placed item: its object, config, spawn position and the Eddington character it came
 * from, plus which transforms should be followed after spawning. The constructor fills the
 * tracking data from the object's components. Empty space items, which have no object, keep an
 * empty tracking list and no main transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneratedItemDescription
{
	public GeneratedItemDescription(GameObject gameObject, ItemConfiguration itemConfiguration, Vector3 itemSpawnPosition, string generationCharacter = "")
	{
		GameObject = gameObject;
		ItemConfiguration = itemConfiguration;
		ItemSpawnPosition = itemSpawnPosition;

        // I guess by caching the rigidbodies we avoid usage of the slow function GetComplexGameObjectTerrainDistance during 
        // RemovePastItemsFromLevel() => really should not need TerrainQuery.GetComplexGameObjectTerrainDistance() in the first place though.

		ChildObjectsToTrack = new List<KeyValuePair<Transform, GameObject>>();

		EddingtonCharacter = generationCharacter;

		if (gameObject != null)
		{
            // Whether or not the root has a rigidbody, MainTransformToTrack ends up as the root
            // transform once the fallback at the end has run.
            Rigidbody mainRigidbody = gameObject.rigidbody;
            if (mainRigidbody != null)
            {
                MainTransformToTrack = gameObject.transform;
            }

			// The true argument includes inactive children; kinematic rigidbodies are left out of
			// tracking.
			Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>(true);
			if (rigidbodies.Length > 0)
			{
				foreach (Rigidbody rigidbody in rigidbodies)
				{
                    if (rigidbody.isKinematic == false)
                    {
                        ChildObjectsToTrack.Add(new KeyValuePair<Transform, GameObject>(rigidbody.transform, rigidbody.gameObject));
                    }

				}
			}

            // A child that has both a non-kinematic rigidbody and an Animation is added twice.
            Animation[] animations = gameObject.GetComponentsInChildren<Animation>(true);
            if (animations.Length > 0)
            {
                foreach (Animation animation in animations)
                {
                    ChildObjectsToTrack.Add(new KeyValuePair<Transform, GameObject>(animation.transform, animation.gameObject));
                }
            }

			if (MainTransformToTrack == null) MainTransformToTrack = gameObject.transform;
		}
	}

	public GameObject GameObject { get; set; }

	public ItemConfiguration ItemConfiguration { get; set; }

	public Vector3 ItemSpawnPosition { get; set; }

	public Transform MainTransformToTrack { get; set; }

	public List<KeyValuePair<Transform, GameObject>> ChildObjectsToTrack { get; set; }

	public string EddingtonCharacter { get; set; }
}
