// Stand-in for NGUI's UILocalize (no NGUI here): shows Localization's text for key in the UILabel on its object; refreshed when the language changes.
using System.Collections.Generic;
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	/// <summary>Every enabled UILocalize, refreshed by Localization when the language is set.</summary>
	internal static readonly List<UILocalize> active = new List<UILocalize>();

	public string key;

	bool mStarted;

	void OnEnable()
	{
		if (!active.Contains(this)) active.Add(this);
		if (mStarted) Localize();
	}

	void OnDisable() { active.Remove(this); }

	void OnDestroy() { active.Remove(this); }

	void Start()
	{
		mStarted = true;
		Localize();
	}

	/// <summary>With no key the label's current text serves as the key.</summary>
	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null) return;
		if (string.IsNullOrEmpty(key)) key = label.text;
		label.text = string.IsNullOrEmpty(key) ? "" : Localization.instance.Get(key);
	}
}
