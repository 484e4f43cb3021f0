/*
 * Moves the material's _Cutoff value away from its start by growDistance at growSpeed per second.
 * The direction follows the sign of growSpeed, and the component disables itself at the end.
 */
using UnityEngine;

public class MaterialAlphaCutoffGrow : MonoBehaviourCachedComponents {

    public float growDistance = 1f;
    public float growSpeed = 0.2f;

    private float startValue;
    private float currentValue;

    public void Start() {
        startValue = renderer.material.GetFloat("_Cutoff");
        currentValue = startValue;
    }

    public void Update() {
        currentValue += growSpeed * Time.deltaTime;
        if(growSpeed > 0) {
            currentValue = Mathf.Clamp(currentValue,startValue,startValue + growDistance);
        } else {
            currentValue = Mathf.Clamp(currentValue, startValue - growDistance, startValue);
        }

        renderer.material.SetFloat("_Cutoff",currentValue);

        // Exact equality works because Clamp returns the bound itself. For example, start 0.5,
        // distance 1 and speed 0.2 stop after five seconds at 1.5. With growSpeed 0, the component
        // never disables.
        if(growSpeed > 0 && currentValue == (startValue + growDistance)) {
            enabled = false;
        } else if(growSpeed < 0 && currentValue == (startValue - growDistance)) {
            enabled = false;
        }


    }


}
