/*
 * Runs the toy box menu inside a level. Entering freezes game time and stops the ghost player, and
 * leaving restores the previous time scale. CurrentToyBoxState's setter shows exactly one of two
 * panels: the category list or the item list. A category button fills the item list with the items
 * of its categories. Back, by button or by menu input, returns from items to categories, or from
 * categories to the previous state. Menu input also lets a gamepad press the main button of an
 * unfolded item.
 */
using UnityEngine;

public class LevelStateToyBox : AbstractFSMState
{
	#region Properties
	public enum ToyBoxState
	{
		CategoriesView,
		ItemsView
	}
	
	private LevelStateToyBox.ToyBoxState currentToyBoxState;
	
	private float TimeScaleBefore
	{
		get;
		set;
	}

	/// <summary>
	/// Assigning this always reapplies panel visibility, even when the value is unchanged.
	/// </summary>
	public LevelStateToyBox.ToyBoxState CurrentToyBoxState
	{
		get
		{
			return this.currentToyBoxState;
		}
		
		private set
		{
			this.currentToyBoxState = value;
			this.SetViewToState(value);
		}
	}

	private PanelToyBoxCategoriesElements PanelCategoriesElements
	{
		get;
		set;
	}
	
	private PanelToyBoxItemsElements PanelItemsElements
	{
		get;
		set;
	}
	#endregion
	
	#region Public methods
	public LevelStateToyBox(string stateName, AbstractFSMStateController stateController, AbstractPanelDeclarations panelDeclarations)
		: base(stateName, stateController, panelDeclarations)
	{
	}

	public LevelStateToyBox(string stateName, params AbstractPanelDeclarations[] panelDeclarations)
		: base(stateName, new System.Collections.Generic.List<AbstractPanelDeclarations>(panelDeclarations))
	{
	}
	#endregion
	
	#region FSM
	protected override void OnInitialize()
	{
		// The panels are looked up once here, and SetViewToState needs them, so OnInitialize must
		// run before the view changes.
		this.PanelCategoriesElements = this.GetPanel<PanelToyBoxCategoriesElements>();
		this.PanelItemsElements = this.GetPanel<PanelToyBoxItemsElements>();
		
		// The handler receives input whichever state is current, which is why it checks
		// IsCurrentlyInState first.
		GameController.Instance.MenuButtonInput.OnButtonDown += this.OnMenuInputAction;
	}

	protected override void OnEnter(object onEnterParams)
	{
		// Saved so that OnLeave restores whatever scale was in force, not simply 1.
		this.TimeScaleBefore = Time.timeScale;
		Time.timeScale = 0.0f;
		
		GameController.Instance.LevelController.GhostPlayer.Stop();
		
		// Every entry starts on the category list, whatever view was open last time, unless the
		// caller names the category to open.
		this.CurrentToyBoxState = ToyBoxState.CategoriesView;
		if (onEnterParams is ToyBoxCategory)
		{
			this.LoadToyBoxDetailView((ToyBoxCategory)onEnterParams);
		}
	}

	protected override void OnLeave()
	{
		Time.timeScale = this.TimeScaleBefore;
	}
	#endregion
	
	#region NGUI buttons
	protected override void OnNGUIButton(GameObject sender)
	{
		AbstractFSMState.log.Debug(Logger.User.Juergen | Logger.User.Rainer, "Toy box button: " + sender.name);
		
		switch (sender.name)
		{
		case "button_coins":
			this.LoadToyBoxDetailView(ToyBoxCategory.InAppPurchase);
			break;
		
		case "button_goodies":
			// Items are appended category by category: storage fillers first, then upgradeables,
			// then goodies.
			this.LoadToyBoxDetailView(ToyBoxCategory.ConsumableStorageFillers, ToyBoxCategory.Upgradeables, ToyBoxCategory.Goodies);
			break;
		
		case "button_rockets":
			this.LoadToyBoxDetailView(ToyBoxCategory.JetPacks);
			break;
		
		case "button_lemmings":
			this.LoadToyBoxDetailView(ToyBoxCategory.Lemmings);
			break;
		
		case "button_back":
			this.GoBack();
			break;
		
		default:
			AbstractFSMState.log.Error(Logger.User.Rainer, "Unknown button named " + sender.name);
			break;
		}
	}
	#endregion
	
	#region UI events
	private void GoBack()
	{
		if (this.CurrentToyBoxState == ToyBoxState.CategoriesView)
		{
			// From the category list, Back leaves the toy box for whichever state was current
			// before it.
			this.ChangeState(this.FsmSystem.PreviousStateName);
		}
		else
		{
			this.CurrentToyBoxState = ToyBoxState.CategoriesView;
			// The items are cleared after the switch, so the next category loads into an empty
			// list.
			this.PanelItemsElements.ClearItems();
		}
	}
	
	private void SetViewToState(ToyBoxState toyBoxState)
	{
		this.PanelCategoriesElements.gameObject.SetActive(toyBoxState == ToyBoxState.CategoriesView);
		this.PanelItemsElements.gameObject.SetActive(toyBoxState == ToyBoxState.ItemsView);
	}
	
	private void LoadToyBoxDetailView(params ToyBoxCategory[] toyBoxCategories)
	{
		// Switching first makes the items panel active before its items are loaded.
		this.CurrentToyBoxState = ToyBoxState.ItemsView;
		
		ToyBoxManager toyBoxManager = GameController.Instance.ToyBoxManager;
		
		System.Collections.Generic.List<AbstractToyBoxItem> toyBoxItems = new System.Collections.Generic.List<AbstractToyBoxItem>();
		
		foreach (ToyBoxCategory toyBoxCategory in toyBoxCategories)
		{
			toyBoxItems.AddRange(toyBoxManager.GetAllItemsForCategory<AbstractToyBoxItem>(toyBoxCategory));
		}
		
		this.PanelItemsElements.itemTemplate.SetActive(false);
		this.PanelItemsElements.LoadItems(toyBoxItems);
	}
	#endregion
	
	#region Controllers
	private void OnMenuInputAction(AbstractMenuButtonInput.MenuInputAction inputAction)
	{
		if (!this.IsCurrentlyInState)
		{
			return;
		}
		
		if (inputAction == AbstractMenuButtonInput.MenuInputAction.Back)
		{
			this.GoBack();
		}
		
		// manual activation of item state when using gamepad
		if (inputAction == AbstractMenuButtonInput.MenuInputAction.EnterSecondary
			&& this.CurrentToyBoxState == ToyBoxState.ItemsView
			&& this.PanelItemsElements.nguiControllerNavigation.AcceptInput)
		{
			GameObject selectedItem = this.PanelItemsElements.nguiControllerNavigation.GetSelectedElement();
			
			if (selectedItem != null)
			{
				UIToyBoxItem toyBoxItemScript = selectedItem.GetComponent<UIToyBoxItem>();
				
				if (toyBoxItemScript != null && toyBoxItemScript.Unfolded)
				{
					UIToyBoxItemOpen itemOpenScript = toyBoxItemScript.goOpen.GetComponent<UIToyBoxItemOpen>();
					
					if (itemOpenScript != null)
					{
						itemOpenScript.OnMainButton();
						// Redraws the list after the press so that it shows the result.
						this.PanelItemsElements.Repaint();
					}
				}
			}
		}
	}
	#endregion
}
