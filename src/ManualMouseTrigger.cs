/*
 * Turns left-button presses and releases over this object into OnMouseDown and OnMouseUp messages.
 * It casts a ray from the mouse position through the main camera against this object's collider
 * alone, up to rayDepth units.
 */
using UnityEngine;

public class ManualMouseTrigger : MonoBehaviourCachedComponents
{
	public bool sendMouseDown;
	public float rayDepth = 50.0f;
	public bool sendMouseUp = true;

	public void Update()
	{
		// Main menu button functionality
		if (this.sendMouseUp == true && Input.GetMouseButtonUp(0) == true) {
			Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit(); 
			if(gameObject.collider.Raycast(ray, out hit, this.rayDepth) == true) {
				// SendMessage reaches the components on this same GameObject.
				this.SendMessage("OnMouseUp");
			}
		}

		if(this.sendMouseDown == true && Input.GetMouseButtonDown(0) == true)
		{
			Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit(); 
			if(gameObject.collider.Raycast(ray, out hit, this.rayDepth) == true) {
				this.SendMessage("OnMouseDown");
			}
		}
	}
}
