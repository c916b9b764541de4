/*
 * Runs a results screen with a player list and a team list, each built from prefabs as players and
 * teams are added. Initialize selects the first toggle when teams are on; otherwise it hides the
 * toggle and shows only players. ChangeSortMode reorders the player card list, and UpdateOrder
 * copies that order into sibling indexes so the layout follows it. Team point editing goes through
 * the team cards: PointEditMode opens their edit fields and ConfirmEdit commits them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScoreBoardPanel : MonoBehaviour
{
    [SerializeField] List<PlayerScoreCard>  playerScoreboards;
    [SerializeField] GameObject             playerPrefab;
    [SerializeField] Transform              playerContentContainer;
    [SerializeField] GameObject             playerResultsPanel;

    [SerializeField] List<TeamScoreCard>    teamScoreboards;
    [SerializeField] GameObject             teamPrefab;
    [SerializeField] Transform              teamContentContainer;
    [SerializeField] GameObject             teamResultsPanel;

    [SerializeField] RadioButtons           toggleButtons;

    [SerializeField] private EditTeamValues editPanel;
    [SerializeField] private Toggle editToggle;
    [SerializeField] private Button saveEditButton;
    [SerializeField] private Button refreshPlayers;
    [SerializeField] private TextMeshProUGUI playerCountLabel;

    public void Initialize(bool teamsEnabled)
    {
        if (teamsEnabled) {
            toggleButtons.SetActiveToggle(0);
        }
        else
        {
            toggleButtons.gameObject.SetActive(false);
            ViewTeamResults(false);
        }
    }

    /// <summary>
    /// The count label shows GeneralGameplayManager's player count rather than the number of cards
    /// in this panel.
    /// </summary>
    public void AddPlayer(PlayerClass thisPlayer)
    {
        GameObject thisCard = Instantiate(playerPrefab);
        thisCard.GetComponent<PlayerScoreCard>().Initialize(thisPlayer);
        thisCard.transform.SetParent(playerContentContainer);
        // SetParent keeps the world transform by default, so the local scale is reset to 1 to
        // match the container.
        thisCard.transform.localScale = Vector3.one;
        playerScoreboards.Add(thisCard.GetComponent<PlayerScoreCard>()); 
        playerCountLabel.text = GeneralGameplayManager.Instance.players.Count.ToString();
    }

    public void AddTeam(TeamClass thisTeam)
    {
        GameObject thisCard = Instantiate(teamPrefab);
        thisCard.GetComponent<TeamScoreCard>().Initialize(thisTeam);
        thisCard.transform.SetParent(teamContentContainer);
        thisCard.transform.localScale = Vector3.one;
        teamScoreboards.Add(thisCard.GetComponent<TeamScoreCard>());
    }

    /// <summary>
    /// True shows the team panel and hides the player panel, the count label and the refresh
    /// button; false does the reverse.
    /// </summary>
    public void ViewTeamResults(bool value)
    {
        playerResultsPanel.SetActive(!value);
        teamResultsPanel.SetActive(value);
        playerCountLabel.gameObject.SetActive(!value);
        refreshPlayers.gameObject.SetActive(!value);
    }

    /// <summary>
    /// The coroutine runs on this panel, so it halts if the panel is deactivated.
    /// </summary>
    public void RefreshPlayersClick() => StartCoroutine(GeneralGameplayManager.Instance.webMethods.CheckPlayersCount(true));

    public enum ScoreboardSortOptions {Name, Team, Percent, Score, Correct}
    /// <summary>
    /// The int comes from the UI and is cast to the enum: 0 Name, 1 Team, 2 Percent, 3 Score, 4
    /// Correct. Any other value leaves the list as it is but still reapplies the order.
    /// </summary>
    public void ChangeSortMode(int value)
    {
        ScoreboardSortOptions sort = (ScoreboardSortOptions)value;

        switch (sort)
        {
            case ScoreboardSortOptions.Name:
                // Name sorts the list in place with List.Sort, which is not stable. The other
                // modes use LINQ OrderBy, which is stable, and they break ties by display name.
                playerScoreboards.Sort(delegate(PlayerScoreCard x, PlayerScoreCard y)
                {
                    return string.Compare(x.player.GetDisplayName(), y.player.GetDisplayName());
                });
                break;
            case ScoreboardSortOptions.Team:
                playerScoreboards = playerScoreboards.OrderBy(x => x.player.playerTeam).ThenBy(a => a.player.GetDisplayName()).ToList();
                break;
            case ScoreboardSortOptions.Percent:
                playerScoreboards = playerScoreboards.OrderByDescending(x => x.player.percentCorrect).ThenBy(a => a.player.GetDisplayName()).ToList();
                break;
            case ScoreboardSortOptions.Score:
                playerScoreboards = playerScoreboards.OrderByDescending(x => x.player.playerScore).ThenBy(a => a.player.GetDisplayName()).ToList();
                break;
            case ScoreboardSortOptions.Correct:
                playerScoreboards = playerScoreboards.OrderByDescending(x => x.player.currentAnswerCorrect).ThenBy(a => a.player.GetDisplayName()).ToList();
                break;
        }

        UpdateOrder();
    }

    /// <summary>
    /// Every card shares playerContentContainer, so setting each card's sibling index to its list
    /// position makes the layout draw them in list order.
    /// </summary>
    public void UpdateOrder()
    {
        for (int i = 0; i < playerScoreboards.Count; i++)
        {
            playerScoreboards[i].transform.SetSiblingIndex(i);
        }
    }

    public void ActivateEditScore(TeamClass team)
    {
        editPanel.Setup(team);
    }

    /// <summary>
    /// Shows or hides the edit fields on every team card, and the save button follows the same
    /// value.
    /// </summary>
    public void PointEditMode(bool value)
    {
        foreach (TeamScoreCard card in teamScoreboards)
        {
            card.EditTeamPoints(value);
        }

        if (value)
        {
            saveEditButton.gameObject.SetActive(true);
        }
        else
        {
            saveEditButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adds each card's pending modifier to its team's score first, then switches the edit toggle
    /// off.
    /// </summary>
    public void ConfirmEdit()
    {
        foreach (TeamScoreCard card in teamScoreboards)
        {
            card.ConfirmEdit();
        }

        editToggle.isOn = false;
    }

    /// <summary>
    /// Rewrites all team card labels at once instead of waiting for each team's valuesChanged flag,
    /// which TeamScoreCard.Update checks.
    /// </summary>
    public void ForcePointRefresh()
    {
        foreach (TeamScoreCard card in teamScoreboards)
        {
            card.UpdateValues();
        }
    }
}
