/*
 * Applies one colour to this object's Image and a linked Image, fetching its own Image if Start
 * hasn't run yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverlayColorChangerScript : MonoBehaviour
{
	public Image otherImage;
	private Image thisImage;
	
	
	void Start () 
	{
		thisImage = GetComponent<Image>();
	}
	
	public void ChangeBothColor(Color newColor) 
	{
		if (thisImage == null) { Start(); }
		thisImage.color = newColor;
		otherImage.color = newColor;
	}
	
}
