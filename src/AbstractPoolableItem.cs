/*
 * Base for pooled items: Activate and Inactivate run a subclass hook and then toggle enabled;
 * PoolItemId names the pool list.
 */
using UnityEngine;

public abstract class AbstractPoolableItem : MonoBehaviour {
	
	public void Inactivate ()
	{
		OnInactivate();
		enabled = false;
	}
	
	public void Activate ()
	{
		OnActivate();
		enabled = true;
	}
	
	
	protected abstract void OnInactivate ();
	protected abstract void OnActivate ();
	
	
	public abstract string PoolItemId { get; }
}
