/*
 * Lets a team's color be edited with a shared color picker. Calling SetPicker with a team index
 * outlines that team's panel, pushes the ColorPicker state and loads the team's color into the
 * picker. A later call with a negative index clears the outlines and writes the picker color to
 * the remembered team's panel and to the game data's team colors.
 */
using UnityEngine;
using Backend;
using TMPro;

public class SetupColorPicker : MonoBehaviour
{
	public ColorPicker picker;
	public TeamPanelScript teamPanel;

	int activeTeam = 0;
	void Awake()
	{
		SetArrows(-1);
		if (picker == null)
		{
			picker = GetComponent<ColorPicker>();
		}

	}

	public void SetPicker(int teamIndex)
	{
		SetArrows(teamIndex);
		if (teamIndex < 0)
		{
			teamPanel.teamInfoPanels[activeTeam].SetTeamColor(picker.CurrentColor);
			GeneralGameData.Instance.TeamColors[activeTeam] = picker.CurrentColor;
		}
		else
		{
			StateManager.PushState(State.ColorPicker);
			BackendTeamManager thisTeam = teamPanel.teamInfoPanels[teamIndex];
			picker.CurrentColor = thisTeam.GetTeamColor();
			activeTeam = teamIndex;
		}
	}

	//This code will move the arrow so it appears next to the pane that is being edited
	public void SetArrows(int teamIndex)
	{
		foreach (BackendTeamManager manager in teamPanel.teamInfoPanels)
		{
			if (manager != null)
				manager.SetOutlineState(false);
		}
		if (teamIndex >= 0 && teamPanel.teamInfoPanels[teamIndex] != null)
		{
			teamPanel.teamInfoPanels[teamIndex].SetOutlineState(true);
			activeTeam = teamIndex;
		}

	}

}
