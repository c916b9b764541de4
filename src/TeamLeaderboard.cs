/*
 * Keeps the teams added to it and, each time it is enabled with at least one team, ranks them by
 * score (highest first) and then by name. It fills the fixed score cards in that order and hides
 * spare cards; teams beyond the number of cards are not shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TeamLeaderboard : MonoBehaviour
{
    List<TeamClass> teams = new List<TeamClass>();

    [SerializeField]
    private TeamScoreCard[] _scoreCards;

    public void AddTeam(TeamClass thisTeam)
    {
        teams.Add(thisTeam);
    }

    private void SortList()
    {
        teams = teams.OrderByDescending(x => x.Score).ThenBy(a => a.TeamName).ToList();

        //Hide remaining score cards that don't have a team
        for(int i = teams.Count; i < _scoreCards.Length; ++i)
        {
            _scoreCards[i].gameObject.SetActive(false);
        }

        // Card i shows the team ranked i; for example, scores A 30, B 50, C 30 fill the cards as
        // B, A, C.
        for(int i = 0; i < teams.Count && i < _scoreCards.Length; ++i)
        {
            if(!_scoreCards[i].gameObject.activeInHierarchy)
            {
                _scoreCards[i].gameObject.SetActive(true);
            }

            _scoreCards[i].ChangeTeam(teams[i]);
            _scoreCards[i].UpdateValues();
        }
    }

    void OnEnable()
    {
        if(teams.Count > 0)
        { 
            SortList();
        }
    }

    void Update()
    {
    }
}
