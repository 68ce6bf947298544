// Stand-in for NGUI's UIButton (no NGUI here): on an OnClick message it runs its onClick delegates, when enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>A disabled button's collider is off, so it takes no clicks; without a collider the component itself is switched.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = GetComponent<Collider>();
			if (c != null) return c.enabled;
			Collider2D c2 = GetComponent<Collider2D>();
			return c2 == null || c2.enabled;
		}
		set
		{
			Collider c = GetComponent<Collider>();
			Collider2D c2 = GetComponent<Collider2D>();
			if (c != null) c.enabled = value;
			else if (c2 != null) c2.enabled = value;
			else enabled = value;
		}
	}

	void OnClick()
	{
		if (!isEnabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}
