/*
 * Animates one info text. Start records the colour, the start position, a rise distance and a
 * random fade duration of 3.5 to 5.5 seconds. Each Update moves the label up and fades its alpha,
 * and destroys the object once the duration has passed. TextLine0Color only takes effect if it is
 * set before Start, since Start copies it once.
 */
using UnityEngine;

public class FadingInfoTextNGUI: MonoBehaviour
{
	public UILabel labelLine0;
	
	private static readonly float fadeTimeRandomMin = 3.5f;
	private static readonly float fadeTimeRandomMax = 5.5f;
	private static readonly float fadeDistanceScreenSpacePercent = 0.7f;
	
	public static Color defaultTextColor = new Color(1f, 0.82f, 0.14f);
	private Color textLine0Color = FadingInfoTextNGUI.defaultTextColor;
	
	private Transform cachedTransform;
	/// <summary>
	/// Hides Component.transform with a cached lookup of the base transform.
	/// </summary>
	public new Transform transform {
		get {
			if (this.cachedTransform == null) {
				this.cachedTransform = base.transform;
			}
			return this.cachedTransform;
		}
	}
	
	private float TimeAtFadeStart {
		get;
		set;
	}
	
	private float FadeDuration {
		get;
		set;
	}
	
	private Vector3 PosLocalStart {
		get;
		set;
	}
	
	private float FadeDistance {
		get;
		set;
	}
	
	private Color ColorStart {
		get;
		set;
	}
	
	public string TextLine0 {
		get {
			return this.labelLine0.text;
		}
		set {
			this.labelLine0.text = value;
		}
	}
	
	public Color TextLine0Color {
		get {
			return this.textLine0Color;
		}
		set {
			this.textLine0Color = value;
		}
	}
	
	public void Start()
	{
		this.ColorStart = this.TextLine0Color;
		this.FadeDuration = Random.Range(fadeTimeRandomMin, FadingInfoTextNGUI.fadeTimeRandomMax);
		this.TimeAtFadeStart = Time.time;
		this.PosLocalStart = this.transform.localPosition;
		// The total rise is 70% of the NGUI manual height, e.g. a height of 640 gives 448 units.
		this.FadeDistance = GameController.NGUICurrentManualHeight * FadingInfoTextNGUI.fadeDistanceScreenSpacePercent;
	}
	
	public void Update()
	{
		float fadePercent = (Time.time - this.TimeAtFadeStart) / this.FadeDuration;
		if (fadePercent > 1) {
			Object.Destroy(this.gameObject);
			return;
		}
		
		fadePercent = Mathf.Clamp01(fadePercent);
		// Alpha is 1 - p^4, so it stays high early and drops late: p 0.5 gives 0.9375 and p 0.9
		// gives about 0.34.
		this.labelLine0.color = new Color(this.ColorStart.r, this.ColorStart.g, this.ColorStart.b, 1 - (fadePercent * fadePercent * fadePercent * fadePercent));
		// The rise is linear in p, so halfway through the duration the label is half the fade
		// distance above its start.
		this.transform.localPosition = this.PosLocalStart + new Vector3(0f, fadePercent * this.FadeDistance, 0f);
	}
}
