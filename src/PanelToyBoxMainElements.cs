using UnityEngine;

using System;



/// <summary>
/// Contains references to all child objects that are mutually used from the main 
/// and the category toybox panel.
/// Keep in mind: The main panel from which this class is derived follows the DRY principle. Its 
/// purpose is to periodically update the out-dated toybox panels. We therefore
/// do NOT need to update purchase information.
/// </summary>
[Obsolete("Outdated class. To be removed soon.")]
public class PanelToyBoxMainElements : AbstractPanelDeclarations
{
	/// <summary>
	/// All fields are wired in the editor; nothing in this class assigns them.
	/// </summary>
	public GameObject selectionMarker;
	public GameObject goShopMain;
	public UIPanel goToyBoxMain;
	public UIPanel panelToyBoxCategory;
	public UIPanel panelToyBoxCategoryContent;
	public UITable tableCategoryItems;
	public GameObject itemEntryTemplateClosed;
	public UILabel labelMainTitle;
	public UILabel labelCategoryTitle;
	public UILabel labelMainCoins;
	public UILabel labelCategoryCoins;
	public UILabel labelMainConsumableStorageCoinMagnet;
	public UILabel labelMainConsumableStorageForwardBoost;
	public UILabel labelMainConsumableStorageShield;
	public UILabel labelCategoryConsumableStorageCoinMagnet;
	public UILabel labelCategoryConsumableStorageForwardBoost;
	public UILabel labelCategoryConsumableStorageShield;
}
