/*
 * Base type for a tutorial lesson. CheckShowLesson skips any lesson already marked finished and
 * otherwise defers to the subclass test. In the shown subclasses, that test sets
 * TutorialReferenceTransform or TutorialScreenPos to match its TutorialDisplayMode when it returns
 * true. The level controller is fetched lazily from GameController.
 */
using UnityEngine;

public abstract class AbstractTutorialLesson : object
{
	protected static readonly Logger log = new Logger(typeof(AbstractTutorialLesson));
	
	private LevelController levelController;
 
	public enum DisplayMode
	{
		WorldSpaceRefTransform,
		ScreenSpaceVector2
	}
	
	public enum HintElementType
	{
		Arrow,
		ControllerStickLeft,
		ControllerBumperLeft
	}
	
	public string lessonId = string.Empty;
	
	public HintElementType hintElementType;
	
	public AbstractTutorialLesson()
	{
		this.IsFinished = false;
	}
	
	protected LevelController LevelController
	{
		get
		{
			// The controller is looked up on first use and cached; while GameController has none,
			// the lookup is retried on the next access.
			if (this.levelController == null) {
				this.levelController = GameController.Instance.LevelController;
			}
			return this.levelController;
		}
	}

	public bool IsFinished
	{
		get;
		set;
	}

	public Transform TutorialReferenceTransform
	{
		get;
		protected set;
	}

	public Vector2 TutorialScreenPos
	{
		get;
		protected set;
	}
	
	public string TutorialTextLocaKey
	{
		get
		{
			// The localisation key is built from lessonId, e.g. lessonId "Fuel" gives
			// "Tutorial.Fuel.Text".
			return "Tutorial."+this.lessonId+".Text";
		}
	}

	public abstract DisplayMode TutorialDisplayMode
	{
		get;
	}

	public bool CheckShowLesson()
	{
		if (this.IsFinished) {
			return false;
		}
		
		return this.OnCheckShowLesson();
	}
	
	protected abstract bool OnCheckShowLesson();
}
