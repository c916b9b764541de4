using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A team of any game mode: its name, number, colour and image, its players, its banked score and
/// the points still to bank, its ring-in state, key and penalty, the answers it gave (right, wrong
/// or pass per question) and, in AllPlay, the share of its players that answered correctly.
/// </summary>
[Serializable]
public class TeamClass
{
    public string TeamName;
    public int TeamNumber;
    public Color teamColor = Color.white;
    [NonSerialized] public Texture2D TeamImage;
    public int teamID;
    public List<PlayerClass> players = new List<PlayerClass>();

    public int Score;
    public int TempScore;
    public bool valuesChanged = true;

    // Ring-in: 0 neutral, 1 rung in, 2 active, 3 wrong, 4 penalty.
    private int _ringInState;
    public bool ringInStart;
    public bool ResetRing;
    public bool TestRing;
    public bool Done;
    public bool FinalWagerResolved;
    public string ringInChar = "-";
    public float currentRingInPenalty;

    // Answers per question (Categories and RWP) and the one being judged (RWP).
    public List<RWPAnswerData> answers = new List<RWPAnswerData>();
    public AnswerResult _answer;

    // AllPlay: the right answer of the current question and the share of players who gave it.
    public string correctAnswer;
    public float thisQuestionPercent;
    public float maxPercent = 1f;
    private List<float> _percents = new List<float>();

    // Host corrections: a score typed for the team (0 for none) and a percent that replaces the
    // computed one.
    private int _scoreModifier;
    public float percentOverride;
    public bool percentOverrideEnabled;

    public TeamClass(string name, int number)
    {
        TeamName = name;
        TeamNumber = number;
    }

    public TeamClass(string name, int number, Color color) : this(name, number)
    {
        teamColor = color;
    }

    public int RingInState
    {
        get { return _ringInState; }
        set
        {
            if (value == 2 && _ringInState != 2)
            {
                ringInStart = true;
            }
            if (value == 0 && _ringInState != 0)
            {
                ResetRing = true;
            }
            _ringInState = value;
        }
    }

    public int GetTotalScore()
    {
        return Score + TempScore;
    }

    /// <summary>
    /// Banked: the host's override, else the average of the question percents, else the share of
    /// judged answers that were right. Unbanked: the current question's percent.
    /// </summary>
    public float GetPercent(bool banked)
    {
        if (!banked)
        {
            return thisQuestionPercent;
        }
        if (percentOverrideEnabled)
        {
            return percentOverride;
        }
        if (_percents.Count > 0)
        {
            return _percents.Average();
        }
        List<RWPAnswerData> judged = answers.Where(a => a.answer != AnswerResult.None).ToList();
        return judged.Count == 0 ? 0 : judged.Count(a => a.answer == AnswerResult.Right) / (float)judged.Count;
    }

    public float PercentCorrect
    {
        get { return GetPercent(true); }
    }

    public void CalculateThisQuestionPercent()
    {
        int correct = players.Count(p => correctAnswer != null && p.GetCurrentAnswer() == correctAnswer);
        thisQuestionPercent = players.Count == 0 ? 0 : correct / (float)players.Count;
        valuesChanged = true;
    }

    /// <summary>
    /// Scores the revealed question: the share of players who gave the right answer is kept as
    /// this question's percent and added to the team's record.
    /// </summary>
    public void AddPercents(string correct)
    {
        correctAnswer = correct;
        CalculateThisQuestionPercent();
        _percents.Add(thisQuestionPercent);
    }

    /// <summary>
    /// Turns this question's percent into points (percent x 100 x the game's multiplier).
    /// </summary>
    public void BankPoints()
    {
        Score += (int)(thisQuestionPercent * 100 * GeneralGameplayManager.Instance.pointMultiplier);
        thisQuestionPercent = 0;
        valuesChanged = true;
    }

    /// <summary>
    /// Banks the pending points of the judged question and records the judgement.
    /// </summary>
    public void BankTempPoints()
    {
        Score += TempScore;
        TempScore = 0;
        SetAnswer(RWP.RWPGameData.Instance.currentQuestion, _answer);
    }

    public void SetAnswer(int questionNumber, AnswerResult result)
    {
        answers.RemoveAll(a => a.questionNumber == questionNumber);
        answers.Add(new RWPAnswerData(questionNumber, result));
        valuesChanged = true;
    }

    public void Editing(bool editing)
    {
        _scoreModifier = 0;
    }

    public void ChangeScoreModifier(int newScore)
    {
        _scoreModifier = newScore;
    }

    public void AddModifierToScore()
    {
        if (_scoreModifier != 0)
        {
            Score = _scoreModifier - TempScore;
        }
        _scoreModifier = 0;
        valuesChanged = true;
    }

    public void SetPenalty()
    {
        if (GeneralGameData.Instance.ringInPenalty > 0)
        {
            currentRingInPenalty = GeneralGameData.Instance.ringInPenalty;
            RingInState = 4;
        }
    }

    /// <summary>
    /// Counts the penalty down; true on the frame it runs out.
    /// </summary>
    public bool ReducePenalty(float time)
    {
        if (currentRingInPenalty <= 0 || Play.RingInManager.pausePenalty)
        {
            return false;
        }
        currentRingInPenalty -= time;
        if (currentRingInPenalty > 0)
        {
            return false;
        }
        currentRingInPenalty = 0;
        if (RingInState == 4)
        {
            RingInState = 0;
        }
        return true;
    }

    public bool CheckPenalty()
    {
        return currentRingInPenalty > 0;
    }

    /// <summary>
    /// Rings the team in from its key, or from its players' keys when players ring in.
    /// </summary>
    public void CheckRingIn()
    {
        if (!GeneralGameData.Instance.teamRingInActive)
        {
            foreach (PlayerClass p in players.ToList())
            {
                p.CheckRingIn();
            }
            return;
        }
        if (Input.GetKeyDown("-") == true)
        {
            return;
        }
        if (Input.GetKeyDown(ringInChar.ToLower()))
        {
            if (CheckPenalty())
            {
                return;
            }
            GeneralGameplayManager.Instance.RingInTeam(this);
        }
    }

    /// <summary>
    /// Lets the team's players answer or not; online, a team that may not answer is left out of
    /// the room's question.
    /// </summary>
    public void SetPlayersCanAnswer(bool? canAnswer)
    {
        foreach (PlayerClass p in players)
        {
            p.CanAnswer(canAnswer);
        }
        if (canAnswer == false && GeneralGameplayManager.Instance.onlineGame)
        {
            GeneralGameplayManager.Instance.gameRoom.game_data.ExcludeTeam(teamID);
        }
    }

    public void ClearPlayers()
    {
        players.Clear();
    }

    /// <summary>
    /// Called every frame: the team's card refreshes when one of its players changed.
    /// </summary>
    public void Update()
    {
        if (players.Any(p => p.ValuesChanged))
        {
            valuesChanged = true;
        }
    }
}
