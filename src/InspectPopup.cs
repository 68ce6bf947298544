/*
 * A popup that shows a row of slides one at a time. Activate shows the first slide and sends
 * "OnInspectActivated"; NextSlide (a click on the popup) moves on and sends
 * "OnInspectChangeSlide", and closes the popup after the last slide. Deactivate hides it.
 */
using UnityEngine;

public class InspectPopup : MonoBehaviour
{
	public GameObject[] slides;

	public int currentSlide { get; private set; }

	public void Activate()
	{
		gameObject.SetActive(true);
		ShowSlide(0);
		SendMessage("OnInspectActivated", SendMessageOptions.DontRequireReceiver);
	}

	public void NextSlide()
	{
		if(currentSlide + 1 >= slides.Length)
		{
			Deactivate();
			return;
		}
		ShowSlide(currentSlide + 1);
		SendMessage("OnInspectChangeSlide", SendMessageOptions.DontRequireReceiver);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	void OnClick()
	{
		NextSlide();
	}

	void ShowSlide(int index)
	{
		currentSlide = index;
		for(int i = 0; i < slides.Length; i++)
		{
			slides[i].SetActive(i == index);
		}
	}
}
