/*
 * Drives the per-team scorecards of one scoreboard and the game states around them. Initialize
 * binds teams to cards and hides the spare ones. ShowScores lays the cards out for the chosen
 * animation option, ShowResults runs the reveal, and BankPoints adds points using the current
 * multiplier. Both the reveal and banking end in ResolveSlide, which holds Wait while a sound
 * plays and then pushes ScoreBoardResultsShown. HideScores hands control to the next question once
 * per showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Play;
using AllPlay;

public class DynamicScoreboard : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake is kept. Scorecards reach this instance to close the board
    /// after banking.
    /// </summary>
    public static DynamicScoreboard Instance;

    [SerializeField] private DynamicScorecard[] cards;
    
    /// <summary>
    /// 0 is rise, 1 is step and 2 is instant. Any other value makes ShowResults hide the board at
    /// once.
    /// </summary>
    public int animationOption;
    /// <summary>
    /// Phase that ResolveSlide finishes: 0 shown, 1 results revealed, 2 banking.
    /// </summary>
    public int scoreboardState;
    /// <summary>
    /// While true, HideScores does nothing. ShowScores sets it to false for each new showing.
    /// </summary>
    public bool scoreboardResolved = true;
    public bool pointsToBank;
    /// <summary>
    /// Starts at 1 and is changed only through ChangeMultiplier.
    /// </summary>
    private int pointMultiplier = 1;

    public float animationTime = 1;
    public float bankTime = 1;

    public AudioClip riseClip;
    public AudioClip doneClip;
    public AudioClip bankClip;
    public AudioClip failClip;

    public AudioSource audioPlayer;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Needs teams and cards to hold at least numberOfTeams entries. With 3 teams and 6 cards,
    /// cards 0 to 2 are bound and cards 3 to 5 are deactivated, which keeps them out of every
    /// activeInHierarchy loop below.
    /// </summary>
    public void Initialize(List<TeamClass> teams, int animMode)
    {
        animationOption = animMode;
        audioPlayer = GetComponent<AudioSource>();

        //only render active players, disable otherwise
        for (int i = 0; i < GeneralGameData.Instance.numberOfTeams; i++)
        {
            cards[i].Initialize(teams[i]);
        }
        for (int i = GeneralGameData.Instance.numberOfTeams; i < cards.Length; i++)
        {
            cards[i].gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Scores show on enable only while the Scoreboard state is on the stack. OnDisable always
        // calls HideScores, so turning the board off before it resolves still moves the game on.
        if (StateManager.ContainsState(State.Scoreboard))
        {
            ShowScores();
        }
    }

    private void OnDisable()
    {
        HideScores();
    }

    public void ShowResults()
    {
        scoreboardState = 1;
        switch (animationOption)
        {
            case (int)AllPlayScoreBoard.Rise:
                foreach (DynamicScorecard card in cards)
                {
                    if (card.gameObject.activeInHierarchy)
                        card.DoRise(animationTime);
                }
                StartCoroutine(ResolveSlide());
                break;
            case (int)AllPlayScoreBoard.Step:
                foreach (DynamicScorecard card in cards)
                {
                    if (card.gameObject.activeInHierarchy)
                        card.DoStep();
                }
                StartCoroutine(ResolveSlide());
                break;
            // The instant option banks straight away with instant set. Each card calls HideScores
            // when its banking ends, and the resolved flag lets only the first call take effect.
            case (int)AllPlayScoreBoard.Instant:
                foreach (DynamicScorecard card in cards)
                {
                    if (card.gameObject.activeInHierarchy)
                        card.FinishScoreCard(bankTime, pointMultiplier, true);
                }
                StartCoroutine(ResolveSlide());
                break;
            default:
                HideScores();
                break;
        }
    }

    public void BankPoints()
    {
        scoreboardState = 2;
        foreach (DynamicScorecard card in cards)
        {
            if (card.gameObject.activeInHierarchy)
                card.FinishScoreCard(bankTime, pointMultiplier, true);
        }
        StartCoroutine(ResolveSlide());
    }

    /// <summary>
    /// Returns the largest fill ratio across the cards. For example, teams at 0.3 of 0.6 and 0.2 of
    /// 0.8 give 0.5. ResolveSlide scales its waits by this value, and a result of 0 selects the
    /// no-points sound path.
    /// </summary>
    public float GetMaxPercent()
    {
        float result = 0;
        foreach (DynamicScorecard card in cards)
        {
            var candidate = (card.GetTeamPercent() / card.GetTeamMaxPercent());
            if (candidate > result)
            {
                result = candidate;
            }
        }

        return result;
    }

    /// <summary>
    /// Clears Leaderboard and NextQuestion, resets the phase, and prepares each active card. Only
    /// the instant option marks results as shown here; rise and step wait for ShowResults. LockIn
    /// is popped last in every case.
    /// </summary>
    public void ShowScores()
    {
        StateManager.PopState(State.Leaderboard);
        StateManager.PopState(State.NextQuestion);

        scoreboardState = 0;
        scoreboardResolved = false;

        switch (animationOption)
        {
            case (int)AllPlayScoreBoard.Instant:
                foreach (DynamicScorecard card in cards)
                {
                    if (card.gameObject.activeInHierarchy)
                        card.SetupInstant();
                }
                StateManager.PushState(State.ScoreBoardResultsShown);
                break;
            case (int)AllPlayScoreBoard.Step:
                foreach (DynamicScorecard card in cards)
                {
                    if (card.gameObject.activeInHierarchy)
                        card.SetupStep();
                }
                break;
            case (int)AllPlayScoreBoard.Rise:
                foreach (DynamicScorecard card in cards)
                {
                    if (card.gameObject.activeInHierarchy)
                        card.SetupRise();
                }
                break;
        }

        StateManager.PopState(State.LockIn);
    }

    public void HideScores()
    {
        if (!scoreboardResolved)
        {
            pointsToBank = false;
            StateManager.PopState(State.Next);
            StateManager.PopState(State.ScoreBoardResultsShown);
            StateManager.PushState(State.NextQuestion);
            StateManager.PushState(State.PostScore);
            scoreboardResolved = true;
        }
    }

    /// <summary>
    /// Holds the Wait state until the sound ends. The first yield lets one frame finish before
    /// timing starts.
    /// </summary>
    private IEnumerator ResolveSlide()
    {
        StateManager.PushState(State.Wait);
        yield return new WaitForEndOfFrame();

        audioPlayer.Stop();
        // In the reveal phase, only the rise option waits, for animationTime times the largest
        // ratio; for example, 1 s × 0.5 = 0.5 s. Step and instant go straight on.
        if (scoreboardState == 1)
        {
            if (animationOption == (int)AllPlayScoreBoard.Rise)
            {
                audioPlayer.loop = true;
                audioPlayer.clip = riseClip;
                audioPlayer.Play();
                yield return new WaitForSeconds(animationTime * GetMaxPercent());
            }
        }
        else
        {
            // When banking, a looping bank sound plays for bankTime if any team is above zero.
            // Otherwise a one-shot clip plays for its own length, or a single frame passes when no
            // fail clip is set.
            if(GetMaxPercent() > 0)
            {
                audioPlayer.loop = true;
                audioPlayer.clip = bankClip;
                audioPlayer.Play();
                yield return new WaitForSeconds(bankTime);
            }
            else
            {
                if (failClip != null)
                {
                    audioPlayer.loop = false;

                    if(animationOption == (int)AllPlayScoreBoard.Rise)
                    {
                        audioPlayer.clip = failClip;
                    }
                    else
                    {
                        audioPlayer.clip = bankClip;
                    }
                    
                    audioPlayer.Play();
                    yield return new WaitForSeconds(audioPlayer.clip.length);
                }
                else
                {
                    yield return null;
                }
            }
        }

        // Results count as shown only after the wait. The reveal then ends with the done sound,
        // while banking closes the board through HideScores.
        StateManager.PopState(State.Wait);
        StateManager.PushState(State.ScoreBoardResultsShown);

        audioPlayer.Stop();

        if(scoreboardState == 1)
        {
            audioPlayer.loop = false;
            audioPlayer.clip = doneClip;
            audioPlayer.Play();
        }
        else if(scoreboardState == 2)
        {
            HideScores();
        }
    }

    /// <summary>
    /// The dropdown index is zero-based, so index 0 gives multiplier 1 and index 2 gives 3.
    /// </summary>
    public void ChangeMultiplier(int index)
    {
        index++;
        pointMultiplier = index;
    }
}
