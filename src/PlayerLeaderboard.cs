using System.Collections.Generic;
using System.Linq;
using Play;
using UnityEngine;

/// <summary>
/// The players' leaderboard: the players by score, one page of cards at a time. Each
/// LeaderboardAdvance shows the next page; after the last page the board is LeaderboardComplete.
/// </summary>
public class PlayerLeaderboard : MonoBehaviour
{
    private List<PlayerClass> _players = new List<PlayerClass>();
    [SerializeField]
    private PlayerScoreCard[] _scoreCards;
    private int _page;

    public void AddPlayer(PlayerClass thisPlayer)
    {
        _players.Add(thisPlayer);
    }

    /// <summary>
    /// Sorts the players and shows the first page.
    /// </summary>
    public void SetScoreCards()
    {
        _players = _players.OrderByDescending(p => p.playerScore).ThenBy(p => p.GetDisplayName()).ToList();
        _page = 0;
        ShowPage();
    }

    private void ShowPage()
    {
        for (int i = 0; i < _scoreCards.Length; i++)
        {
            int index = _page * _scoreCards.Length + i;
            _scoreCards[i].gameObject.SetActive(index < _players.Count);
            if (index < _players.Count)
            {
                _scoreCards[i].Initialize(_players[index]);
            }
        }
    }

    void OnEnable()
    {
        SetScoreCards();
    }

    void Update()
    {
        if (!StateManager.ContainsState(State.LeaderboardAdvance))
        {
            return;
        }
        StateManager.PopState(State.LeaderboardAdvance);
        if ((_page + 1) * _scoreCards.Length < _players.Count)
        {
            _page++;
            ShowPage();
        }
        else
        {
            StateManager.PushState(State.LeaderboardComplete);
        }
    }
}
