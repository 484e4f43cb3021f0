// Stand-in for NGUI 2.x: widgets as MonoBehaviours holding their values (no rendering), NGUITools
// and UICamera's click events.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UISlicedSprite : UISprite { }

public class UIFont : MonoBehaviour { }

public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UISlider : MonoBehaviour
{
	public Vector2 fullSize = new Vector2(100f, 20f);
	float value = 1f;

	public float sliderValue
	{
		get { return value; }
		// This stub only clamps to 0..1; NGUI's slider also redraws its foreground and notifies
		// its event receiver when the value changes.
		set { this.value = Mathf.Clamp01(value); }
	}
}

public class UICheckbox : MonoBehaviour
{
	/// <summary>
	/// This is a plain field, so setting it sends no message, unlike NGUI's checkbox, which
	/// notifies its event receiver and radio group on a change.
	/// </summary>
	public bool isChecked;
}

public class UIInput : MonoBehaviour
{
	public string caratChar = "|";
	public int maxChars;
	public bool selected;
	public string text = "";
}

public class UITable : MonoBehaviour
{
	public bool repositionNow;
	public float cellHeight = 100f;

	// Active child transforms, sorted by name.
	public List<Transform> children
	{
		get
		{
			List<Transform> list = new List<Transform>();
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf) list.Add(child);
			// This stub always sorts by name; NGUI's table sorts only when its sorted flag is set.
			list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
			return list;
		}
	}

	void LateUpdate()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	// Stacks the children top-down, one per row.
	public void Reposition()
	{
		List<Transform> list = children;
		// Rows are a fixed cellHeight apart in one column; NGUI's table measures each child's
		// bounds and honours its column count and padding.
		for (int i = 0; i < list.Count; i++)
			list[i].localPosition = new Vector3(0f, -i * cellHeight, list[i].localPosition.z);
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public Vector2 relativePositionOnReset = Vector2.zero;

	/// <summary>
	/// This stub does nothing; NGUI moves the panel's contents back to the reset position.
	/// </summary>
	public void ResetPosition() { }
}

public class UIButtonScale : MonoBehaviour { }

public class UIButtonPlayAnimation : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
	// What NGUI's camera delivers for a tap on an object: press, release, click.
	public static void Click(GameObject go)
	{
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools
{
	// Activating also activates the children when none of them is active (NGUI 2 behaviour).
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
		if (state) ActivateChildren(go.transform);
	}

	static void ActivateChildren(Transform t)
	{
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) return;
		foreach (Transform child in t)
		{
			child.gameObject.SetActive(true);
			ActivateChildren(child);
		}
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}
