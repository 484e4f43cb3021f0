using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Records rigidbody samples at a fixed interval so the lemming can be wound back along its path
/// and resumed from any earlier point.
/// </summary>
public class ForetimeStorage : MonoBehaviour
{
	
	private float timeSinceLastSample;
	private bool manipulatingTime;
	
	private bool firstFrameInManipulation = true;
	private Vector3 currentPosition;
	private Vector3 currentVelocity;
	private Vector3 currentAngularVelocity;
	private Quaternion currentRotation;
	private LemmingBaseBehavior.State currentState;
	private int currentIndex;
	
	public int minimumSamples = 1;
	
	// sample interval - smaller value * RAM consumption
	public static float interval = 0.1f;
	
	public List<GhostSample> Samples
	{
		get;
		private set;
	}
	
	private Rigidbody RBody
	{
		get;
		set;
	}
	
	private LemmingBaseBehavior LemmingBaseBehavior
	{
		get;
		set;
	}
	
	private bool EnableSampling
	{
		get;
		set;
	}
	
	private float TimeAbsStartReference
	{
		get;
		set;
	}
	
	public void Start ()
	{
		LemmingBaseBehavior = GetComponent<LemmingBaseBehavior>();
		RBody = LemmingBaseBehavior.RBody;
		Samples = new List<GhostSample>();
		this.EnableSampling = false;
		TimeAbsStartReference = 0.0f;
	}
	
	public void Update()
	{
		if(!EnableSampling)
		{
			timeSinceLastSample = 0;
			return;
		}
		if(manipulatingTime)
		{
			if(firstFrameInManipulation)
			{
				// drop the first frame in manipulation, so the sampling starts at the position at the beginning of a manipulation session
				firstFrameInManipulation = false;
			}
			else
			{
				timeSinceLastSample = 0;
				return;
			}
		}
		timeSinceLastSample += Time.deltaTime;
		// The leftover beyond the interval is kept in Sample, so timing does not drift: 0.13
		// elapsed leaves 0.03 for the next sample.
		if(timeSinceLastSample > interval) Sample();
	}
	
	// add a new entry consisting of current position, velocity, angular velocity, the interval and the current state
	private void Sample()
	{
		GhostSample sampling = new GhostSample ();
		sampling.Position = RBody.position;
		sampling.Rotation = LemmingBaseBehavior.transform.rotation;
		sampling.velocity = RBody.velocity;
		sampling.angularVelocity = RBody.angularVelocity;
		// The actual elapsed time is stored, not the nominal interval, so rewind timing follows
		// real frame times.
		sampling.interval = timeSinceLastSample;
		sampling.state = LemmingBaseBehavior.GetState();
		sampling.TimeAbsSinceStart = Time.time - TimeAbsStartReference;
		Samples.Add(sampling);
		timeSinceLastSample -= interval;
	}
	
	// pause/resume time manipulation mode (stationary)
	public void SetManipulatingTimeEnabled(bool enable, bool setIsKinematic = true)
	{
		if(enable)
		{
			// Sample is taken with interval as elapsed time so the last entry marks exactly where
			// manipulation began.
			RBody.isKinematic = true;
			timeSinceLastSample = interval;
			Sample();
			
			// Store current position/rotation
			currentVelocity = Samples[Samples.Count-1].velocity;
			currentAngularVelocity = Samples[Samples.Count-1].angularVelocity;
			currentPosition = Samples [Samples.Count - 1].Position;
			currentRotation = Samples [Samples.Count - 1].Rotation;
			currentState = Samples [Samples.Count - 1].state;
			currentIndex = Samples.Count - 1;
		}
		else
		{
			if(setIsKinematic)
			{
				RBody.isKinematic = false;
			}
			// Only when manipulation was on is the body put back at the state chosen while
			// scrubbing and the recording cut there.
			if(manipulatingTime)
			{
				RBody.velocity = this.currentVelocity;
				RBody.angularVelocity = this.currentAngularVelocity;
				RBody.MovePosition(currentPosition);
				RBody.MoveRotation(currentRotation);
				LemmingBaseBehavior.SwitchState(currentState);
				// Samples after the chosen point are dropped so later recording continues from there.
				ResetStorage(currentIndex);
				firstFrameInManipulation = true;
				// Setting appropriate time offset for next time manipulation (you won't loose timeupdate)
				float time = 0;
				
				if(Samples.Count > 0)
					time = Samples[Samples.Count-1].TimeAbsSinceStart+ interval * 2;
				TimeAbsStartReference = Time.time - time;
			}
			
		}
		manipulatingTime = enable;
	}
	
	// delete all entries in the list starting from a specified index
	public void ResetStorage(int fromIndex)
	{
		// fromIndex must be within 0..Count or RemoveRange throws.
		Samples.RemoveRange(fromIndex,Samples.Count - fromIndex);
	}
	

	
	// in normalized units from 0..1 (0=beginning)
	public void MoveTo(float pastFactor)
	{
		pastFactor = Mathf.Clamp01( pastFactor );
		// With fewer samples than the minimum nothing moves; an empty list with a minimum of 0
		// would throw on the index lookup.
		if(Samples.Count < minimumSamples)
		{
			return;
		}
		
		
		
		float timeToEnd = GetTimeToIndex(Samples.Count-1);
		float time = timeToEnd * pastFactor;
		int index = GetIndexForTime( time );
		currentIndex = index;
		// At the last sample both ends of the blend are the same entry.
		int nextIndex = index + 1;
		if(nextIndex >= Samples.Count)
			nextIndex = Samples.Count - 1;
		
		GhostSample sampleLast = Samples[index];
		GhostSample sampleNext = Samples[nextIndex];
		
		
		float timePosition = GetTimeToIndex(index); // this is greater 0, if index greater 0
		float diff = time - timePosition; // next weight
		// hack
		float lerpSpeed = index == 0 ? diff/sampleNext.interval : 1f + (diff/sampleNext.interval);
		
		// consider edge-cases
		lerpSpeed = Mathf.Clamp01(lerpSpeed);
		
		// modify currentPosition
		this.currentPosition = Vector3.Lerp(sampleLast.Position, sampleNext.Position,lerpSpeed);
		this.currentVelocity = Vector3.Lerp(sampleLast.velocity, sampleNext.velocity, lerpSpeed);
		this.currentAngularVelocity = Vector3.Lerp(sampleLast.angularVelocity, sampleNext.angularVelocity, lerpSpeed);
		this.currentRotation = Quaternion.Lerp(sampleLast.Rotation, sampleNext.Rotation, lerpSpeed);
		// State is not blended; it stays that of the earlier sample.
		this.currentState = sampleLast.state;
		

		RBody.MovePosition(currentPosition);
		RBody.rotation = currentRotation;
		LemmingBaseBehavior.SwitchState(currentState);

	}

	// sum of intervals
	private float GetTimeToIndex(int index)
	{
		float time = 0;
		// Index 0 always gives 0; otherwise intervals of samples 0..index are summed, including
		// the first one.
		for(int i = 0; i <= index; i++)
		{
			if(index != 0)
				time += Samples[i].interval;
		}
		return time;
	}
	// first index with combined interval lower time
	private int GetIndexForTime(float time)
	{
		float accInterval = 0;
		// Sums from index 1 and returns the last sample whose total stays at or below the time, or
		// the final index.
		for(int i = 1; i < Samples.Count; i++)
		{
			accInterval += Samples[i].interval;
			if(accInterval > time)
			{
				return i-1;
			}
		}
		return Samples.Count - 1;
	}
	
	// does this ghost have enough samples for manipulating?
	public bool IsReadyForTimeManipulation()
	{
		return (Samples.Count >= minimumSamples);
	}

	// recorded time span, the sum of the sample intervals
	public float GetActiveStorageDuration()
	{
		return Samples.Count > 0 ? GetTimeToIndex(Samples.Count - 1) : 0f;
	}

	// drops all samples and stops sampling, as after Start
	public void Reset()
	{
		Samples.Clear();
		EnableSampling = false;
		manipulatingTime = false;
		firstFrameInManipulation = true;
		timeSinceLastSample = 0;
		TimeAbsStartReference = 0.0f;
	}

	public void StartSampling()
	{
		// Calling again while sampling keeps the first start time.
		if(!this.EnableSampling)
		{
			this.TimeAbsStartReference = Time.time;
			this.EnableSampling = true;	
		}
	}
	
}
