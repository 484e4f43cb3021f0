/*
 * Moves a selection over a grid of UI components with menu input and clicks the selected one.
 * Components from uiElements are laid row by row into a sizeX by sizeY matrix. Menu input events
 * from the GameController move SelectedX and SelectedY with wrap-around. A marker object is kept
 * on the selected element's position every frame, and Enter forwards a click to the element's
 * ButtonController or ClickableDragPanelContent. Initialize, run from Start, must build the matrix
 * before selection or clicks reach anything; Back is passed on through OnButtonBack and each move
 * through OnSelectionChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SleekInventorySystem;

public class NGUIControllerNavigation : MonoBehaviour {

    public delegate void ButtonBackDelegate();
    protected static readonly Logger log = new Logger(typeof(NGUIControllerNavigation));

    public event ButtonBackDelegate OnButtonBack;

    //marker used to inform the user which elements is currently selected.
    public bool useSelectionMarker;
    public List<Component> uiElements;
    public GameObject highlightGraphicsPrefab;
    public int sizeX = 1;
    public int sizeY = 1;
    private GameObject SelectionMarker { get; set; }
    public int SelectedX { get; private set; }
    public int SelectedY { get; private set; }
    private Matrix<Component> UIElementMatrix { get; set; }
    
    private float TimeOnEnabled { get; set; }

    public bool AcceptInput {
        // Input that arrives within 0.1 seconds after Awake or the latest OnEnable is ignored; the
        // delay is measured in real time since startup, which Time.timeScale does not affect.
        get { return (Time.realtimeSinceStartup >= (TimeOnEnabled + 0.1f)); }
    }

    /// <summary>
    /// Invoked with the new column and row after an accepted directional move or
    /// ResetSelectionToZero; it is not raised for Enter, Back or a move undone by the bounds check.
    /// </summary>
    public Action<int, int> OnSelectionChanged;

    public void Awake() {
        TimeOnEnabled = Time.realtimeSinceStartup;

        // reset all
        SelectionMarker = null;
        // The handler stays subscribed for the object's whole life, so a disabled instance still
        // receives input and OnMenuInputAction filters it out itself; OnDestroy removes the
        // subscription.
        GameController.Instance.MenuButtonInput.OnButtonDown += OnMenuInputAction;
    }

	
    public void Start() {
        Initialize();
    }


    public void Initialize() {
        // These checks only log; the grid is still built with these sizes, and OnMenuInputAction
        // later takes the remainder by sizeX and sizeY, which throws for zero.
        if (sizeX <= 0) {
            log.Error(Logger.User.Fendario, "sizeX must be >= 1");
        }

        if (sizeY <= 0) {
            log.Error(Logger.User.Fendario, "sizeY must be >= 1");
        }
        
        SelectedX = 0;
        SelectedY = 0;

        if (useSelectionMarker) {
            if (highlightGraphicsPrefab != null) {
                if (SelectionMarker == null) {
                    // The prefab reference itself becomes the marker and is moved in place; a
                    // marker that is already set is kept.
                    SelectionMarker = highlightGraphicsPrefab;
                }
            } else {
                log.Error(Logger.User.Fendario, "highlightGraphicsPrefab == null. Cannot set selection marker.");
            }
        }

        UpdateElementsFromList();
    }


    public void UpdateElementsFromList() {
        if (uiElements != null) {
            if (uiElements.Count > (sizeX * sizeY)) {
                log.Warn(Logger.User.Fendario, "uiElements.Count > sizeX * sizeY. Not all ui elements will fit to the control logic.");
            }

            // A new matrix replaces any previous one, so calling this again after editing
            // uiElements rebuilds the grid; the selection indices are not reset here.
            UIElementMatrix = new Matrix<Component>(sizeX, sizeY);
            int index = 0;
            for (int y = 0; y < sizeY; y++) {
                for (int x = 0; x < sizeX; x++) {
                    if (index < uiElements.Count) {
                        // Row-major fill, list index = y * sizeX + x: with sizeX 3, sizeY 2 and
                        // four elements, row 0 holds elements 0 to 2 and row 1 holds element 3
                        // followed by two null cells; list entries past sizeX * sizeY are dropped.
                        UIElementMatrix[x, y] = uiElements[index];
                    }
                    else { 
                        UIElementMatrix[x, y] = null;
                    }
                    index++;
                }
            }
        } else {
            log.Error(Logger.User.Fendario, "uiElements == null. You need to register ui elements for the control to work.");
        }
        SetMarkerToSelection();
    }


    public void OnDestroy() {
        log.InfoJG("NGUIControllerNavigation.OnDestroy()");
        GameController.Instance.MenuButtonInput.OnButtonDown -= OnMenuInputAction;
    }


    public void OnEnable() {
        if (SelectionMarker != null) {
            SelectionMarker.SetActive(true);
        }
        // Places the marker at once on re-enable, and the timestamp below restarts the input
        // delay.
        SetMarkerToSelection();

        TimeOnEnabled = Time.realtimeSinceStartup;
    }


    public GameObject GetSelectedElement() {
        // A cell past the end of a list shorter than the grid is empty and gives null.
        if (UIElementMatrix != null && UIElementMatrix[SelectedX, SelectedY] != null) {
            return UIElementMatrix[SelectedX, SelectedY].gameObject;
        }

        return null;
    }


    /// <summary>
    /// Always raises OnSelectionChanged, even when the selection was already 0,0; the marker
    /// follows on the next Update.
    /// </summary>
    public void ResetSelectionToZero() {
        SelectedX = 0;
        SelectedY = 0;
        if (OnSelectionChanged != null) {
            OnSelectionChanged(SelectedX, SelectedY);
        }
    }


    private void SetMarkerToSelection() {
        if (UIElementMatrix != null) {
            // Only upper bounds are checked here; the wrapping in OnMenuInputAction keeps the
            // indices from going negative.
            if (SelectedX < UIElementMatrix.SizeX && SelectedY < UIElementMatrix.SizeY) {
                Component element = UIElementMatrix[SelectedX, SelectedY];
                if (element != null && SelectionMarker != null) {
                    // An empty cell leaves the marker where it was.
                    SelectionMarker.transform.position = element.transform.position;
                }
            } else {
                log.Error(Logger.User.Fendario, "false == (SelectedX < UIElementMatrix.SizeX && SelectedY < UIElementMatrix.SizeY)");
            }
        }
    }


    private void ClickSelectedElement() {
        log.InfoJG( name + "_Click - " + SelectedX + ", " + SelectedY);

        Component element = UIElementMatrix[SelectedX, SelectedY];
        ClickSelectedElement(element);
    }
    
    
    /// <summary>
    /// ButtonController wins over ClickableDragPanelContent when both are present, and on a
    /// ButtonController the button-up function is preferred, with button-down used only when no up
    /// function is assigned. Null or inactive objects are ignored without logging.
    /// </summary>
    public static void ClickSelectedElement(GameObject selectedElement) {
        if (selectedElement != null && selectedElement.activeInHierarchy == true) {
            ClickableDragPanelContent clickableDragPanelContent = selectedElement.GetComponent<ClickableDragPanelContent>();
            ButtonController buttonController = selectedElement.GetComponent<ButtonController>();
            if (buttonController != null) {
                if (buttonController.functionButtonUp != null) {
                    buttonController.SendButtonUpEvent();
                } else if (buttonController.functionButtonDown != null) {
                    buttonController.SendButtonDownEvent();
                }
            } else if (clickableDragPanelContent != null) {
                clickableDragPanelContent.SendButtonUpEvent();
            } else {
                log.Warn(Logger.User.Fendario, "The currently selected element contains neither a ButtonController nor a ClickableDragPanelContent component. Cannot click element.");
            }
        }
    }


    private void ClickSelectedElement(Component selectedElement) {
        if (selectedElement != null) {
            NGUIControllerNavigation.ClickSelectedElement(selectedElement.gameObject);
        }
    }


    private void OnMenuInputAction(AbstractMenuButtonInput.MenuInputAction inputAction) {
        // Input is dropped while the component or object is disabled, during the post-enable
        // delay, or when a popup blocks it, in that order.
        if (enabled == false || gameObject.activeInHierarchy == false) {
            return;
        }

        if (AcceptInput == false) {
            return;
        }

        // While any popup is visible, only a navigation component on the popup object itself
        // reacts, so grids behind the popup keep their selection.
        if (AbstractPopup.PopupVisible == true && gameObject.GetComponent<AbstractPopup>() == null) {
            return;
        }

        int oldSelectedX = SelectedX;
        int oldSelectedY = SelectedY;

        // Only directional moves set this; Enter and Back leave the selection unchanged and
        // broadcast nothing.
        bool shouldBroadcastChange = false;

        switch (inputAction) {
            case AbstractMenuButtonInput.MenuInputAction.Left:
                SelectedX--;
                shouldBroadcastChange = true;
                break;
            case AbstractMenuButtonInput.MenuInputAction.Right:
                SelectedX++;
                shouldBroadcastChange = true;
                break;
            case AbstractMenuButtonInput.MenuInputAction.Down:
                SelectedY++;
                shouldBroadcastChange = true;
                break;
            case AbstractMenuButtonInput.MenuInputAction.Up:
                SelectedY--;
                shouldBroadcastChange = true;
                break;
            case AbstractMenuButtonInput.MenuInputAction.Back:
                log.InfoJG("inputAction == AbstractMenuButtonInput.MenuInputAction.Back");
                if (OnButtonBack != null) {
                    OnButtonBack();
                }
                break;
        }
      
      // Wrap-around per axis: with sizeX 3, Right from column 2 gives 3 % 3 = 0, and Left from
      // column 0 gives -1, whose C# remainder stays -1 and is then mapped to sizeX - 1 = 2.
      SelectedX = SelectedX % sizeX;
      if (SelectedX < 0) {
        SelectedX = sizeX - 1;
        }
      SelectedY = SelectedY % sizeY;
      if (SelectedY < 0) {
          SelectedY = sizeY - 1;
      }
        
        if (UIElementMatrix != null) {
            // If the wrapped index still lies outside the built matrix, for example after sizeX or
            // sizeY changed since it was built, the previous cell is restored and no change is
            // broadcast.
            if (SelectedX < 0 || SelectedX >= UIElementMatrix.SizeX ||
                SelectedY < 0 || SelectedY >= UIElementMatrix.SizeY) {

                SelectedX = oldSelectedX;
                SelectedY = oldSelectedY;
                shouldBroadcastChange = false;
            }
        }
        SetMarkerToSelection();

        // Any accepted input, Back included, reactivates a marker that was hidden.
        if (SelectionMarker != null) {
            if (SelectionMarker.activeSelf == false) {
                SelectionMarker.SetActive(true);
            }
        }


        // The click comes after the marker update and acts on the current cell; an empty cell is
        // ignored by the Component overload.
        if (inputAction == AbstractMenuButtonInput.MenuInputAction.Enter) {
            ClickSelectedElement();
        }

        if (shouldBroadcastChange && OnSelectionChanged != null) {
            OnSelectionChanged(SelectedX, SelectedY);
        }
    }


    public void Update() {
        // Runs every frame so the marker keeps following an element that moves.
        SetMarkerToSelection();
    }

}
