using System;
using System.Collections.Generic;
using System.Linq;
using ActionQuiz.ResponseObjects;
using UnityEngine;

/// <summary>
/// Player class that holds all simulated player's scoring and answer data.
/// </summary>
[Serializable]
public class PlayerClass
{
    // Name Data
    public int playerScore;
    public int playerID;
    private string playerName;
    private string playerEmail;
    private bool canAnswer;
    public int playerTeam;

    // Score Data
    public List<Answer> answerString; // List of answers the player has locked in for the round. Organized per question for tracking changes. Allows Multiple Answers
    public int correctAnswers; // Records the number of correct answers giving by the player
    public float percentCorrect; // The percentage of total questions the player answered correctly

    [NonSerialized] public TeamClass team; // Team for scoring and playing tracking
    public int wager; // How many points the player has wagered for the round

    public int position;
    public bool lastAnswerCorrect; // Records if the last answer the player gave was correct
    public bool currentAnswerCorrect;

    // Raffle Winning Round Data
    public List<int> raffleWinningRounds; // Records which round the raffle wining point was claimed on

    // Web Info
    public bool webPlayer;
    public bool ValuesChanged = true;
    private int totalScoredQuestions;

    // Questions trackers
    private int currentQuestion;

    private int _correctCombo;
    public string ringInChar = "-";

    public bool testRing;

    private int _thisQuestionPercentScore = 1;
    private int _pointMultiplier = 1;
    public bool simulatedPlayer;

    // Host Data
    private string _correctAnswer;

    public PlayerClass(int thisID, int teamNumber, string thisName = null, int startingScore = 0,
        bool simulated = false)
    {
        correctAnswers = 0;
        percentCorrect = -1f;
        playerID = thisID; // Assign ID

        if (thisName == null)
        {
            thisName = thisID.ToString().PadLeft(3, '0');
        }

        simulatedPlayer = simulated;
        playerName = thisName; // Set player name
        playerEmail = thisName + "@SimulatedPlayer.fake"; // Set player email (same as naming scheme)
        playerTeam = teamNumber; // Assign team number
        playerScore = startingScore; // Set inital score (0 to start, but may be different if players are added later)

        answerString = new List<Answer>(); // Initialize player answer data for the game
        raffleWinningRounds = new List<int>(); // Initialize raffle winning score data
        lastAnswerCorrect = false;
        totalScoredQuestions = 0;
    }

    /// <summary>
    /// Creates a Player for backend-released data
    /// </summary>
    /// <param name="thisPlayer"></param>
    public PlayerClass(Player thisPlayer)
    {
        switch (thisPlayer.team_name)
        {
            case "A":
                playerTeam = 0;
                break;
            case "B":
                playerTeam = 1;
                break;
            case "C":
                playerTeam = 2;
                break;
            case "D":
                playerTeam = 3;
                break;
            case "E":
                playerTeam = 4;
                break;
            default:
                playerTeam = 0;
                break;
        }

        playerID = thisPlayer.id;
        playerName = thisPlayer.name;
        playerEmail = thisPlayer.email;
        webPlayer = true;
        correctAnswers = 0;
        percentCorrect = -1f;
        playerScore = 0;

        answerString = new List<Answer>(); // Initialize player answer data for the game
        raffleWinningRounds = new List<int>(); // Initialize raffle winning score data
        lastAnswerCorrect = false;
        totalScoredQuestions = 0;
    }

    public void SetQuestionPercentValue(int value, int multiplier)
    {
        _thisQuestionPercentScore = value;
        _pointMultiplier = multiplier;
    }

    public void AssignTeam(TeamClass newTeam)
    {
        team = newTeam;
        team.players.Add(this);
    }

    public void NewQuestion(int questionIndex, string correctAnswer = null)
    {
        for (var i = answerString.Count; i <= questionIndex; i++)
        {
            answerString.Add(new Answer(i + 1, null));
        }

        lastAnswerCorrect = false;
        currentAnswerCorrect = false;

        currentQuestion = questionIndex; // This should be the current question
        _thisQuestionPercentScore = 1;
        wager = 0;

        _correctAnswer = correctAnswer;
    }

    /// <summary>
    ///     Changes a given player's answer and sets the display appropriately.
    /// </summary>
    /// <param name="newAnswer"></param>
    public void ChangeAnswer(Answer newAnswer)
    {
        answerString = new List<Answer>(answerString.Select(a =>
        {
            if (a.question_no == newAnswer.question_no)
            {
                a = newAnswer;
            }

            return a;
        }));
        
        if (_correctAnswer != null)
        {
            if (newAnswer.choice == _correctAnswer)
            {
                currentAnswerCorrect = true;
            }
            else
            {
                currentAnswerCorrect = false;
            }
        }
    }

    /// <summary>
    /// Returns the current answer given by the player
    /// </summary>
    /// <returns></returns>
    public string GetCurrentAnswer()
    {
        if (!answerString.Any(a => a.question_no == currentQuestion+1))
        {
            NewQuestion(currentQuestion);
        }

        var result = answerString.First(a => a.question_no == currentQuestion+1);
        
        return result.choice;
    }

    public Answer GetCurrentAnswerData()
    {
        if (!answerString.Any(a => a.question_no == currentQuestion+1))
        {
            NewQuestion(currentQuestion);
        }

        var result = answerString.First(a => a.question_no == currentQuestion+1);
        
        return result;
    }
    
    /// <summary>
    /// Changes the given players potential wager for the question.
    /// </summary>
    /// <param name="value"></param>
    public void UpdateWager(int value)
    {
        wager = Mathf.Clamp(value, 0, value);
    }

    /// <summary>
    /// Resolve the question giving points and setting the last answer.
    /// </summary>
    /// <param name="correct"></param>
    public void ResolveQuestion(bool correct)
    {
        if (correct)
        {
            _correctCombo++;

            correctAnswers++;
            playerScore += wager;

            switch (GeneralGameData.Instance.scoringMode)
            {
                default:
                    playerScore += _pointMultiplier;

                    break;
                case ScoringMode.Combo:
                    var pointsToAdd = _correctCombo * _pointMultiplier;
                    playerScore += pointsToAdd;

                    break;
                case ScoringMode.Competitive:
                    pointsToAdd = (100 - _thisQuestionPercentScore) * _pointMultiplier;
                    playerScore += pointsToAdd;

                    break;
                case ScoringMode.Speed:
                    var maxTime = GeneralGameData.Instance.Timers[(int)TimerTypes.Answer];
                    var calculatedTime = 0;

                    if (GetCurrentAnswerData().updated_at != null)
                    {
                        var answerTime = DateTime.Parse(GetCurrentAnswerData().updated_at);
                        var pollStart = DateTime.Parse(GeneralGameplayManager.Instance.webMethods.pollingOpenedTime);

                        var parseFraction = (float)(answerTime - pollStart).TotalSeconds / maxTime / 2; //get 1/2
                        parseFraction = 1 - parseFraction;

                        calculatedTime = Mathf.RoundToInt(parseFraction * (1000 * _pointMultiplier));
                    }

                    calculatedTime = Mathf.Clamp(calculatedTime, 100, 1000 * _pointMultiplier);
                    playerScore += calculatedTime;

                    break;
            }

            lastAnswerCorrect = true;
        }
        else
        {
            _correctCombo = 0;

            playerScore -= wager;
            lastAnswerCorrect = false;
        }

        totalScoredQuestions++;
        percentCorrect = correctAnswers / (float)totalScoredQuestions;

        ValuesChanged = true;
    }

    /// <summary>
    /// Marks the given round's score to a raffle value
    /// </summary>
    public void SetRaffleWinner()
    {
        raffleWinningRounds.Add(currentQuestion); // Assign raffle win for current question
    }

    /// <summary>
    /// Aborts the current question resetting points and last answer
    /// </summary>
    public void AbortQuestion()
    {
    }

    /// <summary>
    /// Returns the player name first then email.
    /// </summary>
    /// <returns></returns>
    public string GetDisplayName()
    {
        if (!string.IsNullOrEmpty(playerName))
        {
            return playerName;
        }

        if (!string.IsNullOrEmpty(playerEmail))
        {
            return playerEmail;
        }

        return "Missing Name";
    }
    
    public void SetAnswerList(List<Answer> answerList)
    {
        for (var i = 0; i < answerList.Count; i++)
        {
            if (answerList[i].question_no <= answerList.Count)
            {
                ChangeAnswer(answerList[i]);
            }
        }
    }
    

    public void CheckRingIn()
    {   
        
            if (Input.GetKeyDown("-") == true)
            {
                return;
            }
            if (Input.GetKeyDown(ringInChar.ToLower()))
            {
                if(team.CheckPenalty())
                {
                    return;
                }
                GeneralGameplayManager.Instance.RingInTeam(this);
                return;
            }
        
    }
    /// <summary>
    /// Returns the player's name and email as a comma-terminated string.
    /// </summary>
    /// <returns></returns>
    public string GetActualName()
    {
        string responseString = null;

        if (!string.IsNullOrEmpty(playerName) && !string.IsNullOrEmpty(playerEmail))
        {
            responseString = $"{playerName} : {playerEmail},";
        }
        else if (!string.IsNullOrEmpty(playerName))
        {
            responseString = $"{playerName},";
        }
        else if (!string.IsNullOrEmpty(playerEmail))
        {
            responseString = $"{playerEmail},";
        }

        if (string.IsNullOrEmpty(responseString))
        {
            responseString = "Missing Name,";
        }

        responseString = responseString.Replace("\n", "").Replace("\r", "");
        return responseString;
    }

    public bool CanAnswer(bool? setAnswer = null, bool setForTeam = false)
    {
        if (setAnswer != null)
        {
            if (setForTeam)
            {
                //set's teams availability (webGameRoom is called in TeamClass)
                team.SetPlayersCanAnswer(setAnswer);
                //if webPlayer answers false, we want to let the the pluggin know they did not answer
                if (setAnswer == false && webPlayer)
                {
                    GeneralGameplayManager.Instance.gameRoom.game_data.ExcludePlayer(playerID);
                }
            }
            else
            {
                canAnswer = setAnswer.Value;
            }
        }

        return canAnswer;
    }
}
