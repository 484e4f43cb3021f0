/*
 * Waits each frame until the level's item generator exists, then subscribes to its OnGenerateItems
 * event once and turns itself off. After that, every item generation gives each child scatter
 * component a new random seed.
 */
using UnityEngine;

public class MegashapeDecoratorReseed : MonoBehaviour
{
	protected static readonly Logger log = new Logger(typeof(MegashapeDecoratorReseed));
	
	private bool initialized;
	
	// Update is called once per frame
	void Update ()
	{
	    if(!initialized
            && GameController.Instance != null
            && GameController.Instance.LevelController != null
            && GameController.Instance.LevelController.ItemGenerator != null)
        {
            GameController.Instance.LevelController.ItemGenerator.OnGenerateItems += LevelItemsRegenerated;
            initialized = true;
            enabled = false;
        }
	}
    
    void LevelItemsRegenerated()
    {
        MegaLoftLayerScatterSimple[] foliageScatterComponents = GetComponentsInChildren<MegaLoftLayerScatterSimple>();
        foreach(MegaLoftLayerScatterSimple scatterComponent in foliageScatterComponents)
        {
            // UnityEngine.Random.Range with ints excludes the maximum, so the seeds range from 0
            // to int.MaxValue - 1.
            scatterComponent.Seed = Random.Range(0, int.MaxValue);
        }
    }
}
