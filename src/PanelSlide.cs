/*
 * Slides a RectTransform between its open and closed local positions with LeanTween. The clicked
 * button is locked for the slide's duration, and the open/close icons are swapped afterwards.
 * _hideObjectOnClose is shown before opening starts and hidden only after closing finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelSlide : MonoBehaviour
{
	[SerializeField]
	private Vector3 openPosition;
	[SerializeField]
	private Vector3 closePosition;
	[SerializeField]
	private float slideDuration = 0.5f;
	[SerializeField]
	private bool opened = true;
	[SerializeField]
	private RectTransform target;

	[SerializeField]
	private GameObject closeImage;
	[SerializeField]
	private GameObject openImage;
	[SerializeField]
	private GameObject _hideObjectOnClose;
	
	public void TogglePosisition(Button clickedButton)
	{
		if (opened)
		{
            LeanTweenExt.LeanMoveLocal(target, closePosition, slideDuration);
		}
		else
		{
			if (_hideObjectOnClose != null)
			{
				_hideObjectOnClose.SetActive(true);
			}
            LeanTweenExt.LeanMoveLocal(target, openPosition, slideDuration);
        }
        // Flipped right away, so ResolveSlide sees the new value when it runs.
        opened = !opened;
        //can't close until animation has completed
        clickedButton.interactable = false;
        StartCoroutine(ResolveSlide(clickedButton));
	}

    private IEnumerator ResolveSlide(Button clickedButton)
    {
        yield return new WaitForSeconds(slideDuration);
        // Each icon inverts its own current state, so the pair stays complementary only if exactly
        // one of them starts active.
        openImage.SetActive(!openImage.activeInHierarchy);
        closeImage.SetActive(!closeImage.activeInHierarchy);
        clickedButton.interactable = true;
		// opened already holds the value after the toggle, so this runs when a close has finished.
		if(opened == false){
			if (_hideObjectOnClose != null)
			{
				_hideObjectOnClose.SetActive(false);	
			}
		}
    }
}
