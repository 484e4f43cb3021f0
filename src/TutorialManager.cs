/*
 * Decides when tutorial lessons are shown during a level. Start validates the inspector lesson
 * lists and merges them into one list: game item lessons, then position lessons, then the low fuel
 * lesson. It then loads each lesson's finished flag from encrypted player prefs. In each Update
 * during controlled flight, at most once per 8 seconds of real time, the lessons are asked in list
 * order whether to show. The first that says yes pauses the level for that lesson, is marked
 * finished and is saved.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager: MonoBehaviour
{
	private static readonly Logger log = new Logger(typeof(TutorialManager));
	
	public List<LessonGameItem> gameItemLessons;
	public List<LessonGenericAtPosition> genericPositionLessons;
	public LessonLowFuel lowFuelLesson;
	
	private LevelController levelController;
	
	private List<AbstractTutorialLesson> AllTutorialLessons {
		get;
		set;
	}
	
	private LevelController LevelController {
		get {
			if (this.levelController == null) {
				this.levelController = GameController.Instance.LevelController;
			}
			return this.levelController;
		}
	}
	
	private float TimeAtLastTutorial {
		get;
		set;
	}
	
	float minTimeBetweenTutorials = 8f;
	
	public void Awake()
	{
		if (this.gameItemLessons == null) {
			this.gameItemLessons = new List<LessonGameItem>();
		}
		if (this.genericPositionLessons == null) {
			this.genericPositionLessons = new List<LessonGenericAtPosition>();
		}
		this.AllTutorialLessons = new List<AbstractTutorialLesson>();
		// Backdating by the minimum gap lets the first lesson show as soon as the other conditions
		// hold.
		this.TimeAtLastTutorial = Time.realtimeSinceStartup - this.minTimeBetweenTutorials;
	}
	
	public void Start()
	{
		// Ensure each tutorial has a valid gameItem prefab
		foreach (LessonGameItem lessonGameItem in this.gameItemLessons) {
			if (lessonGameItem.gameItemPrefab == null) {
				log.Error(Logger.User.Fendario, "lessonGameItem.gameItem == null. You MUST set a gameitem from the project for this type of tutorial lesson.");
			}
			if (string.IsNullOrEmpty(lessonGameItem.lessonId)) {
				log.Error(Logger.User.Fendario, "No lessonId set for tutorial lesson. Make sure each tutorial has a valid and unique lessonId.");
			}
			// Each lesson is compared against the whole list including itself, so a count above
			// one means a shared prefab, and each member of a duplicate pair is reported.
			List<LessonGameItem> foundDuplicates = this.gameItemLessons.FindAll(item => item.gameItemPrefab == lessonGameItem.gameItemPrefab);
			if (foundDuplicates.Count > 1) {
				log.Error(Logger.User.Fendario, "Duplicate gameItem found ('"+lessonGameItem.gameItemPrefab.name+"'). Each lesson MUST have a unique gameItem set.");
			}
		}
		foreach (LessonGenericAtPosition lessonGenericPosition in this.genericPositionLessons) {
			if (lessonGenericPosition.lessonPositionTransform == null) {
				log.Error(Logger.User.Fendario, "lessonGenericPosition.lessonPositionTransform == null. You MUST set a position transform for this type of tutorial lesson.");
			}
		}
		
		// Add all tutorails to one list for easier referencing
		this.gameItemLessons.ForEach(delegate(LessonGameItem item) {
			this.AllTutorialLessons.Add(item);
		});
		this.genericPositionLessons.ForEach(delegate(LessonGenericAtPosition item) {
			this.AllTutorialLessons.Add(item);
		});
		// The low fuel lesson is added last, so it is checked only after every game item and
		// position lesson has declined in that frame.
		this.AllTutorialLessons.Add(this.lowFuelLesson);
		
		// Double-Check all lesson ids are valid and unique
		foreach (AbstractTutorialLesson tutorialLesson in this.AllTutorialLessons) {
			if (string.IsNullOrEmpty(tutorialLesson.lessonId)) {
				log.Error(Logger.User.Fendario, "Lesson '"+tutorialLesson.ToString()+"' doesn't have a valid lesson id.");
			}
			// This repeats the id check across all lesson kinds, catching ids shared between a
			// game item lesson and a position or low fuel lesson.
			List<AbstractTutorialLesson> foundDuplicates = this.AllTutorialLessons.FindAll(item => item.lessonId == tutorialLesson.lessonId);
			if (foundDuplicates.Count > 1) {
				log.Error(Logger.User.Fendario, "Duplicate lessonId found ('"+tutorialLesson.lessonId+"'). Each lessonId MUST be unique.");
			}
		}
		
		// Loading must come after the merge because it walks AllTutorialLessons; a lesson loaded
		// as finished then never passes CheckShowLesson.
		this.LoadTutorialState();
	}
	
	public void Update()
	{
		// Returns early until a level controller with a game character exists.
		if (this.LevelController == null || this.LevelController.GameCharacter == null) {
			return;
		}
		
		if (this.LevelController.IsLevelStateFlight && this.LevelController.GameCharacter.IsInControl) {
			bool showLesson = false;
			// Uses real time since startup, which is unaffected by Time.timeScale, so the 8-second
			// gap keeps counting while game time is slowed or stopped.
			if (Time.realtimeSinceStartup > this.TimeAtLastTutorial + this.minTimeBetweenTutorials && 
			    this.LevelController.IsLemmingLaunched &&
			    this.LevelController.IsLevelFinished == false &&
			    this.LevelController.IsLevelPaused == false && 
			    this.LevelController.IsLevelTutorialPaused == false) {
				foreach (AbstractTutorialLesson lesson in this.AllTutorialLessons) {
					// CheckShowLesson may set the lesson's reference transform or screen position,
					// which is why the lesson is handed to the state change right after it returns
					// true.
					showLesson = lesson.CheckShowLesson();
					if (showLesson) {
						this.LevelController.LevelFsmSystem.ChangeState("LevelStateTutorialPaused", lesson);
						lesson.IsFinished = true;
						// Every lesson's flag is written on each save, not just the one that
						// changed.
						this.SaveTutorialState();
						this.TimeAtLastTutorial = Time.realtimeSinceStartup;
						break;
					}
				}
			}
		}
	}
	
	private void SaveTutorialState()
	{
		foreach (AbstractTutorialLesson lesson in this.AllTutorialLessons) {
			string lessonPrefsKey = this.GetLessonFinishedPrefsKey(lesson);
			EncryptedPlayerPrefs.SetBool(lessonPrefsKey, lesson.IsFinished);
		}
	}
	
	private void LoadTutorialState()
	{
		foreach (AbstractTutorialLesson lesson in this.AllTutorialLessons) {
			string lessonPrefsKey = this.GetLessonFinishedPrefsKey(lesson);
			lesson.IsFinished = EncryptedPlayerPrefs.GetBool(lessonPrefsKey, false);
		}
	}

	private string GetLessonFinishedPrefsKey(AbstractTutorialLesson lesson)
	{
		// The prefs key is built from lessonId, e.g. "Fuel" gives "Tutorial.Fuel.IsFinished", so
		// lessons sharing an id also share one finished flag.
		return "Tutorial."+lesson.lessonId+".IsFinished";
	}
}
