/*
 * Runs a quiz-board game for up to five teams as a numbered phase machine held in gamePhase.
 * AdvancePhase(int) does the entry work of each phase, and AdvancePhase() steps to the next
 * number. The input handlers (Pass for the Next button, RingInTeam, CorrectAnswer, WrongAnswer,
 * ResolveWager, HandleTeamFinalAnswer and TimeOver) each branch on the current phase and call back
 * into AdvancePhase. A normal square runs 2 (read), 3 (ring-in), 4 (answer), then 5 and 6 back to
 * the board; a bonus square detours through 101 to 104, and the final round runs 20, 21, then 8 to
 * 14. Initialize must run after JeoGameData is filled, and PdfDocument must be set before any
 * phase renders a page.
 */
namespace Categories
{
    using Paroxe.PdfRenderer;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using TMPro;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class GameplayManager : MonoBehaviour
    {
        /// <summary>
        /// Overlay tints are all white and differ only in alpha: 50 when idle, 0 for the team that
        /// has the floor so its overlay turns fully transparent, 178 after a wrong answer or a
        /// loss, and 150 for teams waiting while another answers.
        /// </summary>
        private Color neutralColor = new Color32(255, 255, 255, 50);
        private Color ringInColor = new Color32(255, 255, 255, 0);
        private Color wrongColor = new Color32(255, 255, 255, 178);
        private Color standbyColor = new Color32(255, 255, 255, 150);
        public Timer timerDisplay;
        public GameObject WagerField;
        public FinalCardScript FinalCard;
        [SerializeField]
        private Button finalButton;

        private int numberOfTeams;

        [SerializeField]
        private GameObject wagerImage;
        /// <summary>
        /// Per-team ring-in state, stored as TeamRingInStates values cast to int. It always has
        /// five slots whatever numberOfTeams is, and ClearRingIns resets every slot to zero.
        /// </summary>
        private int[] teamRingIn = new int[5];
        public AudioManagerScript playSound;

        private Image answerPreview;

        [SerializeField]
        private GameOverPanelScript gameOverPanel;
        private GameObject yesButton;
        private GameObject noButton;
        public GameObject manualButton;
        public GameObject cancelRingInButton;
        private GameObject cameraPreview;
        private GameObject cameraPreviewInGame;
        [SerializeField]
        private TextMeshProUGUI topInstructionText;
        [SerializeField]
        private JeoThemeSetter themeSetter;

        /// <summary>
        /// The per-team UI arrays have five fixed slots indexed by TeamNumber. Slots past
        /// numberOfTeams may be null, which is why several loops test for null before use.
        /// </summary>
        public OverlayColorChangerScript[] overlays = new OverlayColorChangerScript[5];
        private GameObject[] checkmarks = new GameObject[5];

        private ScoreBoardChangeLabel[] teamNameLabels = new ScoreBoardChangeLabel[5];
        private ScoreBoardChangeLabel[] teamScoreLabels = new ScoreBoardChangeLabel[5];
        private GameObject[] categoryObjects = new GameObject[5];
        private ScoreGlowScript[] scoreGlows = new ScoreGlowScript[5];
        private GameObject[] playerHighlights = new GameObject[5];

        /// <summary>
        /// Initialize builds this array so that teams[i].TeamNumber equals i. Phase 14 sorts it by
        /// score, after which array position no longer matches TeamNumber.
        /// </summary>
        private TeamClass[] teams;

        private bool timerOn;
        private int gamePhase;
        private bool pauseBoardClick;

        public static GameplayManager Instance; // singleton variable that can be accessed by all classes

        private int questionsDone;
        private int totalQuestions;

        private Camera projectorCamera;
        private Camera previewCamera;
        /// <summary>
        /// controlTeam owns the board: the last team to answer correctly, the bonus player, or the
        /// team being judged in the final. activeTeam is the team answering right now.
        /// </summary>
        private int controlTeam;
        private int activeTeam;
        /// <summary>
        /// Counts misses on the current square. SelectPiece resets it, and WrongAnswer compares it
        /// against numberOfTeams.
        /// </summary>
        private int wrongAnswers;
        /// <summary>
        /// Once true, RingInTeam ignores buzzes and Pass returns to the board instead of revealing
        /// the answer.
        /// </summary>
        private bool answerRevealed;
        private GameObject nextButton;

        public TeamClass[] Teams
        {
            get
            {
                return teams;
            }

            set
            {
                teams = value;
            }
        }

        public bool TimerOn
        {
            get
            {
                return timerOn;
            }
            set
            {
                // Every set, whether true or false, is copied to the Timer and also unpauses it,
                // so stopping the timer through this property clears any pause as well.
                timerOn = value;
                timerDisplay.TimerOn = timerOn;
                timerDisplay.UnpauseTimer();
            }
        }

        public int GamePhase
        {
            get
            {
                return gamePhase;
            }

            set
            {
                gamePhase = value;
                Debug.Log("Game Phase is " + this.gamePhase.ToString());
            }
        }

        public bool PauseBoardClick
        {
            get
            {
                return pauseBoardClick;
            }

            set
            {
                pauseBoardClick = value;
            }
        }

        private int[] teamScores;
        public int[] TeamScores
        {
            get
            {
                // Created on first read with five zero scores if nothing was assigned.
                if (teamScores == null)
                    teamScores = new int[5];

                return teamScores;
            }

            set
            {
                teamScores = value;
            }
        }

        public int[] TeamRingIn
        {
            get
            {
                return teamRingIn;
            }

            set
            {
                teamRingIn = value;
            }
        }

        /// <summary>
        /// Sets every state back to zero and returns the first numberOfTeams overlays to the idle
        /// tint.
        /// </summary>
        public void ClearRingIns()
        {
            teamRingIn = new int[5];
            ClearOverlays();
        }
        public void ClearOverlays()
        {
            for (int i = 0; i < numberOfTeams; i++)
            {
                if (overlays[i] != null)
                    overlays[i].ChangeBothColor(neutralColor);
            }
        }

        /// <summary>
        /// ringInTimer holds the ring-in seconds still left on the current square, so a wrong
        /// answer or a cancel resumes from that point. answerInTimer is reloaded from settings at
        /// each ring-in.
        /// </summary>
        private int ringInState;
        private float ringInTimer;
        private int answerInTimer;
        // class for managing gameplay

        public int RingInState
        {
            get
            {
                return ringInState;
            }

            set
            {
                ringInState = value;
            }
        }

        public float RingInTimer
        {
            get
            {
                return ringInTimer;
            }

            set
            {
                ringInTimer = value;
            }
        }

        
        public int AnswerInTimer
        {
            get
            {
                return answerInTimer;
            }

            set
            {
                answerInTimer = value;
            }
        }

        public GameObject[] Checkmarks
        {
            get
            {
                return checkmarks;
            }

            set
            {
                checkmarks = value;
            }
        }

        public ScoreBoardChangeLabel[] TeamNameLabels
        {
            get
            {
                return teamNameLabels;
            }

            set
            {
                teamNameLabels = value;
            }
        }

        public ScoreBoardChangeLabel[] TeamScoreLabels
        {
            get
            {
                return teamScoreLabels;
            }

            set
            {
                teamScoreLabels = value;
            }
        }



        /// <summary>
        /// A later instance overwrites an earlier one, so Instance points to the most recently
        /// awakened manager.
        /// </summary>
        void Awake()
        {
            
            Instance = this;
            
        }

        /// <summary>
        /// Needs JeoGameData to hold at least numberOfTeams entries in teamNames, teamImages and
        /// TeamColors, and needs scene objects carrying every tag looked up here. A missing tag
        /// makes FindGameObjectWithTag return null, and the GetComponent or SetActive call that
        /// follows throws.
        /// </summary>
        public void Initialize()
        {
            themeSetter.SetTheme(GeneralGameData.Instance.themeIndex);

            pdfRenderer = new PDFRenderer();
            playSound = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManagerScript>();
            answerPreview = GameObject.FindGameObjectWithTag("AnswerPreview").GetComponent<Image>();
            answerPreview.gameObject.SetActive(false);
            topInstructionText.gameObject.SetActive(false);
            gameOverPanel.gameObject.SetActive(false);

            yesButton = GameObject.FindGameObjectWithTag("YesButton");
            noButton = GameObject.FindGameObjectWithTag("NoButton");
            manualButton = GameObject.FindGameObjectWithTag("ManualButton");

            cameraPreviewInGame = GameObject.FindGameObjectWithTag("CameraPreviewInGame");
            cameraPreview = GameObject.FindGameObjectWithTag("PreviewCamera");

            timerDisplay = GameObject.FindGameObjectWithTag("Timer").GetComponent<Timer>();

            // These controls stay hidden until a phase needs them.
            cameraPreviewInGame.SetActive(false);
            manualButton.SetActive(false);

            yesButton.SetActive(false);
            noButton.SetActive(false);
            numberOfTeams = JeoGameData.Instance.numberOfTeams;
            teams = new TeamClass[numberOfTeams];



            for (int i = 0; i < numberOfTeams; i++)
            {
                teams[i] = new TeamClass(JeoGameData.Instance.teamNames[i], i);
            }

            for (int i = 0; i < teams.Length; i++)
            {
                // The overlay index is the team's TeamNumber, which equals i at this point.
                this.overlays[teams[i].TeamNumber].ChangeBothColor(neutralColor);

                WWW www = new WWW("file://" + JeoGameData.Instance.teamImages[i]);
                Texture2D loadedImage = www.texture;
                teams[i].TeamImage = loadedImage;
                teams[i].teamColor = JeoGameData.Instance.TeamColors[i];

            }

            // One question per board cell: 5 rows by 6 columns gives 30. Phase 6 compares
            // QuestionsDone against this total.
            TotalQuestions = JeoGameData.Instance.currentRows * JeoGameData.Instance.currentColumns;
            nextButton = GameObject.FindGameObjectWithTag("NextButton");
        }

        /// <summary>
        /// Picks a random team other than lastTeam by bumping a repeated roll to the next team,
        /// wrapping to 0. Range(int,int) excludes its maximum, so with 4 teams the rolls are 0 to
        /// 3. If lastTeam is 3 and the roll is 3, the result becomes 0; if lastTeam is 1 and the
        /// roll is 1, it becomes 2. The team after lastTeam therefore wins two of the four rolls.
        /// With only one team the result is always 0.
        /// </summary>
        public int RandomizeTeam(int lastTeam)
        {
            int randomTeam = UnityEngine.Random.Range(0, numberOfTeams);
            if (randomTeam == lastTeam)
            {
                if (randomTeam == numberOfTeams - 1)
                {
                    randomTeam = 0;
                }
                else
                {
                    randomTeam += 1;
                }
            }
            ClearOverlays();
            overlays[randomTeam].ChangeBothColor(neutralColor);
            playSound.PlayClipPitched(playSound.randomTeamSelect, UnityEngine.Random.Range(0.75f, 1.25f));
            return randomTeam;
        }

        /// <summary>
        /// Hands control to lastTeam unchanged; MakeActiveTeam also clears ring-ins and steps the
        /// phase.
        /// </summary>
        public void ChooseStartingTeam(int lastTeam)
        {
            MakeActiveTeam(lastTeam);
        }

        /// <summary>
        /// Called from phase 6, this steps to 7, which sends the game to phase 1, the waiting
        /// board.
        /// </summary>
        public void MakeActiveTeam(int teamNumber)
        {
            controlTeam = teamNumber; 
            ClearRingIns();
            AdvancePhase();
        }

        private bool bonus;

        /// <summary>
        /// Sets up per-square state: the points at stake, a full ring-in time, one more finished
        /// question, and cleared wrongAnswers and answerRevealed. It does not change the phase. On
        /// a bonus square the wager field opens empty, and CurrentPoints is later replaced by the
        /// wager through ResolveWager or UpdateWager.
        /// </summary>
        public void SelectPiece(BoardButtonScript button, bool bonusQuestion)
        {
            currentPiece = button;
            this.CurrentPoints = button.Score;
            ringInTimer = JeoGameData.Instance.Timers[(int)JeoTimers.ringIn];
            QuestionsDone += 1;
            wrongAnswers = 0;
            answerRevealed = false;
            this.bonus = bonusQuestion;
            if (bonus)
            {
                playSound.PlayClip(playSound.bonusClip);
                WagerField.SetActive(true);
                WagerField.GetComponent<InputField>().text = "";
            }
            else
            {
                playSound.PlayClip(playSound.squareSelectClip);
            }
        }

        private BoardButtonScript currentPiece;
        public BoardButtonScript CurrentPiece
        {
            get
            {
                return currentPiece;
            }

            set
            {
                currentPiece = value;
            }
        }

        private int currentPoints;
        public int CurrentPoints
        {
            get
            {
                return currentPoints;
            }

            set
            {
                currentPoints = value;
            }
        }

        public GameObject[] CategoryObjects
        {
            get
            {
                return categoryObjects;
            }

            set
            {
                categoryObjects = value;
            }
        }

        /// <summary>
        /// Page holding the final question. Its answer is read from the next page.
        /// </summary>
        const int finalQuestionPageIndex = 56;

        /// <summary>
        /// Increments the phase and then dispatches it, so any case that calls this runs the
        /// following case within the same call.
        /// </summary>
        public void AdvancePhase()
        {
            GamePhase++;
            AdvancePhase(this.GamePhase);
        }



        /// <summary>
        /// Sets the phase and runs its entry actions. Cases 5, 7, 12, 13, 21 and 104 move straight
        /// on to another phase, so a single call can pass through several phases.
        /// </summary>
        public void AdvancePhase(int phase)
        {
            GamePhase = phase;
            switch (this.GamePhase)
            {
                case 2: //run timer and wait for a selection
                    this.ClearOverlays();
                    // A bonus square skips the read and ring-in steps and goes straight to the
                    // wager step for controlTeam.
                    if(bonus)
                    {
                        this.AdvancePhase(101);
                        return;
                    }
                    SetAnswerPreview(true);
                    // A negative read time means there is no read countdown, so the host presses
                    // the manual button to reach phase 3. A zero or positive value starts the
                    // countdown, and TimeOver in phase 2 then moves to phase 3.
                    if(JeoGameData.Instance.Timers[(int)JeoTimers.read] >= 0)
                    {
                        TimerOn = true;
                        timerDisplay.CurrentTimer = JeoGameData.Instance.Timers[(int)JeoTimers.read];
                        timerDisplay.timerBar.GetComponent<Image>().color = Color.red;
                        
                        timerDisplay.SetTimerDisplayStatus(false, false, true, "Read");
                    }
                    else
                    {
                        manualButton.SetActive(true);
                    }
                    break;
                case 3: //wait for team to ring in
                    TimerOn = true;
                    // Uses the remaining ring-in time. This is the full time after SelectPiece but
                    // less after a wrong answer or a cancel.
                    timerDisplay.CurrentTimer = ringInTimer;
                    timerDisplay.timerBar.GetComponent<Image>().color = Color.green;
                    timerDisplay.SetTimerDisplayStatus(false, true, true, "Ring-In");
                    break;
                case 4: //play timer, and allow team to decide if answer was correct.
                    TimerOn = true;
                    timerDisplay.CurrentTimer = answerInTimer;
                    yesButton.SetActive(true);
                    noButton.SetActive(true);
                    timerDisplay.SetTimerDisplayStatus(true, false, true, "Answer");
                    break;
                case 5: //return to gameboard - Disable the relevant button and advance;
                    timerDisplay.SetTimerDisplayStatus(false, false, false, null);
                    // Hides the answered square's board button so it cannot be picked again.
                    JeoGameData.Instance.BoardButtons[currentPiece.Index].SetActive(false);
                    SetAnswerPreview(false);
                    AdvancePhase();
                    break;
                case 6:
                    wagerImage.SetActive(false);
                    // While squares remain, control stays with controlTeam and MakeActiveTeam
                    // routes through phase 7 back to phase 1. Once all squares are done, only the
                    // "Go to Final" Next button is shown, and Pass starts the final from this
                    // phase.
                    if (QuestionsDone < TotalQuestions)
                    {
                        MakeActiveTeam(controlTeam);
                    }
                    else
                    {
                        NextButtonActivate(true, "Go to Final");
                        finalButton.gameObject.SetActive(false);
                    }
                    break;
                case 7:
                    // Phase 1 has no case of its own, so the board simply waits there.
                    AdvancePhase(1);
                    break;
                case 8: //Final category.
                    ClearOverlays();
                    ShowFinalCategory();
                    break;
                case 9: //Ask Final Question;
                    ShowFinalQuestion();
                    this.NextButtonActivate(true, "Timer");
                    break;
                case 10: //Final Question timer is ending
                    this.timerDisplay.SetTimerDisplayStatus(false, false, false, null);
                    NextButtonActivate(true, "Get Answers");
                    this.playSound.StopClip();
                    // Counts how many teams have been judged in the final; phase 13 increments it.
                    finalTeamsGone = 0;
                    topInstructionText.text = finalWagerInstructionString;
                    this.ClearOverlays();
                    break;
                case 11: //Player clicks a team to choose them
                    this.topInstructionText.gameObject.SetActive(true);

                    break;
                case 12: //Resolve the team's final answer;
                    // ResolveRingIn runs before phase 13 so this team's glow and yes/no buttons
                    // are cleared first.
                    this.ResolveRingIn();
                    this.AdvancePhase();
                    break;
                case 13:
                    ClearOverlays();
                    // Marks this team done and loops back to 11 until every team is judged. With
                    // three teams, the third pass raises finalTeamsGone to 3 and the game goes to
                    // 14.
                    checkmarks[teams[controlTeam].TeamNumber].SetActive(true);
                    this.resolvingFinal = false;
                    this.finalTeamsGone++;
                    if(finalTeamsGone < numberOfTeams)
                    {
                        AdvancePhase(11);
                    }
                    else
                    {
                        AdvancePhase(14);
                    }
                    break;
                case 14:
                    // Sorting is ascending, so the highest scores sit at the end. The loop walks
                    // back from the last slot and collects every team tied with it: scores 100,
                    // 300, 300 yield two winners, and the loop stops at 100.
                    this.SortTeams();
                    List<TeamClass> winningTeams = new List<TeamClass>();
                    int lastPlace = teams.Length - 1;
                    for (int i = lastPlace; i >= 0; i--)
                    {
                        if (teams[i].Score == teams[lastPlace].Score)
                            winningTeams.Add(teams[i]);
                        else
                            break;
                    }

                    // Every sorted team except the last gets the dimmed tint; the last team gets
                    // the transparent one.
                    for(int i = 0; i < teams.Length - 1; i++)
                    {
                        this.overlays[teams[i].TeamNumber].ChangeBothColor(wrongColor);
                    }
                    this.overlays[teams[teams.Length - 1].TeamNumber].ChangeBothColor(ringInColor);

                    this.gameOverPanel.SetEnding(winningTeams);

                    break;
                case 101:
                    // On a bonus square the team in control answers alone. The other overlays go
                    // to standby, except those whose state is 3.
                    activeTeam = controlTeam;
                    scoreGlows[activeTeam].StartBlink();
                    wagerImage.SetActive(true);
                    for (int i = 0; i < TeamRingIn.Length; i++)
                    {
                        if(overlays[i] != null)
                        {
                            if (teamRingIn[i] != 3)
                            {
                                overlays[i].ChangeBothColor(standbyColor);
                            }
                        }
                    }
                    overlays[activeTeam].ChangeBothColor(ringInColor);
                    break;
                case 102:
                    // Renders the square's question page itself, not the page after it, onto the
                    // board button. Pass in this phase then starts the bonus timer.
                    this.NextButtonActivate(true, "Start Timer");
                    wagerImage.SetActive(false);
                    RevealBonusQuestion(currentPiece.Index);
                    break;
                case 103:
                    // Reached after a judged bonus answer. The answer is revealed, and Pass, which
                    // has no branch for this phase, steps on to 104.
                    this.TimerOn = false;
                    this.timerDisplay.SetTimerDisplayStatus(false, false, false, null);
                    RevealAnswer();
                    break;
                case 104:
                    // Clears the ring-in visuals, then rejoins the normal path at phase 5.
                    this.ResolveRingIn();
                    this.AdvancePhase(5);
                    break;
                case 20:
                    // Shows the final card again with its "Final Question" title. Pass then moves
                    // on through 21 to 8.
                    FinalCard.Activate(true);
                    FinalCard.SetCardText("Final Question", 1);
                    break;
                case 21:
                    AdvancePhase(8);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Marks every square as done so that phase 6 offers the final instead of returning to the
        /// board.
        /// </summary>
        public void SkipToFinal()
        {
            this.QuestionsDone = this.TotalQuestions;
            AdvancePhase(6);
        }

        /// <summary>
        /// Shows or hides the host's answer preview. The preview is rendered at 1024 by 1024 from
        /// the page after the current square's question page, with a centred pivot at 100 pixels
        /// per unit. Unused assets are unloaded afterwards so textures from earlier previews can be
        /// freed.
        /// </summary>
        void SetAnswerPreview(bool value)
        {
            if (value)
            {
                answerPreview.gameObject.SetActive(true);
                Texture2D answerToShow;
                

                answerToShow = pdfRenderer.RenderPageToTexture(PdfDocument.GetPage(currentPiece.PageIndex + 1), 1024, 1024);

                answerPreview.sprite = Sprite.Create(answerToShow, new Rect(0, 0, answerToShow.width, answerToShow.height), new Vector2(0.5f, 0.5f), 100);
                Resources.UnloadUnusedAssets();

            }
            else
            {
                answerPreview.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Builds the same kind of preview for the final, from the page after
        /// finalQuestionPageIndex.
        /// </summary>
        void SetAnswerPreview()
        {
            answerPreview.gameObject.SetActive(true);
            Texture2D answerToShow;
            answerToShow = pdfRenderer.RenderPageToTexture(PdfDocument.GetPage(finalQuestionPageIndex + 1), 1024, 1024);
            answerPreview.sprite = Sprite.Create(answerToShow, new Rect(0, 0, answerToShow.width, answerToShow.height), new Vector2(0.5f, 0.5f), 100);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Reacts to the countdown ending, in phases 2, 3, 4 and 9 only. When the read time ends,
        /// ring-in starts. When ring-in time ends, Show Answer is offered. When answer time ends,
        /// only a sound plays and judging stays with the host. When the final timer ends, the game
        /// moves to phase 10.
        /// </summary>
        public void TimeOver()
        {
            switch(gamePhase)
            {
                case 2:
                    AdvancePhase();
                    break;
                case 3:
                    playSound.PlayClip(playSound.ringInTimerOverClip);
                    this.NextButtonActivate(true, "Show Answer");
                    break;
                case 4:
                    playSound.PlayClip(playSound.answerTimerOverClip);
                    break;
                case 9:
                    AdvancePhase();
                    break;
                default:
                    break;
            }
        }

        public ScoreGlowScript[] ScoreGlows
        {
            get
            {
                return scoreGlows;
            }

            set
            {
                scoreGlows = value;
            }
        }

        public GameObject[] PlayerHighlights
        {
            get
            {
                return playerHighlights;
            }

            set
            {
                playerHighlights = value;
            }
        }

        /// <summary>
        /// Handles a ring-in by a named player. The team label shows that player's name and the
        /// player's highlight turns on until ResolveRingIn clears it.
        /// </summary>
        public void RingInTeam(int index, int playerNumber)
        {

            if (timerDisplay.timerPaused || answerRevealed || ringinInProgess)
                return;

            teamNameLabels[index].ChangeLabel(JeoGameData.Instance.playerNames[index, playerNumber]);
            playerHighlights[index].SetActive(true);
            RingInTeam(index);

        }
        private bool ringinInProgess;
        /// <summary>
        /// Handles a buzz from a team. It is ignored for indexes at or beyond numberOfTeams, while
        /// the timer is paused, after the answer is shown, or while another ring-in is still
        /// pending. Otherwise the countdown freezes, the team is marked as waiting, and control
        /// passes to the Timer's ring delay. ringinInProgess stays true until RingInTeamAfterWait
        /// clears it.
        /// </summary>
        public void RingInTeam(int index)
        {
            if (index >= numberOfTeams)
                return;



            if (timerDisplay.timerPaused || answerRevealed || ringinInProgess)
                return;

            ringinInProgess = true;
            this.NextButtonActivate(false, "Next");
            timerDisplay.SetTimerDisplayStatus(false, false, false, null);
            TimerOn = false;
            playSound.PlayClip(playSound.buzzClip[index]);
            scoreGlows[index].StartBlink();
            teamRingIn[index] = (int) TeamRingInStates.ringInButWaiting;
            timerDisplay.WaitForRingDelay(teams[index]);
        }

        /// <summary>
        /// Completes a ring-in. It saves the ring-in time still showing so it can resume: a
        /// 10-second ring-in buzzed with 6 seconds left resumes at 6 after a wrong answer. It dims
        /// the other teams except those in state 3, clears the answering team's overlay, loads a
        /// full answer time and enters phase 4.
        /// </summary>
        public void RingInTeamAfterWait(int index)
        {
            this.ringInTimer = timerDisplay.CurrentTimer;
            for (int i = 0; i < TeamRingIn.Length; i++)
            {
                if (overlays[i] != null)
                {
                    if (teamRingIn[i] != 3)
                    {
                        overlays[i].ChangeBothColor(standbyColor);
                    }
                }
            }
            overlays[index].ChangeBothColor(ringInColor);
            activeTeam = index;
            answerInTimer = JeoGameData.Instance.Timers[(int)JeoTimers.answer];
            AdvancePhase(4);
            ringinInProgess = false;
            this.cancelRingInButton.SetActive(true);
        }

        /// <summary>
        /// Handles the host's "yes". In phase 4 for the waiting team, it awards the points, gives
        /// that team the next pick and reveals the answer. In phase 102 it awards the bonus wager
        /// and moves to 103. In phase 11 it records a correct final answer and opens the wager
        /// field at 0. The sound, the hidden timer and ResolveRingIn happen in every phase.
        /// </summary>
        public void CorrectAnswer()
        {
           
           timerDisplay.SetTimerDisplayStatus(false, false, false, null);
           playSound.PlayClip(playSound.activeTheme.GetNextCorrect());
            if(GamePhase == 4 && teamRingIn[activeTeam] == (int) TeamRingInStates.ringInButWaiting)
            {
                teamRingIn[activeTeam] = (int)TeamRingInStates.answered;
                controlTeam = activeTeam;
                UpdateScore(activeTeam, CurrentPoints);
                TimerOn = false;
                RevealAnswer();
            }
            else if(GamePhase == 102)
            {
                UpdateScore(activeTeam, CurrentPoints);
                teamRingIn[activeTeam] = (int)TeamRingInStates.answered;
                AdvancePhase();
            }else if(GamePhase == 11)
            {
                finalAnswerCorrect = 1;
                WagerField.SetActive(true);
                WagerField.GetComponent<InputField>().text = "0";
            }
            ResolveRingIn();
            
        }

        /// <summary>
        /// Handles the host's "no". Because &amp;&amp; binds tighter than ||, the first branch
        /// means phase 4 with the team waiting, or phase 102 on its own. That branch dims the team,
        /// subtracts the points and counts a miss. Once every team has missed (the second miss with
        /// two teams), the question stops and Show Answer is offered. Otherwise a bonus moves to
        /// 103, and a normal question reopens ring-in with the saved time, offering Show Answer
        /// straight away if no time is left. In phase 11 it marks the final answer wrong so that
        /// ResolveWager subtracts the wager.
        /// </summary>
        public void WrongAnswer()
        {
            playSound.PlayClip(playSound.activeTheme.GetNextIncorrect());
            if (GamePhase == 4 && teamRingIn[activeTeam] == (int)TeamRingInStates.ringInButWaiting || GamePhase == 102)
            {
                
                teamRingIn[activeTeam] = (int)TeamRingInStates.answered;
                overlays[activeTeam].ChangeBothColor(wrongColor);
                UpdateScore(activeTeam, -CurrentPoints);
                wrongAnswers++;
                if (wrongAnswers >= numberOfTeams)
                {
                   
                    TimerOn = false;
                    timerDisplay.SetTimerDisplayStatus(false, false, false, "Ring-In");
                    NextButtonActivate(true, "Show Answer");
                }
                else if(GamePhase == 102)
                {
                    AdvancePhase();
                }
                else
                {
                    AdvancePhase(3);
                    if(timerDisplay.CurrentTimer <= 0)
                    {
                        this.NextButtonActivate(true, "Show Answer");
                    }
                }
            }
            else if(GamePhase == 11)
            {
                finalAnswerCorrect = -1;
                WagerField.SetActive(true);
                WagerField.GetComponent<InputField>().text = "0";
            }
            ResolveRingIn();
        }

        /// <summary>
        /// Undoes a ring-in. The team returns to not rung in, ring-in resumes from the saved time,
        /// and the other overlays go to standby except those in state 3.
        /// </summary>
        public void CancelRingIn()
        {
            teamRingIn[activeTeam] = (int)TeamRingInStates.notRungIn;
            AdvancePhase(3);
            ResolveRingIn();
            for (int i = 0; i < TeamRingIn.Length; i++)
            {
                if (overlays[i] != null)
                {
                    if (teamRingIn[i] != 3)
                    {
                        overlays[i].ChangeBothColor(standbyColor);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the per-answer UI after any judgement. The wager field stays open in phase 11
        /// because the final wager is entered after the yes or no. The label goes back to the team
        /// name only when JeoGameData.teamRingInActive is false.
        /// </summary>
        public void ResolveRingIn()
        {
            if (WagerField.activeSelf && GamePhase != 11)
            {
                WagerField.SetActive(false);
            }
            timerDisplay.UnpauseTimer();
            
            for (int i = 0; i < scoreGlows.Length; i++)
            {
                if(scoreGlows[i] != null)
                {
                    scoreGlows[i].DisableGlow();
                }
            }
            yesButton.SetActive(false);
            noButton.SetActive(false);

            if (!JeoGameData.Instance.teamRingInActive)
            {
                teamNameLabels[activeTeam].ChangeLabel(JeoGameData.Instance.teamNames[activeTeam]);
            }

            foreach(GameObject phObject in playerHighlights)
            {
                if(phObject != null)
                {
                    if (phObject.activeSelf)
                    {
                        phObject.SetActive(false);
                    }
                }
            }

            this.cancelRingInButton.SetActive(false);
        }

        /// <summary>
        /// Adds points to the team at array position team; a loss is passed as a negative number.
        /// The label is chosen by TeamNumber, so it stays correct after phase 14 sorts teams.
        /// </summary>
        public void UpdateScore(int team, int points)
        {
            TeamClass teamToAdjust = teams[team];
            teamToAdjust.Score += points;
            teamScoreLabels[teamToAdjust.TeamNumber].ChangeLabel(teamToAdjust.Score.ToString());
        }

        /// <summary>
        /// Sets an absolute score rather than adding to it.
        /// </summary>
        public void ReplaceScore(int team, int points)
        {
            teams[team].Score = points;
            teamScoreLabels[team].ChangeLabel(teams[team].Score.ToString());
        }

        private Texture2D tempTexture;
        /// <summary>
        /// Renders the answer page (question page + 1) onto both the preview's material and the
        /// square's board button. answerRevealed then blocks ring-ins and makes Pass return to the
        /// board.
        /// </summary>
        void RevealAnswer()
        {
            TimerOn = false;
            

            NextButtonActivate(true, "Return to Board");

            tempTexture = pdfRenderer.RenderPageToTexture(PdfDocument.GetPage(currentPiece.PageIndex + 1), 1024, 1024);


            answerPreview.material.mainTexture = tempTexture;
            JeoGameData.Instance.BoardButtons[currentPiece.Index].GetComponent<Renderer>().material.mainTexture = tempTexture;
            answerRevealed = true;
        }

        /// <summary>
        /// Puts the bonus question page itself on the square's board button.
        /// </summary>
        void RevealBonusQuestion(int index)
        {
            JeoGameData.Instance.BoardButtons[index].GetComponent<Renderer>().material.mainTexture = pdfRenderer.RenderPageToTexture(PdfDocument.GetPage(currentPiece.PageIndex), 1024, 1024);
        }

        /// <summary>
        /// Handles the Next button according to gamePhase. Phase 6 clears the board and starts the
        /// final, and 20 and 21 lead to the final category. Phase 9 starts the final timer, 10
        /// moves to judging, 11 to 14 show the final answer, and 102 starts the bonus answer timer.
        /// Below 8, the first press reveals the answer and the next returns to the board. Any other
        /// phase, such as 8 or 103, just advances.
        /// </summary>
        public void Pass()
        {
            if(gamePhase == 6)
            {
                for (int i = 0; i < JeoGameData.Instance.BoardButtons.Length; i++)
                {
                    if (JeoGameData.Instance.BoardButtons[i] != null)
                    {
                        JeoGameData.Instance.BoardButtons[i].SetActive(false);
                    }
                }
                for (int i = 0; i < this.categoryObjects.Length; i++)
                {
                    if (this.categoryObjects[i] != null)
                    {
                        this.categoryObjects[i].SetActive(false);
                    }
                }

                FinalCard.SetCardText("Final Question", 1);
                FinalCard.Activate(true);
                nextButton.GetComponentInChildren<TextMeshProUGUI>().text = "Category";
                AdvancePhase(20);
            }
            else if(gamePhase == 20)
            {
                AdvancePhase(21);
            }
            else if(gamePhase == 21)
            {
                AdvancePhase(8);
            }
            else if (gamePhase == 9)
            {
                playSound.PlayClip(playSound.finalClip);
                timerDisplay.SetTimerDisplayStatus(true, false, true, "Final Question");
                timerDisplay.CurrentTimer = JeoGameData.Instance.Timers[(int)JeoTimers.final];
                this.TimerOn = true;
                this.NextButtonActivate(false, "Next");
            }
            else if(gamePhase < 8)
            {
                if(this.answerRevealed)
                {
                    this.NextButtonActivate(false, "Next");
                    AdvancePhase(5);
                }
                else
                {
                    RevealAnswer();
                }
            }
            else if(this.gamePhase == 2)
            {
                Manual();
            }
            else if (this.gamePhase == 10)
            {
                nextButton.GetComponentInChildren<TextMeshProUGUI>().text = "Show Answer";
                timerDisplay.SetTimerDisplayStatus(false, false, false, null);
                // controlTeam is set to 0 until a team is clicked in HandleTeamFinalAnswer.
                controlTeam = 0;
                this.ClearOverlays();
                AdvancePhase();
            }
            else if (this.GamePhase > 10 && gamePhase <= 14)
            {
                ShowFinalAnswer();
                NextButtonActivate(false, "Next");
            }else if(this.GamePhase == 102)
            {
                this.SetAnswerPreview(true);
                yesButton.SetActive(true);
                noButton.SetActive(true);
                this.TimerOn = true;
                this.timerDisplay.CurrentTimer = JeoGameData.Instance.Timers[(int)JeoTimers.bonus];
                timerDisplay.SetTimerDisplayStatus(true, false, true, "Bonus Question");
                timerDisplay.timerBar.GetComponent<Image>().color = Color.green;
                this.NextButtonActivate(false, "Next");
            }
            else
            {
                this.NextButtonActivate(false, "Next");
                AdvancePhase();
            }
        }

        void ShowFinalCategory()
        {
            FinalCard.SetCardText(JeoGameData.Instance.finalCategoryName, 0);
            FinalCard.finalImage.sprite = FinalCard.finalCategoryBackground;
            FinalCard.Activate(true);
            this.NextButtonActivate(true, "Question");
        }

        void ShowFinalQuestion()
        {
            FinalCard.SetCardText(string.Empty, 2);
            FinalCard.SetCardImage(pdfRenderer.RenderPageToTexture(PdfDocument.GetPage(finalQuestionPageIndex)));
            FinalCard.Activate(true);
            SetAnswerPreview();
            timerDisplay.timerBar.GetComponent<Image>().color = Color.green;
        }

        void ShowFinalAnswer()
        {
            FinalCard.SetCardText("", 2);
            FinalCard.SetCardImage(pdfRenderer.RenderPageToTexture(PdfDocument.GetPage(finalQuestionPageIndex + 1)));
            FinalCard.Activate(true);
        }

        /// <summary>
        /// Shows or hides the Next button and sets its label. When shown, the button becomes the
        /// EventSystem's selected object so that a submit input presses it.
        /// </summary>
        void NextButtonActivate(bool activate, string text = "Next")
        {
            nextButton.SetActive(activate);
            nextButton.GetComponentInChildren<TextMeshProUGUI>().text = text;
            if(activate)
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(nextButton.gameObject);
            }
            
        }

        /// <summary>
        /// Sorts teams in place by ascending score. Array.Sort is not stable, so tied teams may end
        /// up in any order.
        /// </summary>
        void SortTeams()
        {
            Array.Sort<TeamClass>(teams, (team1, team2) => team1.Score.CompareTo(team2.Score));
            foreach (TeamClass team in teams)
            {
                Debug.Log(team.TeamName);
            } 
        }

        /// <summary>
        /// Acts only while the manual button is visible, which phase 2 arranges when the read time
        /// is negative. It advances to 3 and hides the button.
        /// </summary>
        public void Manual()
        {
            if (!manualButton.activeSelf)
                return;
            this.AdvancePhase();
            manualButton.SetActive(false);
        }

        /// <summary>
        /// Turns on the in-game camera preview and turns off the other preview when it exists.
        /// </summary>
        public void SwapPreviewCamera()
        {
            this.cameraPreviewInGame.SetActive(true);
            if (this.cameraPreview != null)
            {
                this.cameraPreview.SetActive(false);
            }
        }

        /// <summary>
        /// Sets the points at stake without changing the phase.
        /// </summary>
        public void UpdateWager(int value)
        {
            currentPoints = value;
        }

        /// <summary>
        /// Holds 1 or -1, set by CorrectAnswer or WrongAnswer in phase 11 and multiplied into the
        /// final wager.
        /// </summary>
        int finalAnswerCorrect = 1;
        /// <summary>
        /// Applies an entered wager. In phases 10 to 20 it is scored at once for controlTeam: a
        /// wager of 500 with a wrong answer subtracts 500, and the phase steps from 11 to 12. In
        /// other phases, such as 101 after a bonus square, it becomes the points at stake and the
        /// phase steps to 102. Both paths return false.
        /// </summary>
        public bool ResolveWager(int value)
        {
            if(this.GamePhase >= 10 && GamePhase <= 20)
            {
                currentPoints = value;
                UpdateScore(controlTeam, currentPoints* finalAnswerCorrect);
                AdvancePhase();
                return false;
            }
            else
            {
                currentPoints = value;
                this.AdvancePhase();
                return false;
            }
            
        }

        /// <summary>
        /// The prompt shown from phase 11 while teams remain to be judged.
        /// </summary>
        public string finalWagerInstructionString = "Click on lowest unresolved score";

        public bool SkipAnimations
        {
            get
            {
                return skipAnimations;
            }

            set
            {
                skipAnimations = value;
            }
        }

        public int QuestionsDone
        {
            get
            {
                return questionsDone;
            }

            set
            {
                questionsDone = value;
            }
        }

        public int TotalQuestions
        {
            get
            {
                return totalQuestions;
            }

            set
            {
                totalQuestions = value;
            }
        }

        public PDFDocument PdfDocument
        {
            get
            {
                return pdfDocument;
            }

            set
            {
                pdfDocument = value;
            }
        }

        /// <summary>
        /// Handles the host clicking a team to judge its final answer. Clicks are ignored while
        /// another team is being judged (resolvingFinal is cleared in phase 13) and for a team
        /// already judged, so each team is handled only once. controlTeam takes the array position,
        /// and the UI is addressed through TeamNumber. Every overlay goes to standby, then the
        /// chosen team's overlay turns transparent.
        /// </summary>
        public void HandleTeamFinalAnswer(int teamNumber)
        {
            if (resolvingFinal)
                return;

            if(!teams[teamNumber].FinalWagerResolved)
            {
                resolvingFinal = true;
                topInstructionText.gameObject.SetActive(false);
                this.teams[teamNumber].FinalWagerResolved = true;
                controlTeam = teamNumber;
                yesButton.SetActive(true);
                noButton.SetActive(true);
                for (int i = 0; i < overlays.Length; i++)
                {
                    if (overlays[i] != null)
                    {
                        overlays[i].ChangeBothColor(standbyColor);
                    }
                }
                overlays[teams[controlTeam].TeamNumber].ChangeBothColor(ringInColor);
                playSound.PlayClip(playSound.buzzClip[teams[controlTeam].TeamNumber]);
                this.scoreGlows[teams[controlTeam].TeamNumber].StartBlink();
                
            }
        }
        bool skipAnimations;
        bool resolvingFinal;
        int finalTeamsGone;
        /// <summary>
        /// Assigned through the PdfDocument property; every page render reads it.
        /// </summary>
        PDFDocument pdfDocument;
        PDFRenderer pdfRenderer;
    }
}
