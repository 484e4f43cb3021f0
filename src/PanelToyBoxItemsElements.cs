/*
 * Builds and drives the toy box item list. LoadItems clones one row per item from a template under
 * the table, wires each row's fold toggle and open-view activation callback, and registers the
 * rows as a one-column grid with the controller navigation. Selection changes move the selection
 * marker and scroll the draggable panel to the selected row. Folding toggles leave at most one row
 * unfolded, and an activation refreshes every row's display. CurrentUIToyBoxItems is shared by
 * these handlers and is null after ClearItems.
 */
using UnityEngine;

using System.Collections.Generic;


/// <summary>
/// Represents the Visual part of the ToyBox items panel. Its declarative
/// nature reflects the highly unspecific definition of usage.
/// </summary>
public class PanelToyBoxItemsElements : AbstractPanelDeclarations
{
	public UITable tableItems;
	public GameObject itemTemplate;
	public NGUIControllerNavigation nguiControllerNavigation;
	public UIDraggablePanel draggablePanelItems;


	private List<UIToyBoxItem> CurrentUIToyBoxItems { get; set; }


	protected override void OnInitialize()
	{
		nguiControllerNavigation.OnSelectionChanged += OnMenuSelectionChanged;
	}


	protected override void OnUpdate()
	{
		if (gameObject.activeInHierarchy && (nguiControllerNavigation != null))
		{
			var panel = nguiControllerNavigation.GetComponent<UIDraggablePanel>();
			if (panel != null)
			{
				panel.ResetPosition();
			}
		}
	}


	public void LoadItems(List<AbstractToyBoxItem> currentToyBoxItems)
	{
		ClearItems();

		CurrentUIToyBoxItems = new List<UIToyBoxItem>();

		log.Debug(Logger.User.Fendario | Logger.User.Welvetro, "Loading " + currentToyBoxItems.Count + " items");

		var index = 0;
		// One column and one row per item, so the navigation's Y index equals the index into
		// CurrentUIToyBoxItems.
		nguiControllerNavigation.sizeX = 1;
		nguiControllerNavigation.sizeY = currentToyBoxItems.Count;
		nguiControllerNavigation.uiElements = new List<UnityEngine.Component>();

		foreach (var toyBoxItem in currentToyBoxItems)
		{
			// Zero-pads single-digit indices, so index 3 gives item_03_closed while 12 gives
			// item_12_closed.
			var indexString = index.ToString();
			if (index < 10)
			{
				indexString = "0" + index.ToString();
			}

			var gameObject = NGUITools.AddChild(tableItems.gameObject, itemTemplate);
			gameObject.name = "item_" + indexString + "_closed";
			var toyBoxUIItem = gameObject.GetComponent<UIToyBoxItem>();
			toyBoxUIItem.ToyBoxItem = toyBoxItem;
			toyBoxUIItem.ToggleFolding += ToggleFolding;
			NGUITools.SetActive(gameObject, true);
			toyBoxUIItem.SelectionMarkerEnabled = false;
			toyBoxUIItem.Unfolded = false;
			CurrentUIToyBoxItems.Add(toyBoxUIItem);

			var uiOpen = toyBoxUIItem.goOpen.GetComponent<UIToyBoxItemOpen>();
			uiOpen.ToyBoxItem = toyBoxItem;
			uiOpen.ItemActivatedCallback = ItemActivated;

			nguiControllerNavigation.uiElements.Add(toyBoxUIItem);

			index++;
		}

		if (CurrentUIToyBoxItems.Count > 0)
		{
			// Mark first toy box item
			CurrentUIToyBoxItems[0].SelectionMarkerEnabled = true;
		}

		nguiControllerNavigation.ResetSelectionToZero();
		
		nguiControllerNavigation.UpdateElementsFromList();
		// Asks the table to lay out the newly added rows.
		tableItems.repositionNow = true;
	}


	public void ClearItems()
	{
		SceneHierarchyTools.RemoveAllChildren(tableItems.gameObject);
		CurrentUIToyBoxItems = null;
	}


	private void ToggleFolding(AbstractUIToyBoxItem eventSender, AbstractToyBoxItem toyBoxItem)
	{
		log.Debug(Logger.User.Fendario | Logger.User.Welvetro, "Toggle folding");

		var uiTBItem = eventSender as UIToyBoxItem;
		if (uiTBItem != null)
		{
			// Read before the loop below folds every row, so the clicked row ends up in the
			// opposite state and all others end up folded.
			var unfold = uiTBItem.Unfolded;

			// force all items to be folded
			CurrentUIToyBoxItems.ForEach(item => { item.Unfolded = false; });

			uiTBItem.Unfolded = !unfold;
			tableItems.repositionNow = true;
		}
		else
		{
			log.Error(Logger.User.Fendario, "Failed to unfold item '" + eventSender + "' because it wasn't of type UIToyBoxItem.");
		}
	}


	private void OnMenuSelectionChanged(int selectionIndexX, int selectionIndexY)
	{
		if (gameObject.activeInHierarchy && (nguiControllerNavigation.uiElements != null))
		{
			if (CurrentUIToyBoxItems != null)
			{
				CurrentUIToyBoxItems.ForEach(item => { item.SelectionMarkerEnabled = false; });
				// An out-of-range index leaves every marker off.
				if ((selectionIndexY >= 0) && (selectionIndexY < CurrentUIToyBoxItems.Count))
				{
					CurrentUIToyBoxItems[selectionIndexY].SelectionMarkerEnabled = true;
				}
			}

			ResetDraggablePanel(selectionIndexY);
		}
	}


	/// <summary>
	/// Jumps instantly to the element at the given list index.
	/// </summary>
	private void ResetDraggablePanel(int selectionIndexY)
	{
		// For the values 1||2 the panel scrolls but it will not be scrolled to the proper position. For 3 or more there is no effect.)
		int numShownItems = tableItems.children.Count;
		// With up to three rows the panel resets to its top; beyond that the selection is mapped
		// to a 0..1 position, e.g. 7 rows and selection 2 give 2 / 4 = 0.5.
		if (numShownItems > 3)
		{
			int relativeScrollItems = numShownItems - 3;
			if (relativeScrollItems < 1)
			{
				relativeScrollItems = 1;
			}

			float relativeResetPos = (float)selectionIndexY / (float)relativeScrollItems;
			draggablePanelItems.relativePositionOnReset = new Vector2(0, relativeResetPos);
			draggablePanelItems.ResetPosition();
		}
		else
		{
			draggablePanelItems.relativePositionOnReset = Vector2.zero;
			draggablePanelItems.ResetPosition();
		}
	}


	public void Repaint()
	{
		tableItems.repositionNow = true;
	}


	private void ItemActivated()
	{
		// Activating one item refreshes every row, both the closed and open views, not only the
		// activated one.
		CurrentUIToyBoxItems.ForEach(item => { item.UpdateDisplay(); });
		foreach (var uiItem in CurrentUIToyBoxItems)
		{
			var uiOpen = uiItem.goOpen.GetComponent<UIToyBoxItemOpen>();
			if (uiOpen != null)
			{
				uiOpen.UpdateDisplay();
			}
		}
	}
}
