using UnityEngine;


using System.Collections.Generic;


/// <summary>
/// The AbstractPanelFlow belonging to this FlowNode must be able to handle the following tasks:
/// * OnEnter: Parameter of type AbstractTutorialLesson describing which lesson to be displayed.
/// * OnUpdate: Needed for calculating the render position. NGUI TweenPosition and UIGrid have turned out to not behave as expected.
/// * The user wants to leave the tutorial.
/// * The tutorial lesson can be overruled by another flow, e.g. LevelCompleted or PlayerDied
/// </summary>
public class PanelTutorialPausedElements : AbstractPanelDeclarations
{
	public TutorialHintElement hintArrowUp;
	public TutorialHintElement hintArrowDown;
	public TutorialHintElement hintControllerStickLeft;
	public TutorialHintElement hintControllerBumperLeft;
	public Transform anchorBottomLeft;
	public Transform anchorTopRight;

	public GameObject fuelBar;
	public UISlider sliderFuel;

	private AbstractTutorialLesson CurrentLesson { get; set; }

	private List<TutorialHintElement> AllHintElements { get; set; }


	protected override void OnInitialize()
	{
		// Order is irrelevant; the list is only used to show or hide all hints together.
		AllHintElements = new List<TutorialHintElement> { hintArrowUp, hintArrowDown, hintControllerStickLeft, hintControllerBumperLeft };
	}


	protected override void OnEnter(object onEnterParams)
	{
		CurrentLesson = onEnterParams as AbstractTutorialLesson;
		if (CurrentLesson != null)
		{
			// Every hint gets the same lesson text because any one of them may become the visible
			// one.
			AllHintElements.ForEach(item => { item.SetHintText(Loca.Get(CurrentLesson.TutorialTextLocaKey)); });
		}

		if (CurrentLesson is LessonLowFuel)
		{
			var fuel = GameController.Instance.LevelController.GameCharacter.FuelDisplayValue;
			sliderFuel.sliderValue = fuel;
			// Shown again here, since any other lesson hides it.
			fuelBar.SetActive(true);
		}
		else
		{
			fuelBar.SetActive(false);
		}

		// All hints start hidden; OnUpdate shows just the one that matches the target position.
		AllHintElements.ForEach(item => { item.gameObject.SetActive(false); });
	}


	protected override void OnUpdate()
	{
		// Runs every frame because the target can move on screen while the game is paused.
		if (CurrentLesson != null)
		{
			var bottomLeftToTopRight = new Vector3(anchorTopRight.position.x - anchorBottomLeft.position.x, anchorTopRight.position.y - anchorBottomLeft.position.y, 0);

			var cam = GameController.Instance.LevelController.LevelCameraController.CurrentCamera;
			var displayPosRel = Vector3.zero;
			if (CurrentLesson.TutorialDisplayMode == AbstractTutorialLesson.DisplayMode.WorldSpaceRefTransform)
			{
				if (CurrentLesson.TutorialReferenceTransform != null)
				{
					var tmpDisplayPos = cam.WorldToScreenPoint(CurrentLesson.TutorialReferenceTransform.position);
					// Converts pixels to a 0..1 fraction of the screen, e.g. x 480 on a 960-wide
					// screen gives 0.5.
					displayPosRel = new Vector3(tmpDisplayPos.x / Screen.width, tmpDisplayPos.y / Screen.height, 1);
				}
				else
				{
					log.Error(Logger.User.Fendario, "CurrentLesson.TutorialReferenceTransform == null");
				}
			}
			else if (CurrentLesson.TutorialDisplayMode == AbstractTutorialLesson.DisplayMode.ScreenSpaceVector2)
			{
				// Screen-space lessons already give 0..1 fractions and are used as they are.
				displayPosRel = new Vector3(CurrentLesson.TutorialScreenPos.x, CurrentLesson.TutorialScreenPos.y, 0);
			}

			// If the display mode matches neither case, the relative position stays at zero, the
			// bottom-left corner.
			var hintElement = GetActiveHintElement(displayPosRel);
			// Ensures only the selected TutorialTextAtWorldPos element is displayed by disabling all others
			// Since we can not change the position of our camera at design-time we do
			// not want to translate the world space position of the transform which should be focused
			// to the local space position of the current gui component.
			// This makes it necessary to disable all AbstractTutorialTextAtWorldPos other than the one which is in our view.
			foreach (var tutorialTextAtWorldPos in AllHintElements)
			{
				// The activeInHierarchy checks avoid calling SetActive every frame when nothing
				// changes.
				if (tutorialTextAtWorldPos == hintElement)
				{
					if (!tutorialTextAtWorldPos.gameObject.activeInHierarchy)
					{
						tutorialTextAtWorldPos.gameObject.SetActive(true);
					}
				}
				else
				{
					if (tutorialTextAtWorldPos.gameObject.activeInHierarchy)
					{
						tutorialTextAtWorldPos.gameObject.SetActive(false);
					}
				}
			}

			// Places the hint by mapping the 0..1 fraction onto the area between the two anchors,
			// e.g. 0.5 on each axis gives the centre.
			var pos = new Vector3(anchorBottomLeft.position.x + bottomLeftToTopRight.x * displayPosRel.x, anchorBottomLeft.position.y + bottomLeftToTopRight.y * displayPosRel.y, 0);
			hintElement.transform.position = pos;
		}
	}


	private TutorialHintElement GetActiveHintElement(Vector3 displayPosRel)
	{
		// Falls back to the down arrow for any hint type not handled below.
		var hintElement = hintArrowDown;
		if (CurrentLesson.hintElementType == AbstractTutorialLesson.HintElementType.Arrow)
		{
			// A target in the lower half gets the down arrow and one in the upper half the up
			// arrow; exactly 0.5 counts as upper.
			var pointDown = displayPosRel.y < 0.5f;
			if (pointDown)
			{
				hintElement = hintArrowDown;
			}
			else
			{
				hintElement = hintArrowUp;
			}
		}
		else if (CurrentLesson.hintElementType == AbstractTutorialLesson.HintElementType.ControllerStickLeft)
		{
			hintElement = hintControllerStickLeft;
		}
		else if (CurrentLesson.hintElementType == AbstractTutorialLesson.HintElementType.ControllerBumperLeft)
		{
			hintElement = hintControllerBumperLeft;
		}
		return hintElement;
	}
}
