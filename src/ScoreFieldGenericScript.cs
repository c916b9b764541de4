/*
 * Runs the panel for hand-editing team scores, with one input field per team filled from the
 * teams' scores when the panel opens. Opening sends PauseBoardClick true to the manager object and
 * its children, and closing sends false. A valid edit sets that team's score and broadcasts
 * ChangeScores with all teams.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScoreFieldGenericScript : MonoBehaviour
{
	public void Initialize(GameObject manager, List<TeamClass> teamObjects)
	{
		teams = teamObjects;
		managerObject = manager;
		// Needs managerObject set just above, since closing the panel broadcasts to it.
		DeactivateAdjustPanel();
		for (int i = 0; i < scoreInputFields.Length; i++)
		{
			teamNameLabels[i] = scoreInputFields[i].transform.GetChild(teamNameIndex).GetComponent<TextMeshProUGUI>();
		}
		for (int i = 0; i < teams.Count; i++)
		{
			scoreInputFields[i].gameObject.SetActive(true);
			teamNameLabels[i].text = teams[i].TeamName;
		}
		var fieldsLength = scoreInputFields.Length;
		if (GeneralGameData.Instance.maxTeams < fieldsLength)
			fieldsLength = GeneralGameData.Instance.maxTeams;
		// Hides unused fields up to the smaller of the field count and maxTeams. With 5 fields,
		// maxTeams 4 and 3 teams, field 3 is hidden and field 4 is left as it was.
		for (int i = teams.Count; i < fieldsLength; i++)
		{
			scoreInputFields[i].gameObject.SetActive(false);
		}
	}

	public void DeactivateAdjustPanel()
	{
		managerObject.BroadcastMessage("PauseBoardClick", false);
		gameObject.SetActive(false);
	}

	public void SetScoresOnPanel()
	{
		for (int i = 0; i < teams.Count; i++)
		{
			TeamClass team = teams[i];
			scoreInputFields[i].text = team.Score.ToString();
		}
	}

	public void ActivateEditPanel()
	{
		SetScoresOnPanel();
		gameObject.SetActive(true);
		managerObject.BroadcastMessage("PauseBoardClick", true);
	}

	public void EditTeamPoints(InputField field)
	{
		for (int i = 0; i < scoreInputFields.Length; i++)
		{
			if (scoreInputFields[i] == field && int.TryParse(field.text, out int score))
			{
				teams[i].Score = score;
				managerObject.BroadcastMessage("ChangeScores", teams.ToArray());
				return;
			}
		}
	}

	TextMeshProUGUI[] teamNameLabels = new TextMeshProUGUI[5];
	int teamNameIndex = 2;

	public InputField[] scoreInputFields = new InputField[5];

	private GameObject managerObject;
	private List<TeamClass> teams;
}
