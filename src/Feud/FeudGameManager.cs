/*
 * Runs a two-team survey-style quiz round by round: it loads the question set and team setup,
 * shows an intro, then drives each question through a numeric GameState machine. Button handlers,
 * buzzer keys and online ring-ins all call back into AdvanceState, which stores the state and runs
 * ActivateStateLogic for it. Correct answers add points to a per-question pot through timed tally
 * coroutines. At the end of a question the pot is moved into the controlling team's score. Shared
 * flags such as waiting, answerEnabled, ringInEnabled, _topAnswer and _firstTeamWrong gate which
 * input is accepted in each state. When the room is connected, question and room flags are also
 * pushed to the server.
 */
using System.Collections;
using System.Collections.Generic;
using ActionQuiz.ResponseObjects;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Play;
using Paroxe.PdfRenderer;
using System.Linq;
using System;

namespace Feud
{
    /// <summary>
    /// Scene controller for the quiz board; it stores itself as the shared Instance of the base
    /// gameplay manager during Initialize and owns every team, question and score display shown on
    /// screen.
    /// </summary>
    public class FeudGameManager : GeneralGameplayManager
    {
            /// <summary>
            /// Shown on the round card; set to 1 on initialization and increased each time play
            /// moves from the post-score state to the next question.
            /// </summary>
            private int roundNumber = 1;

        /// <summary>
        /// Tally timing in seconds: a normal tally lasts pointTallyTime, and the final transfer
        /// into a team score lasts finalPointTallyTime. Both are split into ticks of
        /// pointTallyInterval.
        /// </summary>
        public float pointTallyTime = 1f;
        public float finalPointTallyTime = 3f;
        public float pointTallyInterval = 0.2f;
        /// <summary>
        /// A team in control that reaches this many strikes loses control, and the other team gets
        /// a steal in state 200.
        /// </summary>
        public int maxStrikes = 3;
        /// <summary>
        /// Loops over teams, score displays and intro images run to this count, so those arrays
        /// need at least this many entries.
        /// </summary>
        private int numberOfTeams = 2;
        public Color32 highlightColor = new Color32(200, 169, 19, 255);
        public float waitAfterSound = 1f;
        /// <summary>
        /// While true, WrongButton and CorrectAnswer ignore input, so a tally or a delayed
        /// transition cannot be interrupted by a second press.
        /// </summary>
        public bool waiting;
        public float controlBlinkTime = 1f;
        /// <summary>
        /// BlinkGiveControl runs its on/off cycle one fewer time than this value and then leaves
        /// the panel on, so the panel is shown this many times in total.
        /// </summary>
        public int controlBlinkOnCount = 3;
        public int strikes;
        /// <summary>
        /// Set through EnableRingIns; Update and ControlScreenRing accept buzzer ring-ins only
        /// while this is true.
        /// </summary>
        public bool ringInEnabled;
        /// <summary>
        /// Set through EnableAnswers; the live (not post-game) CorrectAnswer path and WrongButton
        /// do nothing while it is false.
        /// </summary>
        public bool answerEnabled;
        /// <summary>
        /// Main steps are multiples of 10 (0, 10, 20 ... 600), with substates such as 15, 25, 28,
        /// 29 and 45 between them. ActivateStateLogic holds the meaning of each value.
        /// </summary>
        public int GameState;
        public int activeTeam; //0 for Team1, 1 for Team2
        private bool isInitialized;
        private PDFDocument pdfDocument;

        //Question
        public int activeQuestionNumber;
        /// <summary>
        /// Backing field for the question pot; public, so a write that skips the property also
        /// skips the log line.
        /// </summary>
        public int _currentQuestionPoints;
        /// <summary>
        /// Points collected so far for the active question. TallyPoints raises it, and FinalTally
        /// drains it to zero into a team score.
        /// </summary>
        public int currentQuestionPoints
        {
            get
            {
                return _currentQuestionPoints;
            }
            set
            {
                _currentQuestionPoints = value;
                Debug.Log(_currentQuestionPoints);
            }
        }
        /// <summary>
        /// The question shown on screen; its AnswerRevealed flags and RevealedCount are changed in
        /// place as answers are revealed.
        /// </summary>
        public FeudQuestionData activeQuestionData;
        /// <summary>
        /// Used in the intro when the loaded game data has no image for a team, indexed by team
        /// number.
        /// </summary>
        [SerializeField] Texture2D[] defaultTeamImages;

        [SerializeField] Image titleImage;
        [SerializeField] Image titleImageBackdrop;

        [SerializeField] ChangeButtonText nextButton;
        [SerializeField] Button manualRingButton;
        [SerializeField] GameObject timerButton;
        /// <summary>
        /// Displays the question pot; every change to currentQuestionPoints through the tally
        /// methods is mirrored here.
        /// </summary>
        [SerializeField] ScoreBoardChangeLabel questionPointsLabel;
        [SerializeField] GenericTimer timerObject;
        [SerializeField] GameObject wrongButton;
        /// <summary>
        /// Answer boards for different answer counts; SetupQuestion picks one of the first four by
        /// the question's answer count.
        /// </summary>
        [SerializeField] FeudAnswerGroupScript[] questionAnswerGroups;
        [SerializeField] FeudStrikesPanel strikePanel;
        [SerializeField] GameObject selectTeamPanel;
        [SerializeField] GameObject selectTeamPanelPlayScreen;
        /// <summary>
        /// Indexed by team number, in parallel with teams; each holds the name, score, dimming
        /// overlay and ring-in glow for one team.
        /// </summary>
        [SerializeField] ScoreDisplayGeneralScript[] scoreDisplays;
        /// <summary>
        /// The outline on each team's ring-in button is set to highlightColor while ring-ins or
        /// team selection are open, and to black otherwise.
        /// </summary>
        [SerializeField] Outline[] scoreRingInButtons;
        [SerializeField] GameObject gameOverPanel;
        [SerializeField] AudioClip pointTickClip;
        [SerializeField] AudioClip flipClip;
        [SerializeField] RoundNumberPanelScript roundCard;
        [SerializeField] Image dimControlAnswers;
        [SerializeField] GameObject playScreenTimer;
        [SerializeField] Image ringInIndicator;
        [SerializeField] Button _endButton;

        /// <summary>
        /// The board picked for the current question's answer count; reveals, outlines and resets
        /// go only to this board.
        /// </summary>
        private FeudAnswerGroupScript activeAnswerGroup;
        public Image questionImage;
        public Image questionImageControl;

        /// <summary>
        /// Typed view of the shared base-class instance; it returns null when the stored instance
        /// is a different manager type.
        /// </summary>
        public static new FeudGameManager Instance
        {
            get
            {
                if (_instance is FeudGameManager) return (FeudGameManager)_instance;
                else return null;
            }
            set { _instance = value; }
        }
        /// <summary>
        /// Set when the top answer (index 0) is found, or when play goes through state 29. In
        /// states 40 and below it sends play straight to control selection (45) instead of giving
        /// the other team a turn.
        /// </summary>
        private bool _topAnswer;

        /// <summary>
        /// One-time setup guarded by isInitialized: load the game data file named in PlayerPrefs,
        /// sort the questions, build the teams and their displays, show the title image and pick
        /// the first active question. It ends by entering state 0 so that question is laid out
        /// before the intro starts.
        /// </summary>
        protected override void Initialize(bool continuedBoard = false)
        {
            if (!isInitialized)
            {
                // When another instance of this manager is already registered, this object's game
                // object is destroyed.
                if (Instance != this && Instance != null)
                {
                    Destroy(gameObject);
                }

                Instance = this;

                ChangeState(Play.State.Pregame);

                // A fresh data object is created and loaded from the file name saved in
                // PlayerPrefs; this component is passed in for the loader's use.
                FeudGameData.Instance = new FeudGameData();
                FeudGameData.Instance.Load(PlayerPrefs.GetString("FileName"), this.GetComponent<MonoBehaviour>());
                FeudGameData.Instance.CheckLoad();

                timerObject.Initialize();
                // Questions are sorted by QuestionIndex so array position matches play order;
                // CheckNextQuestionValid and activeQuestionNumber both rely on this order.
                Array.Sort(FeudGameData.Instance.Questions, delegate (FeudQuestionData x, FeudQuestionData y) { return x.QuestionIndex.CompareTo(y.QuestionIndex); });
                teams = new List<TeamClass>();
                AudioManagerScript.Instance.SetTheme();
                // Builds one TeamClass per team from the loaded names and colors and writes the
                // name, score and glow color to the matching score display.
                for (int i = 0; i < numberOfTeams; i++)
                {
                    TeamClass t = new TeamClass(FeudGameData.Instance.teamNames[i], i);
                    t.teamColor = FeudGameData.Instance.TeamColors[i];
                    scoreDisplays[i].nameTextBox.ChangeLabel(t.TeamName);
                    scoreDisplays[i].scoreTextBox.ChangeLabel(t.Score.ToString());
                    scoreDisplays[i].glowHighlight.color = t.teamColor;
                    teams.Add(t);
                }

                    
                AudioManagerScript.Instance.SetSaveFileSounds(this);
                // With a title image, the GameLogo state is pushed inside ChangeStartImage
                // together with the image; without one, only the state is pushed.
                if (FeudGameData.Instance.titleImage != null) ChangeStartImage(FeudGameData.Instance.titleImage, Color.black, true);
                else StateManager.PushState(Play.State.GameLogo);
                ActivateNextButton("Show Team 1");

                activeQuestionNumber = 0;
                // The first call, with i = 0, scans from index 0 and returns the first active
                // question. Later iterations repeat the scan only when no question is active, and
                // then the result stays -1.
                for (int i = 0; i < FeudGameData.Instance.Questions.Length; i++)
                {
                    activeQuestionNumber = CheckNextQuestionValid(i - 1);
                    if (activeQuestionNumber > -1)
                    {
                        break;
                    }
                }
                roundNumber = 1;

                ChangeRingOutlineState(false);

                // Entering state 0 runs its logic at once: it lays out activeQuestionNumber and
                // turns off ring-ins and answers before any intro button is pressed.
                AdvanceState(0, true);

                isInitialized = true;
            }
        }

        /// <summary>
        /// With active true, pushes GameLogo and loads the image file at path through a file URL
        /// into a texture. With active false, it only pops GameLogo and ignores path, which is how
        /// state 10 clears the title image.
        /// </summary>
        private void ChangeStartImage(string path, Color thisColor, bool active = true)
        {
            if (active)
            {
                StateManager.PushState(Play.State.GameLogo);
                Texture2D tex = new WWW("file://" + path).texture;
                ChangeStartImage(tex, thisColor);
            }
            else
            {
                StateManager.PopState(Play.State.GameLogo);
            }
        }

        /// <summary>
        /// Puts the texture on the title image and shows the colored backdrop behind it; intro team
        /// images use the team color here.
        /// </summary>
        private void ChangeStartImage(Texture2D tex, Color32 thisColor)
        {
            ChangeSprite(tex, titleImage);
            titleImageBackdrop.gameObject.SetActive(true);
            titleImageBackdrop.color = thisColor;
        }

        /// <summary>
        /// Lays out one question: renders its PDF page, crops the question area onto both question
        /// images (kept hidden), chooses the answer board and resets the pot, timer and strikes.
        /// </summary>
        public void SetupQuestion(int questionNumber)
        {
            activeQuestionData = FeudGameData.Instance.Questions[questionNumber];

            activeQuestionData.AnswerCount = activeQuestionData.AnswerCount;

            pdfDocument = GeneralGameData.Instance.ThisPDF;
            PDFRenderer pdfRenderer = new PDFRenderer();
            // The full page texture is kept as front and also passed to the chosen answer board,
            // while only the cropped part goes to the question images.
            Texture2D front = pdfRenderer.RenderPageToTexture(pdfDocument.GetPage(activeQuestionData.PageNumber));

            activeQuestionData.QuestionTexture = GetTextureFromPDF(front, questionBounds);
            ChangeSprite(activeQuestionData.QuestionTexture, questionImage);
            questionImage.gameObject.SetActive(false);

            ChangeSprite(activeQuestionData.QuestionTexture, questionImageControl);
            questionImageControl.gameObject.SetActive(false);

            int answers = activeQuestionData.AnswerCount;
            // Every board is set up as inactive first, so only the board chosen below is left
            // active.
            for (int i = 0; i < questionAnswerGroups.Length; i++)
            {
                questionAnswerGroups[i].Setup(false, answers);
            }

            // Board choice by answer count: 1–2 answers use board 0, 3 uses board 1, 4–5 use board
            // 2 and 6–7 use board 3.
            if (answers < 3)
            {
                activeAnswerGroup = questionAnswerGroups[0];
            }
            else if (answers < 4)
            {
                activeAnswerGroup = questionAnswerGroups[1];
            }
            else if (answers < 6)
            {
                activeAnswerGroup = questionAnswerGroups[2];
            }
            else if (answers < 8)
            {
                activeAnswerGroup = questionAnswerGroups[3];
            }
            activeAnswerGroup.Setup(true, answers, front);
            // Sets the pot to 0 at once (add false, instant true), without a tally animation.
            UpdateActivePointTally(0, false, true);
            timerObject.SetTimerDisplayStatus(false);
            timerObject.CurrentTimer = 0;
            strikes = 0;
            // Both the strike count and the strike display start at zero for every new question.
            strikePanel.SetStrikes(0);
        }

        /// <summary>
        /// Wraps the whole texture in a sprite with a centered pivot and 100 pixels per unit, and
        /// assigns it to the image.
        /// </summary>
        public void ChangeSprite(Texture2D texture, Image objectToChange)
        {
            objectToChange.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
        }
        public ImageBounds questionBounds;
        /// <summary>
        /// Crops a texture by fractional bounds. Each bound is a fraction of width or height, and
        /// Unity reads pixels from the bottom-left corner. Example: on a 1000×800 page with left
        /// 0.1, right 0.9, top 0.8 and bottom 0.2, the crop starts at (100, 160) and is 800×480.
        /// </summary>
        public Texture2D GetTextureFromPDF(Texture2D inputTexture, ImageBounds bounds)
        {
            int textureWidth = inputTexture.width;
            int textureHeight = inputTexture.height;

            int boundLeft = (int)(textureWidth * bounds.leftBoundsPercent);
            int boundRight = (int)(textureWidth * bounds.rightBoundsPercent);
            int boundTop = (int)(textureHeight * bounds.topBoundsPercent);
            int boundBottom = (int)(textureHeight * bounds.bottomBoundsPercent);

            int width = boundRight - boundLeft;
            // Abs lets the top and bottom fractions come in either order for the height, but
            // pixels are always read from boundBottom.
            int height = Mathf.Abs(boundTop - boundBottom);

            Color[] imagePixels = inputTexture.GetPixels(boundLeft, boundBottom, width, height);
            // A copy of the input is resized to the crop size, filled with the cropped pixels and
            // applied, so the source page texture is left unchanged.
            Texture2D outputTexture = Instantiate(inputTexture);
            outputTexture.Reinitialize(width, height);
            outputTexture.SetPixels(imagePixels);
            outputTexture.Apply();
            return outputTexture;
        }






        //Button Functions

        
        public void NextButton()
        {
            if (GameState == 500)
            {
                AdvanceState(600);
            }
            else if (GameState == 310)
            {
                AdvanceState(false);
            }
            else if (GameState == 0)
            {
                AdvanceIntro();
            }
            else
            {
                AdvanceState(substate: false);
            }
        }

        /// <summary>
        /// Toggles the answer timer; a start uses the Answer entry of the loaded timer lengths.
        /// </summary>
        public void TimerButton()
        {
            if (!timerObject.timerOn)
            {
                StartTimer(FeudGameData.Instance.Timers[(int)TimerTypes.Answer]);
            }
            else
            {
                CancelTimer();
            }
        }

        public void StartTimer(int time)
        {
            timerObject.StartTimer(time);
        }

        public void CancelTimer()
        {
            timerObject.CancelTimer();
        }

        public void TimerOver()
        {
            AudioManagerScript.Instance.PlayClip(AudioManagerScript.Instance.answerTimerOverClip);
        }

        /// <summary>
        /// Called by the base class when a timer runs out; it plays the timer-over sound.
        /// </summary>
        public override void TimeOver()
        {
            TimerOver();
        }

        /// <summary>
        /// A null label hides the next button; any other label shows it with that text.
        /// </summary>
        public void ActivateNextButton(string labelText)
        {
            if (labelText == null)
            {
                nextButton.UpdateText(null, false);
            }
            else
            {
                nextButton.UpdateText(labelText, true);
            }
        }

        /// <summary>
        /// Leaves pregame. When connected, an online start that fails (no players yet) returns
        /// early and leaves RoomCode pushed so the host can wait. Offline, it only switches to
        /// BoardActive.
        /// </summary>
        public void PlayIntro()
        {
            StateManager.PopState(Play.State.Pregame);
            if (StateManager.ContainsState(Play.State.Connected))
            {
                bool success = StartGameOnline();
                if (!success)
                {
                    return;
                }
            }
            else
            {
                ChangeState(Play.State.BoardActive);
            }
            StateManager.PopState(Play.State.RoomCode);
        }

        /// <summary>
        /// Same start checks as PlayIntro, but it skips the team intro: it pushes PreBoard, hides
        /// the next button and jumps from state 0 straight to the round card (10).
        /// </summary>
        public void SkipIntro()
        {
            StateManager.PopState(Play.State.Pregame);
            if (StateManager.ContainsState(Play.State.Connected))
            {
                bool success = StartGameOnline();
                if (!success)
                {
                    return;
                }
            }
            else
            {
                ChangeState(Play.State.BoardActive);
            }

            StateManager.PopState(Play.State.RoomCode);

            StateManager.PushState(Play.State.PreBoard);
            nextButton.gameObject.SetActive(false);
            AdvanceState(false);
        }

        /// <summary>
        /// Number of intro steps already shown; AdvanceIntro uses it to pick the team image to
        /// show.
        /// </summary>
        int introState;

        /// <summary>
        /// Each press shows the next team's image (loaded or default) in its team color. With two
        /// teams: press 1 shows team 1, press 2 shows team 2 and offers "Introduce Round", and
        /// press 3 moves from state 0 to 10.
        /// </summary>
        public void AdvanceIntro()
        {
            if (introState < numberOfTeams)
            {
                if (FeudGameData.Instance.teamImages[introState] != null)
                {
                    ChangeStartImage(FeudGameData.Instance.teamImages[introState], teams[introState].teamColor);
                }
                else
                {
                    ChangeStartImage(defaultTeamImages[introState], teams[introState].teamColor);
                }
            }

            introState++;
            if (introState == numberOfTeams)
            {
                ActivateNextButton("Introduce Round");
            }
            else if (introState > numberOfTeams)
            {
                AdvanceState(substate: false);
            }
            else
            {
                string nextTeam = "Show Team " + (introState + 1);
                ActivateNextButton(nextTeam);
            }
        }

        /// <summary>
        /// A substate step adds 1. A normal step rounds up to the next multiple of 10: 25 becomes
        /// 30, 29 becomes 30, and 30 becomes 40, because a value already on a multiple still moves
        /// on by 10.
        /// </summary>
        public void AdvanceState(bool substate = false)
        {
            int nextState;
            if (substate)
            {
                nextState = GameState + 1;
            }
            else
            {
                nextState = GameState + (10 - (GameState % 10));
            }
            AdvanceState(nextState, true);
        }

        /// <summary>
        /// Every state change cancels a running timer first. With doLogic false the number is only
        /// stored and no UI or state logic runs.
        /// </summary>
        public void AdvanceState(int state, bool doLogic = true)
        {
            if (timerObject.timerOn)
            {
                CancelTimer();
            }

            GameState = state;
            Debug.Log("Going into state " + GameState);
            if (doLogic)
            {
                ActivateStateLogic(GameState);
            }
        }

        /// <summary>
        /// Ring-ins open or close in three places together: server polling, the local ringInEnabled
        /// flag and the highlight on the ring-in buttons.
        /// </summary>
        private void EnableRingIns(bool state)
        {
            PollingOpen(state);
            ringInEnabled = state;
            ChangeRingOutlineState(state);
        }

        //Online
        public void PollingOpen(bool value)
        {
            if (StateManager.ContainsState(Play.State.Connected))
            {
                if (value)
                    gameRoom.game_data.player_selected = null;
                gameRoom.game_data.question_open = value;
                gameRoom.destroy_answers = value;
                webMethods.PushToRoom(gameRoom);
            }
            if (value)
            {
                if (StateManager.ContainsState(Play.State.Connected))
                {
                    StartCoroutine(webMethods.CheckAnswers(null));
                }
                StateManager.PushState(Play.State.Answer);
            }
            else
            {
                StateManager.PopState(Play.State.Answer);
            }
        }

        private void ChangeRingOutlineState(bool state)
        {
            for (int i = 0; i < scoreRingInButtons.Length; i++)
            {
                if (state)
                    scoreRingInButtons[i].effectColor = highlightColor;
                else
                    scoreRingInButtons[i].effectColor = Color.black;
            }
        }

        /// <summary>
        /// Turns answering on or off: the flag, the dimming layer over the control-screen answers
        /// (shown when answering is off) and the active board's outline.
        /// </summary>
        private void EnableAnswers(bool state)
        {
            answerEnabled = state;
            dimControlAnswers.gameObject.SetActive(!state);
            activeAnswerGroup.ActivateOutline(state);
        }

        /// <summary>
        /// Runs the entry logic for one state. Several cases call AdvanceState again, so one call
        /// can pass through a chain of states, for example 20 → 25, 60 → 50, 210 → 300 and 320 →
        /// 15.
        /// </summary>
        private void ActivateStateLogic(int state)
        {
            if (StateManager.ContainsState(Play.State.Connected))
            {
                StartCoroutine(webMethods.CheckPlayersCount());
            }
            switch (state)
            {
                // Initial layout: hides the host controls and lays out the first question. The
                // skip option is removed when no later active question exists.
                case 0:
                    postGame = false;
                    manualRingButton.gameObject.SetActive(false);
                    timerButton.gameObject.SetActive(false);
                    wrongButton.SetActive(false);
                    _endButton.gameObject.SetActive(false);

                    SetupQuestion(activeQuestionNumber);
                    ActivateRingInImage(false);
                    EnableRingIns(false);
                    EnableAnswers(false);

                    if (CheckNextQuestionValid(activeQuestionNumber) < 0)
                    {
                        StateManager.PopState(Play.State.SkipQuestionAvailable);
                    }
                    break;
                // Round card: clears the title image, shows the round number and keeps ring-ins
                // closed. Skip is offered only when a later active question exists.
                case 10:
                    ChangeStartImage(null, Color.black, false);
                    roundCard.ChangeRoundNumberText(roundNumber);
                    EnableRingIns(false);
                    StateManager.PushState(Play.State.PreBoard);
                    StateManager.PushState(Play.State.SkipQuestionAvailable);
                    if (CheckNextQuestionValid(activeQuestionNumber) < 0)
                    {
                        StateManager.PopState(Play.State.SkipQuestionAvailable);
                    }
                    break;
                // Start of every later question: resets the ring-in, control and post-game flags,
                // hides host controls, resets the active board and then lays out the question. The
                // board is reset before SetupQuestion can pick a different board.
                case 15:
                    ClearRingIns();
                    _firstTeamWrong = false;
                    _topAnswer = false;
                    waiting = false;
                    postGame = false;

                    EnableAnswers(false);
                    manualRingButton.gameObject.SetActive(false);
                    timerButton.gameObject.SetActive(false);
                    wrongButton.SetActive(false);
                    EnableRingIns(false);
                    ActivateRingInImage(false);
                    StateManager.PushState(Play.State.SkipQuestionAvailable);
                    StateManager.PushState(Play.State.PreBoard);

                    activeAnswerGroup.Reset();
                    SetupQuestion(activeQuestionNumber);
                    if (CheckNextQuestionValid(activeQuestionNumber) < 0)
                    {
                        StateManager.PopState(Play.State.SkipQuestionAvailable);
                    }
                    break;
                // Hides the round card, shows the timer button and goes straight on to 25, where
                // buzzers open.
                case 20:
                    roundCard.Hide();
                    timerButton.gameObject.SetActive(true);
                    AdvanceState(25);
                    break;
                // Both teams may answer, and ring-ins open; the first buzzer reaches RingIn, which
                // moves play on to 30.
                case 25:
                    foreach (TeamClass team in teams)
                    {
                        team.SetPlayersCanAnswer(true);
                    }
                    EnableRingIns(true);
                    break;
                // The first team answered wrong, so the other team is rung in. RingIn then
                // advances 28 to 30, where it gets one answer.
                case 28: //Second Team Ring In State
                    strikePanel.SetStrikes(0);
                    if (activeTeam == 0)
                    {
                        RingIn(1);
                    }
                    else
                    {
                        RingIn(0);
                    }
                    break;
                // The team that rang in answers: buzzers close, answer selection opens and the
                // wrong button is shown.
                case 30:
                    EnableRingIns(false);
                    EnableAnswers(true);
                    wrongButton.SetActive(true);
                    break;
                // After a correct face-off answer, play waits for sounds. With the top answer
                // found or the first team already wrong, it goes to choosing control (45).
                // Otherwise the other team gets a chance to beat the answer (29).
                case 40:
                    EnableAnswers(false);
                    wrongButton.SetActive(false);
                    if (_topAnswer || _firstTeamWrong)
                    {
                        StartCoroutine(AdvanceStateAfterSound(45, waitAfterSound));
                    }
                    else
                    {
                        StartCoroutine(AdvanceStateAfterSound(29, waitAfterSound));
                    }
                    break;
                // The other team's chance to beat the answer. _topAnswer is set so that its
                // result, right or wrong, leads to 45 without another turn.
                case 29:
                    strikePanel.SetStrikes(0);
                    _topAnswer = true;
                    if (activeTeam == 0)
                    {
                        RingIn(1);
                    }
                    else
                    {
                        RingIn(0);
                    }
                    break;
                // Control selection: the choose-team panel blinks and the ring-in highlight shows
                // until ControlScreenRing is called with the chosen team in this state.
                case 45:
                    strikePanel.SetStrikes(0);
                    StateManager.PushState(Play.State.Wait);
                    StartCoroutine(BlinkGiveControl());
                    ClearRingIns();
                    ChangeRingOutlineState(true);
                    break;
                // The team in control answers: answering and the wrong button are on, and the team
                // selection panels are hidden.
                case 50:
                    ChangeRingOutlineState(false);
                    EnableAnswers(true);
                    wrongButton.SetActive(true);
                    selectTeamPanel.SetActive(false);
                    selectTeamPanelPlayScreen.SetActive(false);
                    break;
                // A correct answer in control goes 50 → 60, and this sends play back to 50 for the
                // next answer.
                case 60:
                    AdvanceState(50);
                    break;
                // After maxStrikes strikes, control passes to the other team for a single steal
                // answer. The wrong button still works here through its own 200 branch.
                case 200:
                    SwitchTeam();
                    waiting = false;
                    break;
                case 210:
                    AdvanceState(300);
                    break;
                // Question over. The pot is moved to activeTeam by FinalTally, skip is no longer
                // offered, and answers stay open so the host can reveal the rest without scoring.
                // When every answer is already revealed, play moves on to 305 at once.
                case 300:
                    postGame = true;
                    EnableAnswers(true);
                    wrongButton.SetActive(false);
                    UpdateTeamScore(activeTeam, currentQuestionPoints, true);
                    StateManager.PopState(Play.State.SkipQuestionAvailable);
                    timerButton.gameObject.SetActive(false);
                    if (activeQuestionData.RevealedCount > activeQuestionData.AnswerCount)
                    {
                        AdvanceState(305);
                    }
                    break;
                // Finds the next active question after the current one; with none left play goes
                // to the end screen (500), otherwise to the post-score screen (310).
                case 305:
                    int checkResults = CheckNextQuestionValid(activeQuestionNumber);
                    if (checkResults < 0)
                    {
                        AdvanceState(500);
                    }
                    else
                    {
                        activeQuestionNumber = checkResults;
                        AdvanceState(310);
                    }
                    break;
                case 310:
                    StateManager.PushState(Play.State.PostScore);
                    break;
                // Leaves the post-score screen and lays out the next question through 15. The
                // round number is raised after that call, and the round card is then updated.
                case 320:
                    StateManager.PopState(Play.State.PostScore);
                    AdvanceState(15);
                    roundNumber++;
                    roundCard.ChangeRoundNumberText(roundNumber);

                    break;
                // A skip ends the current question without scoring and jumps to the next active
                // question (through 15) or to the end screen (500).
                case 350:
                    EnableAnswers(false);
                    wrongButton.SetActive(false);

                    checkResults = CheckNextQuestionValid(activeQuestionNumber);
                    if (checkResults < 0)
                    {
                        AdvanceState(500);
                    }
                    else
                    {
                        activeQuestionNumber = checkResults;
                        AdvanceState(15);
                    }
                    break;
                case 500:
                    _endButton.gameObject.SetActive(true);
                    break;
                // Game over: clears ring-ins, shows the game over panel and, when connected, sends
                // a UTC end time to the room.
                case 600:
                    ClearRingIns();
                    gameOverPanel.SetActive(true);
                    if (StateManager.ContainsState(Play.State.Connected))
                    {
                        gameRoom.ended_at = System.DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
                        webMethods.UpdateRoomInfo(gameRoom);
                    }
                    break;
                default:
                    Debug.Log("No logic for state " + state);
                    break;
            }
        }

        /// <summary>
        /// Set by ControlScreenRing to stop BlinkGiveControl; the coroutine checks it only at the
        /// top of each cycle and before the final show.
        /// </summary>
        bool breakCoroutine;
        
        /// <summary>
        /// Blinks both team selection panels on and off controlBlinkOnCount − 1 times, then leaves
        /// them on. Example: a count of 3 gives two blinks and a final steady show.
        /// </summary>
        private IEnumerator BlinkGiveControl()
        {
            breakCoroutine = false;
            for (int i = 1; i < controlBlinkOnCount; i++)
            {
                if (breakCoroutine)
                {
                    break;
                }
                selectTeamPanel.SetActive(true);
                selectTeamPanelPlayScreen.SetActive(true);
                yield return new WaitForSeconds(controlBlinkTime);
                selectTeamPanel.SetActive(false);
                selectTeamPanelPlayScreen.SetActive(false);
                yield return new WaitForSeconds(controlBlinkTime);
            }
            if (!breakCoroutine)
            {
                selectTeamPanel.SetActive(true);
                selectTeamPanelPlayScreen.SetActive(true);
            }
            yield return null;
        }

        bool postGame = false;

        /// <summary>
        /// Waits until the audio manager is no longer busy, then waits additionalDelay more seconds
        /// of frame time, then enters targetState with its logic.
        /// </summary>
        private IEnumerator AdvanceStateAfterSound(int targetState, float additionalDelay = 0)
        {
            while (AudioManagerScript.Instance.isBusy())
            {
                yield return new WaitForEndOfFrame();
            }

            float elapsedTime = 0;
            while (elapsedTime < additionalDelay)
            {
                elapsedTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            AdvanceState(targetState);
            yield return null;
        }

        //Question Functions
        private int CheckNextQuestionValid(int currentQuestion = -1)
        {
            for (int i = currentQuestion + 1; i < FeudGameData.Instance.Questions.Length; i++)
            {
                if (FeudGameData.Instance.Questions[i].Active)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// True only for an index inside the question array whose question is active.
        /// </summary>
        public override bool CheckQuestionAvailable(int index)
        {
            return index >= 0 && index < FeudGameData.Instance.Questions.Length && FeudGameData.Instance.Questions[index].Active;
        }

        /// <summary>
        /// Returns the next active question after the current one, or null when none is left.
        /// </summary>
        public override QuestionData GetNextQuestion()
        {
            int next = CheckNextQuestionValid(activeQuestionNumber);
            return next < 0 ? null : FeudGameData.Instance.Questions[next];
        }

        /// <summary>
        /// The index argument is not read: the result is true unless the currently active team is
        /// in RingInState 3, the value WrongButton sets after a wrong answer.
        /// </summary>
        private bool CheckRing(int index)
        {
            if (teams[activeTeam].RingInState != 3)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets every team back to RingInState 0 and hides all dimming overlays and ring glows.
        /// </summary>
        private void ClearRingIns()
        {
            for (int i = 0; i < teams.Count; i++)
            {
                teams[i].RingInState = 0;
                scoreDisplays[i].overlay.GetComponent<BothActive>().SetActive(false);
                scoreDisplays[i].ringGlowOutline.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hands control to the other team; an activeTeam other than 0 or 1 is only logged.
        /// </summary>
        public void SwitchTeam(bool playClip = true)
        {
            switch (activeTeam)
            {
                case 0:
                    ActivateTeam(1, playClip);//Switch to team#2
                    break;
                case 1:
                    ActivateTeam(0, playClip);//Switch to team#1
                    break;
                default:
                    Debug.Log("Switching team with invalid active team, active team == " + activeTeam);
                    break;
            }
        }

        [Space]
        public FeudLightControl lightControl;

        /// <summary>
        /// Makes a team the active one (RingInState 1): that team's side light pings, the other
        /// team's display is dimmed, the on-screen timer moves to that team's side (negative x for
        /// team 0, positive for team 1) and its glow is shown. Its buzz sound plays only when
        /// playRing is true.
        /// </summary>
        public void ActivateTeam(int teamNumber, bool playRing = false)
        {
            ActivateRingInImage(false);

            activeTeam = teamNumber;
            teams[teamNumber].RingInState = 1;

            if (teamNumber == 0)
            {
                lightControl.LeftSidePing(true);

                scoreDisplays[0].overlay.GetComponent<BothActive>().SetActive(false);
                scoreDisplays[1].overlay.GetComponent<BothActive>().SetActive(true);

                // Abs of the current x keeps the timer's distance from center and only flips which
                // side it sits on.
                playScreenTimer.transform.LeanSetPosX(-Mathf.Abs(playScreenTimer.transform.position.x));

                scoreDisplays[0].ringGlowOutline.gameObject.SetActive(true);
                scoreDisplays[1].ringGlowOutline.gameObject.SetActive(false);
            }
            else if (teamNumber == 1)
            {
                lightControl.RightSidePing(true);

                scoreDisplays[0].overlay.GetComponent<BothActive>().SetActive(true);
                scoreDisplays[1].overlay.GetComponent<BothActive>().SetActive(false);

                playScreenTimer.transform.LeanSetPosX(Mathf.Abs(playScreenTimer.transform.position.x));

                scoreDisplays[0].ringGlowOutline.gameObject.SetActive(false);
                scoreDisplays[1].ringGlowOutline.gameObject.SetActive(true);
            }

            if (playRing)
            {
                AudioManagerScript.Instance.PlayClip(AudioManagerScript.Instance.buzzClip[teamNumber]);
            }
        }

        /// <summary>
        /// Each frame, new players from the web layer are added first, then buzzer keys are read
        /// while ring-ins are open. Only the first buzzer found rings in, and the method returns
        /// right after, so one frame never rings in twice.
        /// </summary>
        private void Update()
        {
            if (webMethods.newPlayerResponse)
            {
                CreatePlayers(webMethods.lastPlayerResponse);
            }

            if (ringInEnabled)
            {
                // A press of "-" ends this frame's buzzer check without a ring-in.
                if (Input.GetKeyDown("-"))
                {
                    return;
                }
                else if (FeudGameData.Instance.teamRingInActive)
                {
                    for (int i = 0; i < FeudGameData.Instance.numberOfTeams; i++)
                    {
                        if (Input.GetKeyDown(FeudGameData.Instance.teamBuzzers[i].ToLower()))
                        {
                            if (CheckRing(i))
                            {
                                RingIn(i);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < FeudGameData.Instance.numberOfTeams; i++)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            if (Input.GetKeyDown(FeudGameData.Instance.playerBuzzers[i,j].ToLower()))
                            {
                                if (CheckRing(i))
                                {
                                    RingIn(i, j);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called from the control screen. While ring-ins are open it rings in the given team,
        /// unless the active team is in RingInState 3. Otherwise it only acts in state 45: it stops
        /// the blinking, gives the team control and advances to 50.
        /// </summary>
        public override void ControlScreenRing(int team)
        {
            if (ringInEnabled)
            {
                if (teams[activeTeam].RingInState != 3)
                {
                    RingIn(team);
                }
            }
            else
            {
                if (GameState == 45)
                {
                    breakCoroutine = true;
                    ActivateTeam(team);
                    StateManager.PopState(Play.State.Wait);
                    AdvanceState(false);
                }
            }
        }

        /// <summary>
        /// The state is advanced before anything else: from 25, 28 or 29 it moves to 30, and that
        /// closes ring-ins and opens answers. The buzz is played here, so ActivateTeam is called
        /// without its own sound, and the team ends in RingInState 2.
        /// </summary>
        public void RingIn(int teamNumber, int playerNumber = -1)
        {
            AdvanceState(false);
            AudioManagerScript.Instance.PlayClip(AudioManagerScript.Instance.buzzClip[teamNumber]);
            StateManager.PopState(Play.State.Question);

            ActivateTeam(teamNumber);
            teams[teamNumber].RingInState = 2;
        }

        public void ActivateRingInImage(bool value)
        {
            ringInIndicator.gameObject.SetActive(value);
        }

        /// <summary>
        /// Sets the pot to points, or adds points to it when add is true. With instant it jumps and
        /// updates the label; otherwise TallyPoints animates the change, and FinishCorrectAnswer
        /// runs when that tally ends.
        /// </summary>
        public void UpdateActivePointTally(int points, bool add = true, bool instant = false)
        {
            int newTally = 0;
            if (add)
            {
                newTally = points + currentQuestionPoints;
            }
            else
            {
                newTally = points;
            }
            if (instant)
            {
                currentQuestionPoints = newTally;
                questionPointsLabel.ChangeLabel(currentQuestionPoints.ToString());
                return;
            }
            StartCoroutine(TallyPoints(newTally));
        }

        /// <summary>
        /// Counts the pot up to targetTotal in ticks with a sound on each tick. Example: with 5
        /// ticks and 30 points to add, each tick adds 6. With only 3 points and 5 ticks, it uses 3
        /// ticks of 1 point spread over the tally time.
        /// </summary>
        public IEnumerator TallyPoints(int targetTotal)
        {
            waiting = true;
            AudioManagerScript.Instance.repeatingSound = true;

            int tickCount = Mathf.FloorToInt(pointTallyTime / pointTallyInterval);
            float pointsPerTick = (targetTotal - currentQuestionPoints) / tickCount;

            float currentTime = 0;
            float lastTick = 0;

            float currentInterval = pointTallyInterval;

            int pointsToAdd = Mathf.Abs(targetTotal - currentQuestionPoints);
            if (pointsToAdd < tickCount)
            {
                tickCount = pointsToAdd;
                pointsPerTick = 1;
                currentInterval = pointTallyTime / tickCount;
            }

            // The count waits until the correct-answer sound queued by CorrectAnswer has finished,
            // so the ticks do not play over it.
            while (AudioManagerScript.Instance.player.isPlaying || AudioManagerScript.Instance.queuedClip)
            {
                yield return new WaitForEndOfFrame();
            }

            while (currentTime <= pointTallyTime)
            {
                if (lastTick + currentInterval <= currentTime)
                {
                    currentQuestionPoints += Mathf.FloorToInt(pointsPerTick);
                    AudioManagerScript.Instance.player.PlayOneShot(pointTickClip);
                    questionPointsLabel.ChangeLabel(currentQuestionPoints.ToString());
                    lastTick = currentTime;
                }
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // The end snaps the pot to the exact target and then advances play through
            // FinishCorrectAnswer, so the answer's state change happens only after the count.
            currentQuestionPoints = targetTotal;
            questionPointsLabel.ChangeLabel(currentQuestionPoints.ToString());
            waiting = false;
            AudioManagerScript.Instance.repeatingSound = false;
            FinishCorrectAnswer();
            yield return null;
        }

        /// <summary>
        /// Moves the pot into a team's score over finalPointTallyTime. pointsPerTick is negative,
        /// so each tick lowers the pot and raises the score by the same amount. At the end the pot
        /// is set to 0 and the score to teamTotal exactly.
        /// </summary>
        private IEnumerator FinalTally(int teamTotal, int team)
        {
            int targetTotal = 0;
            waiting = true;
            AudioManagerScript.Instance.repeatingSound = true;

            int tickCount = Mathf.FloorToInt(finalPointTallyTime / pointTallyInterval);
            float pointsPerTick = (targetTotal - currentQuestionPoints) / tickCount;

            float currentTime = 0;
            float lastTick = 0;

            float currentInterval = pointTallyInterval;

            int pointsToAdd = Mathf.Abs(targetTotal - currentQuestionPoints);
            if (pointsToAdd < tickCount)
            {
                tickCount = pointsToAdd;
                pointsPerTick = 1;
                currentInterval = finalPointTallyTime / tickCount;
            }

            while (AudioManagerScript.Instance.player.isPlaying || AudioManagerScript.Instance.queuedClip)
            {
                yield return new WaitForEndOfFrame();
            }

            while (currentTime <= finalPointTallyTime)
            {
                if (lastTick + currentInterval <= currentTime)
                {
                    int pointDifference = Mathf.FloorToInt(pointsPerTick);
                    currentQuestionPoints += pointDifference;
                    teams[team].Score -= pointDifference;
                    AudioManagerScript.Instance.player.PlayOneShot(pointTickClip);
                    questionPointsLabel.ChangeLabel(currentQuestionPoints.ToString());
                    scoreDisplays[team].scoreTextBox.ChangeLabel(teams[team].Score.ToString());
                    lastTick = currentTime;
                }
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            currentQuestionPoints = targetTotal;
            teams[team].Score = teamTotal;
            questionPointsLabel.ChangeLabel(currentQuestionPoints.ToString());
            scoreDisplays[team].scoreTextBox.ChangeLabel(teams[team].Score.ToString());
            waiting = false;
            AudioManagerScript.Instance.repeatingSound = false;
            yield return null;
        }

        /// <summary>
        /// With add true the score change is animated by draining the current pot through
        /// FinalTally. The score argument is added into the final total that FinalTally ends on.
        /// Without add the score is set and shown at once.
        /// </summary>
        public void UpdateTeamScore(int team, int score, bool add = false)
        {
            if (add)
            {
                int teamTotal = teams[team].Score + score;
                StartCoroutine(FinalTally(teamTotal, team));
            }
            else
            {
                teams[team].Score = score;
                scoreDisplays[team].scoreTextBox.ChangeLabel(teams[team].Score.ToString());
            }
        }

        /// <summary>
        /// Copies scores by position from teamObjects into teams and the displays; teamObjects
        /// needs at least as many entries as teams.
        /// </summary>
        public void ChangeScores(TeamClass[] teamObjects)
        {
            for (int i = 0; i < teams.Count; i++)
            {
                int score = teamObjects[i].Score;
                teams[i].Score = score;
                scoreDisplays[i].scoreTextBox.ChangeLabel(score.ToString());
            }
        }

        /// <summary>
        /// Handles a wrong answer in three ways. Face-off states (below 50) strike the answering
        /// team and send play on. Steal state 200 gives control back and ends the question. Control
        /// states add a strike, and at maxStrikes a steal follows.
        /// </summary>
        public void WrongButton()
        {
            if (waiting)
                return;
            
            if (!answerEnabled)
            {
                return;
            }
            AudioManagerScript.Instance.PlayClip(AudioManagerScript.Instance.activeTheme.GetNextIncorrect());
            StateManager.PopState(Play.State.Question);
            // Face-off: one strike is shown, and the team is locked out from ringing again
            // (RingInState 3). After the top answer, or in state 29 with _topAnswer set, play goes
            // to control selection; otherwise the other team rings in through 28.
            if (GameState < 50)
            {
                strikePanel.SetStrikes(1);
                teams[activeTeam].RingInState = 3;
                EnableAnswers(false);
                if (_topAnswer && GameState < 60)
                {
                    StartCoroutine(AdvanceStateAfterSound(45));
                }
                else
                {
                    _firstTeamWrong = true;
                    StartCoroutine(AdvanceStateAfterSound(28));
                }
            }
            else if (GameState == 200)
            {
                SwitchTeam(false);
                AdvanceState(300);
            }
            else
            {
                // The strike count stops at maxStrikes; waiting blocks further input until the
                // move to the steal state 200.
                if (strikes < maxStrikes)
                {
                    strikes++;
                    strikePanel.SetStrikes(strikes);
                }
                if (strikes >= maxStrikes)
                {
                    waiting = true;
                    StartCoroutine(AdvanceStateAfterSound(200));
                }
            }
        }

        /// <summary>
        /// Reveals an answer. In post-game it only reveals, with no points, and moves on to 305
        /// once every answer is revealed. In live play it reveals, queues the correct sound and
        /// tallies that answer's points. An answer already revealed is ignored in both paths.
        /// </summary>
        public void CorrectAnswer(int answerNumber)
        {
            if (waiting)
                return;
            if (answerNumber == 0)
                _topAnswer = true;
            if (postGame)
            {
                if (activeQuestionData.AnswerRevealed[answerNumber])
                {
                    return;
                }
                activeQuestionData.AnswerRevealed[answerNumber] = true;
                activeAnswerGroup.RevealAnswer(answerNumber);
                activeQuestionData.RevealedCount++;

                if (activeQuestionData.RevealedCount > activeQuestionData.AnswerCount)
                {
                    AdvanceState(305);
                }
            }
            else
            {
                if (!answerEnabled)
                {
                    return;
                }
                if (activeQuestionData.AnswerRevealed[answerNumber])
                {
                    return;
                }
                StateManager.PopState(Play.State.Question);
                activeAnswerGroup.RevealAnswer(answerNumber);
                activeQuestionData.AnswerRevealed[answerNumber] = true;

                StartCoroutine(AudioManagerScript.Instance.QueuePlaySound(AudioManagerScript.Instance.activeTheme.GetNextCorrect()));

                UpdateActivePointTally(activeQuestionData.AnswerScores[answerNumber]);
            }
        }

        /// <summary>
        /// Set when the first team in a face-off answers wrong; state 40 then goes straight to
        /// control selection instead of offering the other team a turn.
        /// </summary>
        private bool _firstTeamWrong;

        /// <summary>
        /// Runs after each live tally. Once every answer is revealed it goes to scoring (300); a 29
        /// state goes to 45; otherwise it takes the next multiple of 10, such as 30 → 40, 50 → 60
        /// or 200 → 210.
        /// </summary>
        public void FinishCorrectAnswer()
        {
            activeQuestionData.RevealedCount++;
            if (activeQuestionData.RevealedCount > activeQuestionData.AnswerCount)
            {
                AdvanceState(300);
            }
            else if (GameState == 29)
            {
                AdvanceState(45);
            }
            else
            {
                AdvanceState(substate: false);
            }
        }

        public void CancelRing()
        {
            ClearRingIns();
        }

        public void PauseBoardClick(bool active)
        {

        }

        /// <summary>
        /// When connected, the player count is refreshed before each base state change.
        /// </summary>
        public override void ChangeState(Play.State newState)
        {
            if (StateManager.ContainsState(Play.State.Connected))
            {
                StartCoroutine(webMethods.CheckPlayersCount());
            }
            base.ChangeState(newState);
        }

        /// <summary>
        /// The question and slide arguments are not read; a skip always moves to the next active
        /// question through state 350 and pulses all lights once.
        /// </summary>
        public override void SkipToQuestion(int questionIndex, int slideIndex = -1)
        {
            AdvanceState(350);
            lightControl.AllLightsPulseOnce();
        }

        /// <summary>
        /// Among answers tagged question 0, the earliest created whose player may still answer
        /// rings in that player's team; later answers are ignored.
        /// </summary>
        public override void SetPlayerAnswers(Answers playerAnswers)
        {
            List<Answer> answersForQuestion = playerAnswers.AnswerInfos.Where(item => item.question_no == 0).ToList();
            answersForQuestion = answersForQuestion.OrderBy(item => item.created_at).ToList();
            for (int i = 0; i < answersForQuestion.Count; i++)
            {
                PlayerClass nextPlayer = players.Find(player => player.playerID == answersForQuestion[i].player_id);
                if (nextPlayer.CanAnswer())
                {
                    RingInTeam(nextPlayer);
                    break;
                }
            }
        }

        /// <summary>
        /// Each ring-in overload maps its argument to a team number and goes through RingIn;
        /// fromControl is not read.
        /// </summary>
        public override void RingInTeam(TeamClass thisTeam, bool fromControl = false)
        {
            RingIn(thisTeam.TeamNumber);
        }

        public override void RingInTeam(PlayerClass thisPlayer)
        {
            RingIn(thisPlayer.team.TeamNumber);
        }

        public override void RingInTeamAfterWait(TeamClass thisTeam)
        {
            RingIn(thisTeam.TeamNumber);
        }

        // A team with a wrong answer or a penalty is dimmed; the team in control glows.
        public override void SetOverlays()
        {
            // RingInState 0 shows neither overlay nor glow.
            for (int i = 0; i < teams.Count; i++)
            {
                scoreDisplays[i].overlay.GetComponent<BothActive>().SetActive(teams[i].RingInState >= 3);
                scoreDisplays[i].ringGlowOutline.gameObject.SetActive(teams[i].RingInState == 1 || teams[i].RingInState == 2);
            }
        }

        public override void FailedRing(TeamClass thisTeam)
        {
            SetOverlays();
        }

        public override void StartOffline()
        {
            ChangeState(Play.State.Offline);
        }

        /// <summary>
        /// Local teams and players are cleared before the base connect logic runs. For a new room,
        /// each team is then created on the server under its name and index.
        /// </summary>
        public override void ConnectedToServer(ActionQuiz.ResponseObjects.Room thisRoom, bool newRoom)
        {
            foreach (TeamClass team in teams)
            {
                team.ClearPlayers();
            }
            players.Clear();
            base.ConnectedToServer(thisRoom, newRoom);
            if (newRoom)
            {
                for (int i = 0; i < teams.Count; i++)
                {
                    webMethods.CreateTeam(teams[i].TeamName, i);
                }
            }
        }

        /// <summary>
        /// Moves the room to the next question number with no exclusions or selected player.
        /// readTimer true keeps the question closed and false opens it. The room is updated and old
        /// answers dropped only while connected.
        /// </summary>
        public void NextQuestionOnline(bool readTimer = true)
        {
            gameRoom.game_data.except_players = null;
            gameRoom.game_data.except_teams = null;
            gameRoom.game_data.question_no++;
            gameRoom.game_data.player_selected = null;
            if (readTimer)
            {
                gameRoom.game_data.question_open = false;
            }
            else
            {
                gameRoom.game_data.question_open = true;
            }
            if (StateManager.ContainsState(Play.State.Connected))
            {
                gameRoom.destroy_answers = true;
                webMethods.UpdateRoomInfo(gameRoom);
            }
        }

        /// <summary>
        /// Adds only players whose server id is not already known, assigns each a team and, when an
        /// answers response exists, attaches that player's answers and team. The new-player flag is
        /// cleared first so Update processes a response only once.
        /// </summary>
        private void CreatePlayers(Players playerList)
        {
            webMethods.newPlayerResponse = false;
            foreach (Player newPlayer in playerList.PlayerInfos)
            {
                if (!players.Any(p => p.playerID == newPlayer.id))
                {
                    PlayerClass player = new PlayerClass(newPlayer);
                    player.playerTeam = SetPlayerTeam(newPlayer);

                    if (webMethods.lastAnswerResponse != null)
                    {
                        player.NewQuestion(gameRoom.game_data.question_no);
                        List<Answer> answersForQuestion = webMethods.lastAnswerResponse.AnswerInfos.Where(a => a.player_id == player.playerID).ToList();
                        player.answerString = answersForQuestion;
                        player.AssignTeam(teams[player.playerTeam]);
                    }
                    players.Add(player);
                }
            }
        }

        /// <summary>
        /// Offline this always succeeds. Connected, it needs at least one player. It then binds
        /// players and teams, stops adding players, stamps a local start time and closes the
        /// question before updating the room.
        /// </summary>
        public bool StartGameOnline()
        {
            if (StateManager.ContainsState(Play.State.Connected))
            {
                if (webMethods.lastPlayerResponse.PlayerInfos.Length < 1)
                {
                    webMethods._messageLog.DisplayMessage("No players connected yet. Wait for more players.");
                    return false;
                }
                SetupTeams();
                webMethods.addingPlayers = false;
                gameRoom.started_at = System.DateTime.Now.ToString("o");
                gameRoom.game_data.question_open = false;
                webMethods.UpdateRoomInfo(gameRoom);
            }
            StateManager.PopState(Play.State.RoomCode);
            ChangeState(Play.State.BoardActive);
            return true;
        }

        /// <summary>
        /// Rebuilds team membership from each player's stored team index, then copies server team
        /// ids by matching team names. First throws if a team name has no match in the room.
        /// </summary>
        private void SetupTeams()
        {
            foreach (TeamClass team in teams)
            {
                team.ClearPlayers();
            }

            foreach (PlayerClass player in players)
            {
                int pTeam = player.playerTeam;
                player.AssignTeam(teams[pTeam]);
            }
            foreach (TeamClass team in teams)
            {
                Team serverTeam = gameRoom.teams.First(selected => selected.name == team.TeamName);
                team.teamID = serverTeam.id;
            }
        }

        /// <summary>
        /// After the base class stores the new score, the matching display is refreshed.
        /// </summary>
        public override void ReplaceScore(int team, int points)
        {
            base.ReplaceScore(team, points);
            scoreDisplays[team].scoreTextBox.ChangeLabel(teams[team].Score.ToString());
        }

        /// <summary>
        /// Only the room's UTC end time is sent, and only when connected; no local UI changes here.
        /// </summary>
        public override void EndCurrentGame()
        {
            if (StateManager.ContainsState(Play.State.Connected))
            {
                gameRoom.ended_at = System.DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
                webMethods.UpdateRoomInfo(gameRoom);
            }
        }
    }
}
