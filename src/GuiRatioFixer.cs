using UnityEngine;

public class GuiRatioFixer : MonoBehaviour {
	// define your native resulution in the inspector.
	public float m_NativeRatio = (4f / 3f);

	public void Start () {
		// get actual and native resolution ratios
		float actualRatio = ((float)Screen.width / (float)Screen.height);

		// alter scale by dividing native ratio by actual ratio.
		Vector3 scaler = transform.localScale;
		scaler.x *= m_NativeRatio / actualRatio;
		transform.localScale = scaler;
	}	
}
