/*
 * Keeps the score and a countdown for the mini-game. It starts paused and over, and StartGame
 * resets the timer to sessionTime and clears the score. Each hit adds the per-type score and time
 * bonus. When the timer falls below zero the game ends and the score goes through the highscore
 * check.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
	public int[] scores;
	public float[] timeBoni;
	
	public float sessionTime;
	private float currentSessionTime;
	public float CurrentSessionTime
	{
		get { return this.currentSessionTime; }
		private set { this.currentSessionTime = value; }
	}
	
	private int score;
	public int Score
	{
		get { return this.score; }
		private set { this.score = value; }
	}
	
	private int nrSmashed;
	
	public PopupController popupController;
	
	// game events
	private bool gameOver;
	private bool paused;
	private bool newHighscore;
	
	public void Start()
	{
		// Starting as over keeps PopupController idle until StartGame.
		this.gameOver = true;
		this.paused = true;
		
		this.newHighscore = false;
		this.nrSmashed = 0;
		
		this.audioSource = this.gameObject.audio;
	}
	
	public void Update()
	{
		if (this.paused)
		{
			return;
		}
		
		if (!this.gameOver)
		{
			this.CurrentSessionTime -= Time.deltaTime;
			
			if (this.CurrentSessionTime < 0f)
			{
				// Setting gameOver stops this block, so the highscore is checked and saved once
				// per game.
				this.gameOver = true;
				this.newHighscore = PlayerProgress.CheckAndSaveMiniGameHighscore(this.Score);
			}
			
			if (this.CurrentSessionTime < 0f)
			{
				this.CurrentSessionTime = 0f;
			}
		}
	}
	
	public void OnPlayerHit(int type)
	{
		// type indexes both arrays, so each array needs an entry for every type PopupController
		// can pick, 0 to 2.
		this.Score += this.scores[type];
		this.CurrentSessionTime += this.timeBoni[type];
		
		this.nrSmashed++;
		
		this.audioSource.Stop();
		this.audioSource.PlayOneShot(this.hitSound);
	}
	
	// game events
	public bool IsGameOver()
	{
		return this.gameOver;
	}
	
	public bool IsGameRunning()
	{
		if (this.IsGameOver())
		{
			return false;
		}
		return true;
	}
	
	public bool IsGamePaused()
	{
		return this.paused;
	}
	
	public void SetPaused(bool paused)
	{
		this.paused = paused;
	}
	
	public void StartGame()
	{
		this.SetPaused(false);
		
		this.gameOver = false;
		this.CurrentSessionTime = this.sessionTime;
		this.Score = 0;
		this.nrSmashed = 0;
		
		// Also restarts the pop interval, so each game begins at the slowest pace.
		this.popupController.ResetPopInterval();
		
		this.newHighscore = false;
	}
	
	public bool IsNewHighscore()
	{
		return this.newHighscore;
	}
	
	// sound effects
	public AudioClip hitSound;
	
	private AudioSource audioSource;
	
	// public get methods
	public int GetScore()
	{
		return this.Score;
	}
	
	public int GetNrSmashed()
	{
		return this.nrSmashed;
	}
}
