// Stand-in for NGUI's UILabel (no NGUI here): a widget holding text; each change is printed as "[label] NAME: text".
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public int fontSize { get; set; }

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (value == mText) return;
			mText = value;
			UnityEngine.Host.Print("[label] " + gameObject.name + ": " + value);
		}
	}
}
