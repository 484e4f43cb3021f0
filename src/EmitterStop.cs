/*
 * Switches a legacy particle emitter off after it has emitted for timeOut seconds, and re-arms
 * whenever emission is turned on again.
 */
using UnityEngine;

public class EmitterStop : MonoBehaviour {

    public float timeOut;

    private bool running;
    private float timeRunning;

    private ParticleEmitter emitter;

	// Use this for initialization
	public void Start () {
        emitter = gameObject.particleEmitter;
        timeRunning = 0;

        if(emitter.emit) {
            running = true;
        }
        else {
            running = false;
        }
	}
	
	// Update is called once per frame
	public void Update () {
        // Emission switched on from outside is picked up here and restarts the timer from zero.
        if(!running) {
            if(emitter.emit) {
                running = true;
                timeRunning = 0;
            }
        }

        if(running) {
            timeRunning += Time.deltaTime;
            if(timeRunning > timeOut) {
                emitter.emit = false;
                running = false;
            }
            
        }
	}
}
