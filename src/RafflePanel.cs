using System.Collections.Generic;
using System.Linq;
using Play;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The raffle: draws a winner at random from a pool of players. Once a pool is set the names roll
/// (RaffleRandom); the next Advance stops on the winner (RaffleOver); the Advance after that
/// leaves the raffle.
/// </summary>
public class RafflePanel : MonoBehaviour
{
    public TextMeshProUGUI nameLabel;
    public Image background;
    public Image nameplate;
    public PlayerClass winner;
    private List<PlayerClass> _pool = new List<PlayerClass>();
    private Color _rollOverColor = Color.white;
    private Color _nameColor = Color.white;

    public void Initialize()
    {
        _pool.Clear();
        winner = null;
        nameLabel.text = string.Empty;
    }

    /// <summary>
    /// Opens the raffle with every player in the pool.
    /// </summary>
    public void Setup()
    {
        SetPlayerPool(GeneralGameplayManager.Instance.players);
        winner = null;
        nameLabel.text = string.Empty;
    }

    public bool SetPlayerPool(List<PlayerClass> pool)
    {
        _pool = new List<PlayerClass>(pool);
        return _pool.Any();
    }

    public void Advance(bool reset = false)
    {
        if (reset || !StateManager.ContainsState(State.RaffleRandom) && !StateManager.ContainsState(State.RaffleOver))
        {
            winner = null;
            StateManager.PopState(State.RaffleOver);
            if (_pool.Any() && !StateManager.ContainsState(State.RaffleRandom))
            {
                StateManager.PushState(State.RaffleRandom);
            }
        }
        else if (StateManager.ContainsState(State.RaffleRandom))
        {
            winner = _pool[Random.Range(0, _pool.Count)];
            winner.SetRaffleWinner();
            nameLabel.text = winner.GetDisplayName();
            nameLabel.color = _nameColor;
            StateManager.PopState(State.RaffleRandom);
            StateManager.PushState(State.RaffleOver);
        }
        else
        {
            StateManager.PopState(State.RaffleOver);
            StateManager.PopState(State.RaffleStarted);
            StateManager.PopState(State.Raffle);
        }
    }

    public void SetImages(Sprite backgroundSprite, Sprite nameplateSprite, Color rollOverColor)
    {
        background.sprite = backgroundSprite;
        nameplate.sprite = nameplateSprite;
        _rollOverColor = rollOverColor;
    }

    void Update()
    {
        // While the names roll, a random name of the pool shows each frame.
        if (StateManager.ContainsState(State.RaffleRandom) && _pool.Any())
        {
            nameLabel.text = _pool[Random.Range(0, _pool.Count)].GetDisplayName();
            nameLabel.color = _rollOverColor;
        }
    }
}
