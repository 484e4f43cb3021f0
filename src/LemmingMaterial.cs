/*
 * Puts the lemming skin material of the toy box manager's active Skins item on this object's
 * renderer. It retries each frame until GameController exists, and again when the tracked skin
 * item is no longer active in game. Static helpers map between skins and their legacy material
 * ids, logging an error and returning null or 0 when no match or controller is found.
 */
using UnityEngine;
using System.Collections.Generic;

public class LemmingMaterial : MonoBehaviour
{
	static readonly Logger log = new Logger(typeof(LemmingMaterial));
	
	private bool materialAssigned;
	
	private ToyBoxItemSkin currentSkinItem
	{
		get;
		set;
	}
	
	public void Start ()
	{
		AssignMaterial();
	}
	
	public void Update()
	{
		// Start may run before GameController.Instance exists; this keeps trying until a lookup
		// has actually run.
		if(!materialAssigned)
		{
			AssignMaterial();
		}
		
		// When the active skin changes, the old item reports itself inactive, so the lookup runs
		// again and picks up the newly active item.
		if(currentSkinItem != null && !currentSkinItem.CurrentlyActiveInGame) 
		{
			AssignMaterial();
		}
	}
	
	// requests the currently activated material from the toyBoxManager and assigns it to this layer
	private void AssignMaterial ()
	{
		if(GameController.Instance != null)
		{
			currentSkinItem = GameController.Instance.ToyBoxManager.GetCurrentlyActivatedToyBoxItem<ToyBoxItemSkin>(ToyBoxCategory.Skins);
			
			if(currentSkinItem != null)
			{
				log.Debug(Logger.User.Welvetro, "Assigning lemming skin with identifier " + currentSkinItem.identifier);
				AssignMaterial(currentSkinItem.lemmingSkin);
			}
			else
			{
				log.Warn(Logger.User.Welvetro, "There is no valid lemming skin available");
			}
			// Set even when no skin was found, so a missing skin is not looked up again each
			// frame.
			materialAssigned = true;
		}
	}
	
	private void AssignMaterial ( Material material )
	{
		renderer.material = material;
	}
	
	public static Material GetLemmingSkinWithLegacyId ( int legacyId )
	{
		if(GameController.Instance != null)
		{
			List<ToyBoxItemSkin> lemmingSkins = GameController.Instance.ToyBoxManager.GetAllItemsForCategory<ToyBoxItemSkin>(ToyBoxCategory.Skins);
			// Find returns the first skin with a matching id, so if two skins share a legacy id,
			// the later one is never returned.
			ToyBoxItemSkin skin = lemmingSkins.Find(skinToFind => skinToFind.legacyMaterialId == legacyId);
			if(skin != null)
			{
				return skin.lemmingSkin;
			}
			else
			{
				log.Error(Logger.User.Welvetro, "No lemming skin found with legacy id " + legacyId);
				return null;
			}
		}
		else
		{
			log.Error(Logger.User.Welvetro, "Game controller is null, returning null as lemming skin for legacy id " + legacyId);
		}
		return null;
	}
	
	public static int GetLemmingSkinLegayMaterialIdWithIdentifier ( string identifier )
	{
		if(GameController.Instance != null)
		{
			List<ToyBoxItemSkin> lemmingSkins = GameController.Instance.ToyBoxManager.GetAllItemsForCategory<ToyBoxItemSkin>(ToyBoxCategory.Skins);
			ToyBoxItemSkin skin = lemmingSkins.Find(skinToFind => skinToFind.identifier == identifier);
			if(skin != null)
			{
				return skin.legacyMaterialId;
			}
			else
			{
				log.Error(Logger.User.Welvetro, "Returning 0, no lemming skin found with identifier" + identifier);
				// The same 0 is returned for a missing skin and a missing controller, so callers
				// cannot tell these apart from a skin whose legacy id is 0.
				return 0;
			}
		}
		else
		{
			log.Error(Logger.User.Welvetro, "Game controller is null, returning 0 as lemming skin legacy id for lemming skin with identifier " + identifier);
		}
		return 0;
	}
	
	public void ApplyLegacyMaterial ( int legacyMaterialId )
	{
		AssignMaterial(GetLemmingSkinWithLegacyId(legacyMaterialId));
	}
	
	public static int GetCurrentLemmingSkinLegacyMaterialId ()
	{
		if(GameController.Instance != null)
		{
			ToyBoxItemSkin currentSkin = GameController.Instance.ToyBoxManager.GetCurrentlyActivatedToyBoxItem<ToyBoxItemSkin>(ToyBoxCategory.Skins);
			if(currentSkin != null)
			{
				return currentSkin.legacyMaterialId;
			}
			else
			{
				log.Error(Logger.User.Welvetro, "There is no valid lemming skin available, returning 0");
				return 0;
			}
		}
		else
		{
			log.Error(Logger.User.Welvetro, "Game controller is null, returning 0 as lemming skin legacy id for the current lemming skin");
		}
		return 0;
	}
}
