using System.Globalization;
using UnityEngine;

/// <summary>
/// One player's line on the host's table and the leaderboard: name, score and percent correct.
/// </summary>
public class PlayerScoreCard : ScoreCard
{
    public PlayerClass player;
    private NumberFormatInfo _percentageFormat;

    public void Initialize(PlayerClass thisPlayer)
    {
        _percentageFormat = new NumberFormatInfo();
        _percentageFormat.PercentPositivePattern = 1;
        _percentageFormat.PercentNegativePattern = 1;
        _percentageFormat.PercentDecimalDigits = 0;
        player = thisPlayer;
        Initialize(); //Calls Base
    }

    public override void UpdateValues()
    {
        if (teamNameLabel != null) teamNameLabel.text = player.GetDisplayName();
        if (scoreLabel != null) scoreLabel.text = player.playerScore.ToString();
        // A player who has not been scored yet has no percent.
        if (percentLabel != null) percentLabel.text = player.percentCorrect < 0 ? "-" : player.percentCorrect.ToString("P", _percentageFormat);
    }

    void Update()
    {
        if (player != null && player.ValuesChanged)
        {
            UpdateValues();
        }
    }
}
