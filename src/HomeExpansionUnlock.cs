/*
 * Hides a home element until the player level reaches unlockLevel, then fades it in by lowering
 * each material's _Cutoff from 1 to 0.05 over 2.5 s. Start hides the object, registers it with
 * GameController, gathers material instances and stops Update. CheckUnlockState activates the
 * object and restarts the fade.
 */
using UnityEngine;
using System.Collections.Generic;


public class HomeExpansionUnlock : MonoBehaviour
{
	private const float revealShadeTime = 2.5f;
	
	
	/// <summary>
	/// The high default keeps the element locked unless a level is set.
	/// </summary>
	public int unlockLevel = 99999;
	
	
	private static readonly Logger log = new Logger( typeof( HomeExpansionUnlock ));
	
	private float TimeSinceEnabled { get; set; }
	private List<Renderer> ElementRenderers { get; set; }
	private List<Material> ElementMaterials { get; set; }
	
	
	
	public void Awake ()
	{
		TimeSinceEnabled = 0;
		ElementRenderers = new List<Renderer>();
		ElementMaterials = new List<Material>();
	}
	
	public void Start ()
	{
		gameObject.SetActive (false);
		GameController.AddToHomeExpansionList (this);
		
		
		// PRETTIFICATION
		
		ElementRenderers = new List<Renderer> (GetComponentsInChildren <Renderer> (true));
		ElementMaterials = new List<Material>();
			
		foreach (var elementRenderer in ElementRenderers)
		{
			// Renderer.materials returns per-renderer instances, so the cutoff changes affect only
			// this object.
			if (elementRenderer.materials != null)
			{
				foreach (var elementMaterial in elementRenderer.materials)
				{
					if (elementMaterial != null)
					{
						ElementMaterials.Add (elementMaterial);
						continue;
					}
				
					log.Error (Logger.User.Fendario, "elementMaterial == null");
				}
			}
		}
		
		
		enabled = false;
	}
	
	
	
	public void Update ()
	{
		TimeSinceEnabled += Time.deltaTime;
		float t = Mathf.Clamp01 (TimeSinceEnabled / revealShadeTime);
		// At 1.25 s, t = 0.5 and cutoff = 0.525; the value ends at 0.05.
		float cutoffValue = 1 - t * 0.95f;
		
		foreach (var material in ElementMaterials)
		{
			material.SetFloat ("_Cutoff", cutoffValue);
		}
		
		
		if (t >= 1)
		{
			enabled = false;
		}
	}
	
	
	
	public void CheckUnlockState()
	{
		// An element that is already active is skipped, and nothing here ever hides one again.
		if (gameObject.activeInHierarchy)
			return;
		
		bool goingToUnlock = false;
		
		// Without a GameController instance, the element stays hidden.
		if (GameController.Instance != null)
		{
			int playerLevel = GameController.Instance.PlayerLevel;
			
			if (playerLevel >= unlockLevel)
			{			
				goingToUnlock = true;
			}
		}
		
		if (goingToUnlock)
		{
			gameObject.SetActive (true);
			enabled = true;
			TimeSinceEnabled = 0f;
		}
		
	}
}
