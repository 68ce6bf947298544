using UnityEngine;

/// <summary>
/// Script used in conjunction with the UIPopupList to take care of populating it
/// with the list of registered localization languages.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// With no languages available the popup keeps its items, but the change callback is still
		// added.
		if (Localization.instance != null &&
			Localization.instance.languages != null && Localization.instance.languages.Length > 0)
		{
			// Clear the languages list
			mList.items.Clear();
                        
			// Constructs the list of languages registered in the localization.
			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset ta = Localization.instance.languages[i];
                
				// Null entries are skipped; each language is listed under its TextAsset name.
				if (ta != null)
				{
					// If we have a name assigned, this language is present
					mList.items.Add(ta.name);
				}
			}
            

			// Set the saved value
			mList.value = Localization.instance.currentLanguage;
		}
       

		// Set up the selection change callback.
        EventDelegate.Add(mList.onChange, OnChange);
	}

	/// <summary>
	/// Callback triggered by the UIPopupList when the selection changes.
	/// </summary>

	void OnChange ()
	{
		// UIPopupList.current is the popup that raised this change.
		if (Localization.instance != null) Localization.instance.currentLanguage = UIPopupList.current.value;
	}
}
