/*
 * Keeps a label and its mirrored control-UI label in sync, setting both texts together and
 * toggling both parents' visibility at once.
 */
using UnityEngine;
using TMPro;

public class ScoreBoardChangeLabel : MonoBehaviour
{
	public TextMeshProUGUI controlUIScoreLabel;

	public void ChangeLabel(string value)
	{
		GetComponent<TextMeshProUGUI>().text = value;
		controlUIScoreLabel.text = value;
	}

	public void SetBothActive(bool value)
	{
		controlUIScoreLabel.transform.parent.gameObject.SetActive(value);
		transform.parent.gameObject.SetActive(value);
	}
}
