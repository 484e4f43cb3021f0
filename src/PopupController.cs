/*
 * Drives the mini-game's pop-ups while the score controller reports a running, unpaused game. It
 * pops a random hole every randomHoleInterval seconds. It also shrinks popInterval, the time each
 * figure stays up, down to minimumPopInterval.
 */
using UnityEngine;

public class PopupController : MonoBehaviour
{
	public HoleController[] holeControllers;
	
	public ScoreController scoreController;

	public float popInterval;
	public float decreasePopIntervalPerSecond;
	public float minimumPopInterval;
	public float randomHoleInterval;
	
	float lastPop;
	float startPopInterval;
	float[] currentHolePopTimes;

	public void Start()
	{
		this.startPopInterval = this.popInterval;
		
		// The first pop comes once this value passes randomHoleInterval.
		this.lastPop = this.popInterval * 0.9f;
		
		this.currentHolePopTimes = new float[this.holeControllers.Length];
	}
	
	public void Update()
	{
		if (this.scoreController.IsGameRunning() && !this.scoreController.IsGamePaused())
		{
			this.lastPop += Time.deltaTime;
			
			for (int i = 0; i < this.currentHolePopTimes.Length; i++)
			{
				this.currentHolePopTimes[i] -= Time.deltaTime;
			}
			
			if (this.lastPop > this.randomHoleInterval)
			{
				this.Pop();
				this.lastPop = 0;
			}
			
			this.popInterval -= this.decreasePopIntervalPerSecond * Time.deltaTime;
			this.popInterval = Mathf.Clamp(this.popInterval, this.minimumPopInterval, this.startPopInterval);
		}
	}
	
	public void Pop()
	{
		int hole = Random.Range(0, this.holeControllers.Length);
		
		// A hole still in its cooldown skips this pop, and no other hole is tried.
		if (this.currentHolePopTimes[hole] > 0)
		{
			return;
		}
		
		// f up to 60 gives type 0, above 60 up to 80 gives type 1, and above 80 gives type 2,
		// roughly 60, 20 and 20 percent.
		float f = Random.Range(0.0f, 100.0f);
		
		int type = 0;
		
		if (f > 60.0f)
		{
			type = 1;
		}
		
		if (f > 80.0f)
		{
			type = 2;
		}
		
		this.holeControllers[hole].ShowLemming(type, this.popInterval);
		
		// The cooldown lasts only popTime, and ShowLemming ignores requests while the figure is
		// still up.
		this.currentHolePopTimes[hole] = this.holeControllers[hole].popTime;
	}
	
	public void ResetPopInterval()
	{
		this.popInterval = startPopInterval;
	}
}
