/*
 * Runs a board quiz show in Unity. It loads teams and a PDF-backed board at startup, then walks
 * the host through team intros and the draw of a starting team. After that it drives each question
 * through the numbered phase machine in AdvancePhase. Host buttons (Pass, Manual, CorrectAnswer,
 * WrongAnswer), timer expiry (TimeOver) and ring-ins from the keyboard, control screen or online
 * players all feed back into AdvancePhase. AdvancePhase then switches timers, score overlays,
 * state-stack entries and the online room. The fields gamePhase, controlTeam, activeTeam,
 * currentPoints, wrongAnswers and each team's RingInState carry a question between these calls.
 * Once the board is used up, a final round judges one team at a time, lowest score first, and
 * applies a signed wager before the ending.
 */
using Categories;
using Paroxe.PdfRenderer;
using Soundboard;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace Categories
{
    /// <summary>
    /// Singleton game manager; the static Instance wraps the base class's _instance, and Initialize
    /// destroys any second copy before claiming the slot.
    /// </summary>
    public class JeoGameManager : GeneralGameplayManager
    {
        // The phases of the show, by the numbers AdvancePhase takes.
        public enum Phase
        {
            /// <summary>
            /// AdvancePhase() moves by adding one to gamePhase, so the main round (0–7) and the
            /// final (8–14) run in declared order unless a case jumps elsewhere. The card, bonus
            /// and test values sit apart so that an increment stays in their own group, e.g.
            /// bonusQuestion 101 goes to bonusAnswer 102. Pass also relies on these numbers through
            /// comparisons such as gamePhase &lt; finalCategory.
            /// </summary>
            draw = 0, pickQuestion = 1, readQuestion = 2, ringIn = 3, answer = 4, returnToBoard = 5, nextTeam = 6, nextQuestion = 7,
            finalCategory = 8, finalQuestion = 9, wager = 10, finalAnswer = 11, finalJudged = 12, finalNextTeam = 13, gameOver = 14,
            finalCard = 20, finalCardShown = 21, bonusQuestion = 101, bonusAnswer = 102, bonusRingIn = 103, bonusResolved = 104, testRingIns = 200
        }
        [SerializeField]
        private string finalWagerInstructionString = "Click on lowest unresolved score";
        [SerializeField]
        private int maxColumns = 5;
        [SerializeField]
        private int maxRows = 5;
        [SerializeField]
        private bool thirdScreenOption = true;

        #region Colors for play areas score boxes
        /// <summary>
        /// All overlay colors are white and differ only in alpha, so they shade the team score box
        /// by different amounts. ringInColor has alpha 0 and leaves the ringing team's box fully
        /// visible, while wrong (178) and penalty (204) cover it most heavily.
        /// </summary>
        Color neutralColor = new Color32(255, 255, 255, 50);
        Color ringInColor = new Color32(255, 255, 255, 0);
        Color wrongColor = new Color32(255, 255, 255, 178);
        Color penaltyColor = new Color32(255, 255, 255, 204);
        Color standbyColor = new Color32(255, 255, 255, 150);
        #endregion

        #region UI objects
        [SerializeField]
        private GameObject yesButton;
        [SerializeField]
        private GameObject noButton;
        [SerializeField]
        public GameObject manualButton;
        [SerializeField]
        private GameObject nextButton;
        [SerializeField]
        private GameObject answerButton;
        [SerializeField]
        private Button finalButton;
        [SerializeField]
        private Button boardButton;
        [SerializeField]
        private GameObject wagerImage;
        [SerializeField]
        private GameOverPanelScript gameOverPanel;
        [SerializeField]
        private TextMeshProUGUI topInstructionText;
        [SerializeField]
        private GameObject WagerField;
        [SerializeField]
        private FinalCardScript FinalCard;
        [SerializeField]
        private Image answerPreview;
        [SerializeField]
        private JeoAnswerPanel answerPreviewWithNotes;
        [SerializeField]
        private GameObject cancelRingInButton;
        [SerializeField]
        private ControlPanelScript controlButtonsPanel;
        [SerializeField]
        private Image boardOverlay;
        [SerializeField]
        private PlayAreaScoreScript[] playAreaScores;
        [SerializeField]
        private ContolTeamSetupScript[] controlAreaScores;
        [SerializeField]
        private Texture2D[] defaultTeamImages;
        [SerializeField]
        private JeoGameBoard boardObject;
        [SerializeField]
        private GameObject endingButtons;
        [SerializeField]
        private Transform thirdScreenPanel;
        [SerializeField]
        private TMP_Dropdown startingTeamDropdown;
        [SerializeField]
        private ZoomedCategoryScript zoomedCategory;
        [SerializeField]
        private Button testButton;
        [SerializeField]
        private Button _goToFinalButton;
        [SerializeField]
        private Button _timerButton;
        [SerializeField]
        private Button _introTeamButton;
        [SerializeField]
        private Button _showCategoryButton;
        [SerializeField]
        private Button _showQuestionButton;
        [SerializeField]
        private Button _showAnswerButton;
        [SerializeField]
        private Button _getAnswers;

        [SerializeField]
        private GameObject _boardIntroTips;
        [SerializeField]
        private GameObject _finalCategoryTips;
        #endregion

        #region Sound management
        public AudioManagerScript playSound { get; set; }
        #endregion

        #region generic variables
        /// <summary>
        /// Counts how many random draws the starting-team animation has made; compared with
        /// teamRandomizationGoal in the RandomizeTeam coroutine.
        /// </summary>
        private int teamRandomizationCount;
        private int numberOfTeams;
        private int finalTeamsGone;
        /// <summary>
        /// Step counter for NextScreen's intro sequence: 1..teams are team intros, teams+1 is the
        /// board, teams+2 is the random draw; BoardIntro sets it directly.
        /// </summary>
        private int introState;
        /// <summary>
        /// PDF page index of the final question; the final answer is read from the page right after
        /// it (finalQuestionPageIndex + 1).
        /// </summary>
        private int finalQuestionPageIndex = 56;
        /// <summary>
        /// Number of draws before the starting team is fixed. RandomTeam re-rolls it with an int
        /// Random.Range(goal - 1, goal + 1), whose upper bound is exclusive, so 10 becomes 9 or 10
        /// and the goal can only stay or drop on each call.
        /// </summary>
        private int teamRandomizationGoal = 10;
        private float randomizationWaitTime = 0.2f;
        PDFDocument pdfDocument;
        PDFRenderer pdfRenderer;
        Texture2D tempTexture;
        /// <summary>
        /// Incremented when a tile is selected, so it already includes the question in play;
        /// compared with totalQuestions to decide when the final opens.
        /// </summary>
        int questionsDone;
        int totalQuestions;
        /// <summary>
        /// Data for the selected tile, read by CheckForInfoSlide to see whether an info page goes
        /// with it.
        /// </summary>
        public JeoQuestionData currentQuestion;
        Sprite logoSprite;
        bool _isPlayerOtherClip;
        #endregion

        #region Game state variables
        public bool gamePhaseCanAdvance = true;
        private int gamePhase;
        private bool bonus;
        private int currentPoints;
        private int controlTeam;
        private int activeTeam;
        /// <summary>
        /// Sign multiplier for the final wager: CorrectAnswer sets 1 and WrongAnswerLogic sets -1
        /// before ResolveWager multiplies currentPoints by it.
        /// </summary>
        int finalAnswerCorrect = 1;
        /// <summary>
        /// True from a team's buzz until RingInTeamAfterWait finishes it; while set, further team
        /// ring-ins get a penalty and player ring-ins are ignored.
        /// </summary>
        private bool ringinInProgess;
        /// <summary>
        /// Wrong answers on the current question, reset in SelectPiece; once it reaches the team
        /// count, the question stops reopening for ring-ins.
        /// </summary>
        private int wrongAnswers;
        /// <summary>
        /// Set by RevealAnswer and cleared in SelectPiece; ring-ins are refused while true, and
        /// Pass uses it to choose between revealing and returning to the board.
        /// </summary>
        bool answerRevealed;
        bool skipAnimations;
        /// <summary>
        /// Lock taken by HandleTeamFinalAnswer so that only one team is judged at a time in the
        /// final; released in the finalNextTeam phase.
        /// </summary>
        bool resolvingFinal;
        /// <summary>
        /// Team drawn by the last randomization step, fed back into RandomizeTeam so that
        /// consecutive draws land on different teams.
        /// </summary>
        int lastTeam;
        #endregion

        #region Public Properties
        /// <summary>
        /// Uses an `as` cast, so it yields null when the base slot holds a manager of another type.
        /// </summary>
        public static JeoGameManager Instance
        {
            get
            {
                return _instance as JeoGameManager;
            }
            set
            {
                _instance = value;
            }
        }
        public float ringInTimer { get; set; }
        public JeoBoardButtonScript currentPiece { get; set; }
        /// <summary>
        /// Every assignment, true or false, is copied to PlayTimer and also unpauses that timer.
        /// </summary>
        public override bool TimerOn
        {
            get
            {
                return _timerOn;
            }
            set
            {
                this._timerOn = value;
                Play.PlayTimer.Instance.TimerOn = _timerOn;
                Play.PlayTimer.Instance.UnpauseTimer();
            }
        }
        public int GamePhase
        {
            get
            {
                return gamePhase;
            }
            // Logs each phase change, including the ones AdvancePhase makes recursively inside a
            // single call.
            set
            {
                gamePhase = value;
                Debug.Log("Game Phase is " + gamePhase.ToString());
            }
        }

        public string CurrentCategory { get; set; }
        #endregion

        #region Initialization

        /// <summary>
        /// Order matters here: GeneralGameData is loaded before the theme and sounds are set from
        /// it, and all host controls start hidden before later phases reveal them one by one. A new
        /// game builds teams and players from saved data; a continued game restores them from
        /// oldTeamsObject instead.
        /// </summary>
        protected override void Initialize(bool continuedBoard = false)
        {
            if (Instance != null && Instance != this)
            {
                GameObject.Destroy(gameObject);
            }
            Instance = this;

            // The ThreeScreens preference can only switch the third-screen layout on; any value
            // other than 1 leaves the serialized default in place.
            if (PlayerPrefs.GetInt("ThreeScreens") == 1)
            {
                thirdScreenOption = true;
            }
            ChangeState(Play.State.Pregame);

            GeneralGameData.Instance = new GeneralGameData();
            GeneralGameData.Instance.Load(PlayerPrefs.GetString("FileName"), GetComponent<MonoBehaviour>());
            GeneralGameData.Instance.CheckLoad();

            playSound = AudioManagerScript.Instance;

            PlayThemeSetter.Instance.SetTheme(GeneralGameData.Instance.themeIndex);
            AudioManagerScript.Instance.SetTheme();
            answerPreview.gameObject.SetActive(false);
            topInstructionText.gameObject.SetActive(false);
            gameOverPanel.gameObject.SetActive(false);
            endingButtons.gameObject.SetActive(false);
            EnableBoardButtons(false);
            manualButton.SetActive(false);
            yesButton.SetActive(false);
            noButton.SetActive(false);
            cancelRingInButton.SetActive(false);
            controlButtonsPanel.DisableButtons();

            if (!continuedBoard)
            {
                numberOfTeams = JeoGameData.Instance.numberOfTeams;
                teams.Clear();
                // The name array is sized from GeneralGameData's team count, while the loop fills
                // entries up to JeoGameData's numberOfTeams.
                webMethods.teamNames = new string[GeneralGameData.Instance.numberOfTeams];
                for (int i = 0; i < numberOfTeams; i++)
                {
                    TeamClass team = new TeamClass(JeoGameData.Instance.teamNames[i], i);
                    teams.Add(team);
                    webMethods.teamNames[i] = team.TeamName;
                }

                AssignTeamDetails();

                //sets up players
                for (int i = 0; i < teams.Count; i++)
                {
                    // Players are created from the name table only when teams ring in as a whole
                    // is off; each team gets one player per column of playerNames.
                    if (!GeneralGameData.Instance.teamRingInActive)
                    {
                        for (int j = 0; j < GeneralGameData.Instance.playerNames.GetLength(1); j++)
                        {
                            // Player IDs start after the team numbers: with 3 teams and 2 players
                            // each, team 0 gets 3 and 4, team 1 gets 5 and 6 (3 + 1*2 + 0), team 2
                            // gets 7 and 8.
                            PlayerClass newPlayer = new PlayerClass(teams.Count + i * GeneralGameData.Instance.playerNames.GetLength(1) + j, i, GeneralGameData.Instance.playerNames[i, j], 0, false);

                            newPlayer.ringInChar = GeneralGameData.Instance.playerBuzzers[i, j];
                            players.Add(newPlayer);
                            newPlayer.AssignTeam(teams[i]);
                        }
                    }
                }
            }
            else //continued game
            {
                // A continued game with a saved teams object gets its players back and keeps the
                // room's access code; either way no new room is requested.
                if (oldTeamsObject != null)
                {
                    oldTeamsObject.RestorePlayers();
                    webMethods.access_code = gameRoom.access_code;
                }
                webMethods.newRoom = false;
            }

            //setup PDF stuff
            pdfRenderer = new PDFRenderer();
            // Board size sets the end of the main round, e.g. 5 rows by 5 columns gives 25;
            // nextTeam opens the final once QuestionsDone reaches it.
            TotalQuestions = JeoGameData.Instance.currentRows * JeoGameData.Instance.currentColumns;
            pdfDocument = GeneralGameData.Instance.ThisPDF;

            // Starts on the logo screen; NextScreen and BoardIntro later move off it.
            Play.StateManager.PushState(Play.State.GameLogo);

            answerButton.gameObject.SetActive(false);
            _timerButton.gameObject.SetActive(false);
            NextButtonActivate(false);
            _showCategoryButton.gameObject.SetActive(false);
            _showQuestionButton.gameObject.SetActive(false);
            _showAnswerButton.gameObject.SetActive(false);
            _getAnswers.gameObject.SetActive(false);

            _boardIntroTips.gameObject.SetActive(false);
            _finalCategoryTips.gameObject.SetActive(false);

            if (JeoGameData.Instance.TitleImage != null)
            {
                ChangeIntroImage(JeoGameData.Instance.TitleImage);
            }

            // Blank names get placeholders; category labels use the zero-based index, so the first
            // blank one reads "Category 0".
            if (string.IsNullOrEmpty(JeoGameData.Instance.finalCategoryName))
            {
                JeoGameData.Instance.finalCategoryName = "Final Category";
            }
            //if there's any blank category names, fill them in
            for (int i = 0; i < JeoGameData.Instance.categoryNames.Length; i++)
            {
                if (string.IsNullOrEmpty(JeoGameData.Instance.categoryNames[i]))
                {
                    JeoGameData.Instance.categoryNames[i] = "Category " + i.ToString();
                }
            }
            boardButton.gameObject.SetActive(false);
         
            _goToFinalButton.gameObject.SetActive(false);

            AudioManagerScript.Instance.SetSaveFileSounds(this);

        }
        public override void SavePlayers()
        {
            saveTeamsObject.SavePlayers(teams,players,gameRoom,onlineGame,numberOfTeams);
        }
        /// <summary>
        /// Restores the saved team count before AssignTeamDetails runs with continued = true, so
        /// the saved team colors are kept rather than reloaded.
        /// </summary>
        public override void InitializeContinuedBoard()
        {
            base.InitializeContinuedBoard();
            JeoGameManager.Instance.numberOfTeams = oldTeamsObject.numberOfTeams;
            AssignTeamDetails(true);
        }
        #endregion

        #region Teams and Play Areas Setup
        /// <summary>
        /// The dropdown holds a prompt at index 0, teams at 1..n and "Random Team" at n+1, which is
        /// why TeamSelectDropDown subtracts one and treats an index at or above the team count as
        /// random. Every play area is set up, with slots past numberOfTeams marked unused, and each
        /// one starts with a neutral overlay.
        /// </summary>
        public void AssignTeamDetails(bool continued = false)
        {
            //assign team names
            startingTeamDropdown.ClearOptions();
            List<string> dropDownList = new List<string>();
            dropDownList.Add("Select Starting Team");
            for (int i = 0; i < teams.Count; i++)
            {
                Texture2D thisImage;
                // Each team's image is read from a file URL built from its stored path and
                // assigned to the team before the dropdown is filled.
                string path = "file://" + JeoGameData.Instance.TeamImages[i];
                WWW www = new WWW(path);
                thisImage = www.texture;
                teams[i].TeamImage = thisImage;
                if (!continued)
                {
                    teams[i].teamColor = JeoGameData.Instance.TeamColors[i];
                }
                teams[i].ringInChar = GeneralGameData.Instance.teamBuzzers[i];
                dropDownList.Add(teams[i].TeamName);
            }
            dropDownList.Add("Random Team");

            startingTeamDropdown.AddOptions(dropDownList);

            startingTeamDropdown.gameObject.SetActive(false);

            for (int i = 0; i < playAreaScores.Length; i++)
            {
                if (i < numberOfTeams)
                {
                    TeamClass teamData = teams[i];
                    playAreaScores[i].Initialize(true, teamData, controlAreaScores[i]);
                    playAreaScores[i].teamScore.ChangeLabel(teamData.Score.ToString());
                    
                    // With the third screen on, the first four used play areas move under
                    // thirdScreenPanel. Setting transform.parent keeps their world scale, so their
                    // local scale is reset to 1 to match the new parent.
                    if (thirdScreenOption)
                    {
                        if (i < 4)
                        {
                            playAreaScores[i].transform.parent = thirdScreenPanel;
                            playAreaScores[i].transform.localScale = new Vector3(1, 1, 1);
                        }
                      
                    }
                }
                else
                {
                    playAreaScores[i].Initialize(false, i, controlAreaScores[i]);
                }
                SetTeamRingIn(i, false, neutralColor);
            }
        }
        /// <summary>
        /// Resets every team for a new ring-in: 0 (ready) normally, or 4 (penalty) while a ring-in
        /// penalty is still running, and then repaints the overlays to match.
        /// </summary>
        public void ClearRingIns()
        {
            foreach (TeamClass t in teams)
            {
                if (t.currentRingInPenalty <= 0)
                {
                    t.RingInState = 0;
                }
                else
                {
                    t.RingInState = 4;
                }
             
            }
          
           ClearOverlays();
        }
        /// <summary>
        /// Repaints only the used play areas: neutral for teams with no penalty, wrongColor for
        /// penalized ones, and clears the ring-in flag on each.
        /// </summary>
        public void ClearOverlays()
        {
            for (int i = 0; i < numberOfTeams; i++)
            {
                if (playAreaScores[i].scoreOverlay != null)
                {
                    if (teams[i].currentRingInPenalty <= 0)
                    {
                        SetTeamRingIn(i, false,neutralColor);
                    }
                    else
                    {
                        SetTeamRingIn(i, false,wrongColor);
                    }
                }
            }
        }
        /// <summary>
        /// Maps each team's RingInState to an overlay color: 0 neutral, 1 and 2 transparent
        /// ring-in, 3 wrong, 4 penalty; any other value falls back to neutral.
        /// </summary>
        public override void SetOverlays()
        {
            for (int i = 0; i < numberOfTeams; i++)
            {
                if (playAreaScores[i].scoreOverlay != null)
                {
                    switch (teams[i].RingInState)
                    {

                        case 0:
                            playAreaScores[i].scoreOverlay.ChangeBothColor(neutralColor);
                            break;
                        case 1:
                            playAreaScores[i].scoreOverlay.ChangeBothColor(ringInColor);
                            break;
                        case 2:
                            playAreaScores[i].scoreOverlay.ChangeBothColor(ringInColor);
                            break;
                        case 3:
                            playAreaScores[i].scoreOverlay.ChangeBothColor(wrongColor);
                            break;
                        case 4:
                            playAreaScores[i].scoreOverlay.ChangeBothColor(penaltyColor);
                            break;
                        default:
                            playAreaScores[i].scoreOverlay.ChangeBothColor(neutralColor);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// One step of the starting-team animation. A draw equal to the previous team moves to the
        /// next team, wrapping from the last to 0: with 4 teams, a repeat of team 3 becomes team 0,
        /// so the highlight visibly moves each step. Plays the select sound at a random pitch
        /// between 0.75 and 1.25.
        /// </summary>
        public int RandomizeTeam(int lastTeam)
        {
            int randomTeam = UnityEngine.Random.Range(0, numberOfTeams);
            if (randomTeam == lastTeam)
            {
                if(randomTeam == numberOfTeams - 1)
                {
                    randomTeam = 0;
                }
                else
                {
                    randomTeam++;
                }
            }
            ClearOverlays();
            SetTeamRingIn(randomTeam, false, neutralColor);
            ChangeControlDots();
            playAreaScores[randomTeam].SetActiveTeamDisplay(true);

            playSound.PlayClipPitched(playSound.randomTeamSelect, UnityEngine.Random.Range(0.75f, 1.25f));
            return randomTeam;
        }
        /// <summary>
        /// Passes the same display flags to every play area; called with the defaults before one
        /// team is marked active, which clears the other markers.
        /// </summary>
        public void ChangeControlDots(bool play = false, int? control = 1)
        {
            for (int i = 0; i < playAreaScores.Length; i++)
            {
                playAreaScores[i].SetActiveTeamDisplay(play,control);
            }
        }
        /// <summary>
        /// An index at or above the team count stands for the "Random Team" choice and starts the
        /// draw animation. Otherwise the team takes control, which also advances from draw (0) to
        /// pickQuestion (1), and the host controls and skip-question state become available.
        /// </summary>
        public void ChooseStartingTeam(int lastTeam)
        {
            startingTeamDropdown.gameObject.SetActive(false);
            NextButtonActivate(false);
            if (lastTeam >= numberOfTeams)
            {
                RandomTeam();
            }
            else
            {
                MakeActiveTeam(lastTeam);

                controlButtonsPanel.EnableButtons();

                _boardIntroTips.gameObject.SetActive(false);
                Play.StateManager.PushState(Play.State.SkipQuestionAvailable);
            }
        }
        /// <summary>
        /// Indexes past the last team are clamped to it. With advance false (the control screen
        /// during pickQuestion), control changes hands without moving the phase; from nextTeam (6)
        /// the advance lands on nextQuestion (7).
        /// </summary>
        public void MakeActiveTeam(int teamNumber, bool advance = true)
        {
            if (teamNumber >= numberOfTeams)
            {
                teamNumber = numberOfTeams - 1;
            }
            controlTeam = teamNumber;
            ClearRingIns();
            ChangeControlDots();
            playAreaScores[teamNumber].SetActiveTeamDisplay(true);
            if (advance)
            {
                AdvancePhase();
            }
        }
        #endregion

        #region Square Selection and Question Setup
        /// <summary>
        /// Copies the tile's question, points and category and resets per-question state before the
        /// phase moves on. The ring-in timer is reloaded from settings here, because
        /// RingInTeamAfterWait later overwrites it with the time left at each buzz. A bonus tile
        /// shows the wager field with "-" as its placeholder.
        /// </summary>
        public void SelectPiece(JeoBoardButtonScript button)
        {
            currentPiece = button;

            currentQuestion = JeoGameData.Instance.Questions[button.column, button.row];

            CurrentPoints = button.points;
            CurrentCategory = JeoGameData.Instance.categoryNames[currentPiece.row];
            ringInTimer = JeoGameData.Instance.Timers[(int)JeoTimers.ringIn];
            QuestionsDone++;
            wrongAnswers = 0;
            answerRevealed = false;
            bonus = button.bonusQuestion;
            if (bonus)
            {
                playSound.PlayClip(playSound.bonusClip);
                WagerField.SetActive(true);
                WagerField.GetComponent<InputField>().text = "-";
            }
            else
            {
                playSound.PlayClip(playSound.squareSelectClip);
            }

        }
        // A tile of the board by its index (category * maxColumns + question).
        JeoBoardButtonScript GetTile(int index)
        {
            return boardObject.categories.SelectMany(c => c.boardButtons).FirstOrDefault(b => b.actualIndex == index && b.gameObject.activeInHierarchy);
        }
        /// <summary>
        /// True only for an active tile at that index that has not been used yet.
        /// </summary>
        public override bool CheckQuestionAvailable(int index)
        {
            JeoBoardButtonScript tile = GetTile(index);
            return tile != null && !tile.used;
        }
        /// <summary>
        /// Picks the unused active tile with the lowest index, or null once every tile is used.
        /// </summary>
        public override QuestionData GetNextQuestion()
        {
            JeoBoardButtonScript tile = boardObject.categories.SelectMany(c => c.boardButtons).OrderBy(b => b.actualIndex)
                .FirstOrDefault(b => b.gameObject.activeInHierarchy && !b.used);
            return tile == null ? null : JeoGameData.Instance.Questions[tile.column, tile.row];
        }
        /// <summary>
        /// Nothing happens when the tile is missing or used. Otherwise the phase is forced to
        /// pickQuestion first, so the tile's click is handled as a normal board selection.
        /// </summary>
        public override void SkipToQuestion(int questionIndex, int slideIndex = -1)
        {
            if (!CheckQuestionAvailable(questionIndex))
            {
                return;
            }
            GamePhase = (int)Phase.pickQuestion;
            GetTile(questionIndex).Clicked();
        }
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
        #endregion

        #region GamePhase Controller
        /// <summary>
        /// Adds one to the phase and runs it; several cases call this again themselves, e.g.
        /// returnToBoard continues straight into nextTeam.
        /// </summary>
        public void AdvancePhase()
        {
            this.GamePhase++;
            AdvancePhase(this.GamePhase);
        }
        /// <summary>
        /// Sets the phase and runs its entry actions; while connected, each call also asks the
        /// server to refresh player counts.
        /// </summary>
        public void AdvancePhase(int phase)
        {
            this.GamePhase = phase;
            if (Play.StateManager.ContainsState(Play.State.Connected))
            {
                StartCoroutine(webMethods.CheckPlayersCount(true));
            }
            switch (GamePhase)
            {
                // Starting-team draw: stops any glow and closes online answering.
                case (int)Phase.draw://draw action and selection
                    for (int i = 0; i < playAreaScores.Length; i++)
                    {
                        if (playAreaScores[i].glow != null)
                        {
                            playAreaScores[i].glow.DisableGlow();
                        }
                    }
                    ClearOverlays();
                    PollingOpen(false);
                    break;
                // Board selection: answering is closed and the board and final buttons become
                // clickable.
                case (int)Phase.pickQuestion:
                    //choose new question
                    PollingOpen(false);
                    for (int i = 0; i < playAreaScores.Length; i++)
                    {
                        if (playAreaScores[i].glow != null)
                        {
                            playAreaScores[i].glow.DisableGlow();
                        }
                    }
                    ClearOverlays();
                    EnableBoardButtons(true);
                    finalButton.gameObject.SetActive(true);
                    testButton.gameObject.SetActive(true);
                    break;
                // Lets every team's players answer again, then branches: a bonus tile jumps to
                // bonusQuestion, and a normal tile is sent to the room and its answer shown on the
                // host preview.
                case (int)Phase.readQuestion://draw action and locking in
                    Play.StateManager.PushState(Play.State.Question);
                   
                    testButton.gameObject.SetActive(false);
                    ChangeControlDots(false, null);
                    ClearOverlays();

                    finalButton.gameObject.SetActive(false);
                    foreach (TeamClass t in teams)
                    {
                        t.SetPlayersCanAnswer(true);
                    }

                    if (bonus)
                    {
                        AdvancePhase((int)Phase.bonusQuestion);
                    }
                    else
                    {
                        // Read timer setting: above 0, the question is sent closed and opened
                        // later by ringIn; exactly 0, it is sent already open; below 0, it is sent
                        // closed and the host opens it with the manual button.
                        if (JeoGameData.Instance.Timers[(int)JeoTimers.read] > 0)
                        {
                            NextQuestionOnline();
                        }
                        else if (JeoGameData.Instance.Timers[(int)JeoTimers.read] == 0)
                        {
                            NextQuestionOnline(false);
                        }
                        else
                        {
                            NextQuestionOnline();
                        }

                        SetAnswerPreview(true);

                        // Any non-negative read time is loaded with a red bar, but the countdown
                        // is started only for values above 1; a negative setting shows the manual
                        // button, whose Manual() advances to ringIn.
                        if (JeoGameData.Instance.Timers[(int)JeoTimers.read] >= 0)
                        {
                            Play.PlayTimer.Instance.CurrentTimer = JeoGameData.Instance.Timers[(int)JeoTimers.read];
                            Play.PlayTimer.Instance.timerBar.GetComponent<Image>().color = Color.red;
                            if (JeoGameData.Instance.Timers[(int)JeoTimers.read] > 1)
                            {
                                Play.PlayTimer.Instance.StartTimer(false, false, true, "Read");
                            }
                            this.TimerOn = true;
                        }
                        else
                        {
                            manualButton.SetActive(true);
                        }
                    }
                    break;
                // Opens answering and restarts the green ring-in countdown from ringInTimer, which
                // after a wrong answer holds the time left at the previous buzz rather than the
                // full setting.
                case (int)Phase.ringIn://auto timer and ring in
                    PollingOpen(true);
                    Debug.Log("polling is open");
                    Play.PlayTimer.Instance.CurrentTimer = ringInTimer;
                    Play.PlayTimer.Instance.timerBar.GetComponent<Image>().color = Color.green;
                    Play.PlayTimer.Instance.StartTimer(false, true, true, "Ring In");
                    this.TimerOn = true;
                    Debug.Log("case 3 complete");
                    break;
                // Closes answering and starts the answer countdown while the host judges with the
                // yes/no buttons.
                case (int)Phase.answer://second timer and answer line (manual -> 5)
                    PollingOpen(false);
                    Debug.Log("polling is closed");
                    Play.PlayTimer.Instance.CurrentTimer = JeoGameData.Instance.Timers[(int)JeoTimers.answer];
                    answerButton.gameObject.SetActive(false);
                    yesButton.SetActive(true);
                    noButton.SetActive(true);
                    Play.PlayTimer.Instance.StartTimer(true, false, true, "Answer");
                    this.TimerOn = true;
                    Debug.Log("case 4 complete");
                    break;
                // Marks the tile used and hides the preview, then runs nextTeam at once; the info
                // states are popped only after that nested call returns.
                case (int)Phase.returnToBoard://return to board and clean up
                    Play.PlayTimer.Instance.SetTimerDisplayStatus();
                    currentPiece.Deactivate();
                    SetAnswerPreview(false);
                    AdvancePhase();
                    Play.StateManager.PopState(Play.State.InfoScreenAvailable);
                    Play.StateManager.PopState(Play.State.InfoSlideActive);
                    break;
                // When every question is done, the board closes and the go-to-final button
                // appears. Otherwise control returns to controlTeam (the last team to answer
                // correctly), and MakeActiveTeam's advance leads to nextQuestion.
                case (int)Phase.nextTeam:
                    wagerImage.SetActive(false);
                    if (QuestionsDone >= TotalQuestions)
                    {
                        ClearOverlays();
                        _goToFinalButton.gameObject.SetActive(true);
                        Play.StateManager.PopState(Play.State.Question);
                        Play.StateManager.PopState(Play.State.ShowAnswer);
                        Play.StateManager.PushState(Play.State.PrePostGame);
                        finalButton.gameObject.SetActive(false);
                        ChangeControlDots();
                    }
                    else
                    {
                        MakeActiveTeam(controlTeam);
                    }
                    break;
                // Drops the question and answer states and returns to board selection.
                case (int)Phase.nextQuestion:
                    Play.StateManager.PopState(Play.State.Question);
                    Play.StateManager.PopState(Play.State.ShowAnswer);

                    AdvancePhase((int)Phase.pickQuestion);
                    break;
                // Ring-in penalties are paused from here through the final round.
                case (int)Phase.finalCategory:
                    //show final category
                    Play.StateManager.PushState(Play.State.Question);
                    ClearOverlays();
                    ShowFinalCategory();
                    Play.RingInManager.pausePenalty = true;

                    break;
                case (int)Phase.finalQuestion:
                    //final question
                    ShowFinalQuestion();
                    _timerButton.gameObject.SetActive(true);
                    break;
                // Fades the music, resets the count of judged teams and tells the host to pick the
                // lowest unjudged score.
                case (int)Phase.wager:
                    //placing finals
                    Play.PlayTimer.Instance.SetTimerDisplayStatus();
                    _getAnswers.gameObject.SetActive(true);
                    StartCoroutine(playSound.StartFade(1f, 0f));
                    finalTeamsGone = 0;
                    topInstructionText.text = finalWagerInstructionString;
                    ClearOverlays();
                    break;
                // Highlights, on the control panel, the unjudged team with the lowest total so the
                // host judges it next.
                case (int)Phase.finalAnswer:
                    //get final answer
                    int teamAnswering;
                    NextButtonActivate(false);
                    teamAnswering = GetNextFinalAnswer();
                    controlAreaScores[teamAnswering].Buzz();
                    break;
                // Applies the wager entered for the team just judged. After the last team it moves
                // through finalNextTeam to gameOver; otherwise it waits in the PointsBanked state.
                case (int)Phase.finalJudged:
                    //placing finals

                    ResolveWager(currentPoints);
                    ResolveRingIn();

                    finalTeamsGone++;
                    if (finalTeamsGone >= numberOfTeams)
                    {
                        AdvancePhase();
                    }
                    else
                    {
                        Play.StateManager.PushState(Play.State.PointsBanked);
                    }

                    break;
                // Ticks the judged team, releases the final lock and either judges the next team
                // or ends the game.
                case (int)Phase.finalNextTeam:
                    ClearOverlays();
                    playAreaScores[teams[controlTeam].TeamNumber].checkmark.SetActive(true);
                    resolvingFinal = false;
                    Play.StateManager.PopState(Play.State.PointsBanked);
                    if (finalTeamsGone < numberOfTeams)
                    {
                        AdvancePhase((int)Phase.finalAnswer);
                    }
                    else
                    {
                        AdvancePhase((int)Phase.gameOver);
                    }
                    break;
                // SortTeams puts the highest total last, so every team but the last gets the wrong
                // overlay and the last gets the ring-in look; overlays use TeamNumber because the
                // list order no longer matches team numbers.
                case (int)Phase.gameOver:
                    //show screen ending options
                    this.SortTeams();
                    for (int i = 0; i < (teams.Count - 1); i++)
                    {
                        SetTeamRingIn(teams[i].TeamNumber, false, wrongColor);
                    }
                    SetTeamRingIn(teams[(teams.Count - 1)].TeamNumber, true, ringInColor);
                    if (Play.StateManager.ContainsState(Play.State.ShowAnswer))
                    {
                        endingButtons.gameObject.SetActive(true);
                    }

                    ClearOverlays();

                    Play.StateManager.PushState(Play.State.FinalScoreResolved);
                    Play.StateManager.PushState(Play.State.SkipQuestionAvailable);
                    Play.StateManager.PopState(Play.State.Question);

                    break;
                // Only the controlling team may answer a bonus: it blinks and shows the ring-in
                // look, and the others stand by unless already marked as answered (state 3).
                case (int)Phase.bonusQuestion:
                    //bonus question
                    activeTeam = controlTeam;
                    playAreaScores[activeTeam].glow.StartBlink();
                    wagerImage.SetActive(true);
                    for (int i = 0; i < teams.Count; i++)
                    {
                        if (teams[i].RingInState != 3)
                        {
                            if (playAreaScores[i].scoreOverlay != null)
                            {
                                SetTeamRingIn(i, false, standbyColor);
                            }
                        }
                    }
                    SetTeamRingIn(activeTeam, true, ringInColor);
                    break;
                // Hides the wager image; the next Pass shows the answer preview and starts the
                // bonus timer.
                case (int)Phase.bonusAnswer://bonus answer
                    _timerButton.gameObject.SetActive(true);
                    wagerImage.SetActive(false);
                    RevealBonusQuestion();
                    break;
                // Reached from a bonus judgment; stops the timer and reveals the answer.
                case (int)Phase.bonusRingIn://bonus ringin
                    Play.PlayTimer.Instance.SetTimerDisplayStatus();
                    TimerOn = false;
                    RevealAnswer();

                    break;
                // Cleans up the bonus ring-in and goes through returnToBoard like a normal
                // question.
                case (int)Phase.bonusResolved:
                    ResolveRingIn();
                    AdvancePhase((int)Phase.returnToBoard);
                    break;
                case (int)Phase.finalCard:
                    FinalCard.Activate(true);

                    FinalCard.SetCardText("Final Question", 1);
                    break;
                case (int)Phase.finalCardShown:
                    AdvancePhase((int)Phase.finalCategory);
                    break;
                // Ring-in test mode: answering opens and every player's test flag is cleared, so
                // each player can test once.
                case (int)Phase.testRingIns:
                    PollingOpen(true);
                    ResetTeamNameplates();
                    for (int i = 0; i < playAreaScores.Length; i++)
                    {
                        if (playAreaScores[i].glow != null)
                        {
                            playAreaScores[i].glow.DisableGlow();
                        }
                    }
                    foreach (PlayerClass p in players)
                    {
                        p.testRing = false;
                    }
                    ClearOverlays();
                    break;


            }
        }
        /// <summary>
        /// Lowest total first, ties by team number. Enumerable.First throws when no team is left,
        /// so callers ask only while finalTeamsGone is below the team count.
        /// </summary>
        public int GetNextFinalAnswer()
        {
            return teams.Where(x => !x.FinalWagerResolved).ToList().OrderBy(x => x.GetTotalScore()).ThenBy(a => a.TeamNumber).ToList().First().TeamNumber;
        }

        /// <summary>
        /// Marks the board as finished so that nextTeam takes the final-round branch.
        /// </summary>
        public void SkipToFinal()
        {
            this.QuestionsDone = TotalQuestions;
            AdvancePhase((int)Phase.nextTeam);
        }
        #endregion

        #region Answer Displaying on board
        /// <summary>
        /// Shows the selected tile's answer image on the host preview, or hides it.
        /// </summary>
        void SetAnswerPreview(bool value)
        {
            if (value)
            {
                answerPreview.gameObject.SetActive(true);
                Texture2D singleTexture = currentPiece.answerTexture;
                answerPreview.sprite = Sprite.Create(singleTexture, new Rect(0, 0, singleTexture.width, singleTexture.height), new Vector2(0.5f, 0.5f), 100);
                Resources.UnloadUnusedAssets();
            }
            else
            {
                answerPreview.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Final-round preview: renders the page after the final question at 1024x1024 and shows it
        /// to the host.
        /// </summary>
        void SetAnswerPreview()
        {
            answerPreview.gameObject.SetActive(true);
            Texture2D singleTexture = pdfRenderer.RenderPageToTexture(PdfDocument.GetPage(finalQuestionPageIndex + 1), 1024, 1024);
            answerPreview.sprite = Sprite.Create(singleTexture, new Rect(0, 0, singleTexture.width, singleTexture.height), new Vector2(0.5f, 0.5f), 100);
            Resources.UnloadUnusedAssets();
        }
        #endregion
        public int GetFinalQuestionIndex()
        {
            return finalQuestionPageIndex;
        }

        #region Overrides for Base Class
        /// <summary>
        /// Timer expiry per phase: read time opens ring-in; ring-in time shows the answer button
        /// and, under strict ring-ins, closes answering; answer time only plays a sound. Final time
        /// ends the music and moves to wager.
        /// </summary>
        public override void TimeOver()
        {
            switch (gamePhase)
            {
                case (int)Phase.readQuestion:
                    AdvancePhase();
                    break;
                case (int)Phase.ringIn:
                    // The buzzer sound plays only if ring-in time was left when this question's
                    // ring-in began.
                    if (ringInTimer > 0)
                    {
                        playSound.PlayClip(playSound.ringInTimerOverClip);
                    }
                    if (JeoGameData.Instance.strictRingIns)
                    {
                        PollingOpen(false);
                    }
                    answerButton.gameObject.SetActive(true);
                    break;
                case (int)Phase.answer:
                    playSound.PlayClip(playSound.answerTimerOverClip);
                    break;
                case (int)Phase.finalQuestion:
                    //end of final music
                    if (_isPlayerOtherClip)
                    {
                        StartCoroutine(Soundboard.SoundboardPlayPanel.Instance.StartFade(1f, 0f));
                    }
                    AdvancePhase();
                    break;
            }
        }

        /// <summary>
        /// Player ring-in: in test mode it goes to TestRingIn. Otherwise, blocked ring-ins are
        /// ignored without a penalty, unlike the team overload. An accepted one shows the player's
        /// name on the team's plate before ringing in the team.
        /// </summary>
        public override void RingInTeam(PlayerClass thisPlayer)
        {
            if (gamePhase == (int)Phase.testRingIns)
            {
                TestRingIn(thisPlayer);
                return;
            }
            int thisTeam = thisPlayer.playerTeam;
            if (Play.PlayTimer.Instance.timerPaused || answerRevealed || ringinInProgess)
            {
                return;
            }
            playAreaScores[thisTeam].teamName.ChangeLabel(thisPlayer.GetDisplayName());
            playAreaScores[thisTeam].playerNamePlate.gameObject.SetActive(true);
            RingInTeam(thisPlayer.team);
        }
        /// <summary>
        /// Control-screen click on a team: a ring-in during an open ring-in for a ready team or
        /// during a test, a final judgment during finalAnswer, or a change of control during
        /// pickQuestion; other phases ignore it.
        /// </summary>
        public override void ControlScreenRing(int teamIndex)
        {
            if (Instance.GamePhase == (int)Phase.ringIn && (Instance.teams[teamIndex].RingInState == 0)||Instance.GamePhase==(int)Phase.testRingIns)
            {
                Instance.RingInTeam(Instance.teams[teamIndex]);
            }
            else if (Instance.GamePhase == (int)Phase.finalAnswer)
            {
                Instance.HandleTeamFinalAnswer(teamIndex);
            }
            else if(Instance.GamePhase==(int)Phase.pickQuestion)
            {
                Instance.MakeActiveTeam(teamIndex, false);
            }
        }
        /// <summary>
        /// Team ring-in. A buzz while the timer is paused, after the reveal or during another
        /// ring-in earns a penalty. Otherwise the team is locked in as ringing (state 2) and the
        /// timer stops while PlayTimer runs the ring delay; RingInTeamAfterWait completes the
        /// ring-in.
        /// </summary>
        public override void RingInTeam(TeamClass thisTeam, bool fromControl = false)
        {
            if (gamePhase == (int)Phase.testRingIns)
            {
                TestRingIn(thisTeam);
                return;
            }
            int thisTeamIndex = thisTeam.TeamNumber;
            if (thisTeamIndex >= numberOfTeams)
            {
                return;
            }
            if (Play.PlayTimer.Instance.timerPaused || answerRevealed || ringinInProgess)
            {
                thisTeam.SetPenalty();

                return;
            }
            ringinInProgess = true;
            NextButtonActivate(false);
            Play.PlayTimer.Instance.SetTimerDisplayStatus();
            TimerOn = false;
            playSound.PlayClip(playSound.buzzClip[thisTeamIndex]);
            playAreaScores[thisTeamIndex].glow.StartBlink();
            thisTeam.RingInState = 2;
            Play.PlayTimer.Instance.WaitForRingDelay(thisTeam);
        }
        /// <summary>
        /// Each player can test only once per test session. The team call below takes the test
        /// branch of RingInTeam and ends in TestRingIn(TeamClass).
        /// </summary>
        public void TestRingIn(PlayerClass thisPlayer)
        {
            if (thisPlayer.testRing)
            {
                return;
            }
            int thisTeam = thisPlayer.playerTeam;
            thisPlayer.testRing = true;

            playAreaScores[thisTeam].teamName.ChangeLabel(thisPlayer.GetDisplayName());
            playAreaScores[thisTeam].playerNamePlate.gameObject.SetActive(true);
            RingInTeam(thisPlayer.team);
        }
        /// <summary>
        /// Test feedback only: a buzz sound and a blinking box, with no change to state or score.
        /// </summary>
        public void TestRingIn(TeamClass thisTeam)
        {
            int thisTeamIndex = thisTeam.TeamNumber;
            if (thisTeamIndex >= numberOfTeams)
            {
                return;
            }
            playSound.PlayClip(playSound.buzzClip[thisTeamIndex]);
            playAreaScores[thisTeamIndex].glow.StartBlink();
        }
        /// <summary>
        /// Stores the remaining ring-in time so a reopened ring-in resumes from it, puts every team
        /// not yet marked answered (state 3) on standby and moves to the answer phase.
        /// ringinInProgess is cleared only after that phase has started.
        /// </summary>
        public override void RingInTeamAfterWait(TeamClass thisTeam)
        {
            int thisTeamIndex = thisTeam.TeamNumber;
            ringInTimer = Play.PlayTimer.Instance.CurrentTimer;
            for (int i = 0; i < teams.Count; i++)
            {
                if (playAreaScores[i] != null)
                {
                    if (teams[i].RingInState != 3)
                    {
                        SetTeamRingIn(i, false, standbyColor);
                    }
                }
            }
            SetTeamRingIn(thisTeamIndex, true, ringInColor);
            activeTeam = thisTeamIndex;
            AdvancePhase((int)Phase.answer);
            ringinInProgess = false;
            cancelRingInButton.SetActive(true);
        }
        /// <summary>
        /// Overlay color and ring-in flag always change together for one play area.
        /// </summary>
        public void SetTeamRingIn(int team, bool ringIn, Color overlayColor)
        {
            playAreaScores[team].scoreOverlay.ChangeBothColor(overlayColor);
            playAreaScores[team].SetRingIn(ringIn);
        }
        /// <summary>
        /// A normal answer counts only when the active team is still ringing (state 2): it scores,
        /// takes control and reveals the answer. A bonus answer scores and advances to reveal. A
        /// final answer records a positive sign and shows the wager field for the host to enter the
        /// amount.
        /// </summary>
        public void CorrectAnswer()
        {
            Play.PlayTimer.Instance.SetTimerDisplayStatus();
            playSound.PlayClip(playSound.activeTheme.GetNextCorrect());
            if (this.GamePhase == (int)Phase.answer && (teams[activeTeam].RingInState == 2))
            {
                teams[activeTeam].RingInState = 3;
                controlTeam = activeTeam;
                UpdateScore(activeTeam, this.currentPoints);
                TimerOn = false;
                RevealAnswer();
            }
            else if (this.GamePhase == (int)Phase.bonusAnswer)
            {
                UpdateScore(activeTeam, this.currentPoints);
                teams[activeTeam].RingInState = 3;
                AdvancePhase();
            }
            else if (this.GamePhase == (int)Phase.finalAnswer)// final round
            {
                finalAnswerCorrect = 1;
                WagerField.SetActive(true);
                WagerField.GetComponent<InputField>().text = "-";
            }
            // Shared cleanup; ResolveRingIn keeps the wager field only during finalAnswer, so a
            // normal question loses it here.
            ResolveRingIn();
        }
        /// <summary>
        /// Hides yes/no first so a second judgment cannot be made, then runs the logic as a
        /// coroutine, also stored on the audio manager.
        /// </summary>
        public void WrongAnswer()
        {
            playSound.PlayClip(playSound.activeTheme.GetNextIncorrect());
            playSound.routine = WrongAnswerLogic;
            yesButton.SetActive(false);
            noButton.SetActive(false);
            StartCoroutine(WrongAnswerLogic());
        }
        /// <summary>
        /// Deducts the points and keeps the team out of further ring-ins for this question. When
        /// every team has missed, the timer stops and the host gets the answer button. Otherwise a
        /// bonus advances to its reveal and a normal question reopens ring-in: with 3 teams, misses
        /// 1 and 2 reopen it and miss 3 ends it.
        /// </summary>
        public IEnumerator WrongAnswerLogic()
        {
            if (this.GamePhase == (int)Phase.answer && (teams[activeTeam].RingInState == 2) || this.GamePhase == (int)Phase.bonusAnswer)
            {
                teams[activeTeam].SetPlayersCanAnswer(false);
                teams[activeTeam].RingInState = 3;
                SetTeamRingIn(activeTeam, false, wrongColor);
                SetOverlays();
                UpdateScore(activeTeam, -this.CurrentPoints);
                // Connected games count misses against the team list and offline ones against
                // numberOfTeams; both branches act the same otherwise.
                if (Play.StateManager.ContainsState(Play.State.Connected))
                {
                    wrongAnswers++;
                    if (wrongAnswers >= teams.Count)
                    {
                        TimerOn = false;
                        Play.PlayTimer.Instance.SetTimerDisplayStatus(false, false, false, "Ring-In");
                        answerButton.SetActive(true);
                    }
                    else
                    {
                        if (GamePhase == (int)Phase.bonusAnswer)
                        {
                            AdvancePhase();
                        }
                        else
                        {
                            AdvancePhase((int)Phase.ringIn);

                            // If ring-in time was already used up, the answer button appears at
                            // once, since no timer expiry will follow.
                            if (Play.PlayTimer.Instance.CurrentTimer <= 0)
                            {
                                answerButton.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    wrongAnswers++;
                    if (wrongAnswers >= numberOfTeams)
                    {
                        TimerOn = false;
                        Play.PlayTimer.Instance.SetTimerDisplayStatus(false, false, false, "Ring-In");
                        answerButton.SetActive(true);
                    }
                    else
                    {
                        if (GamePhase == (int)Phase.bonusAnswer)
                        {
                            AdvancePhase();
                        }
                        else
                        {
                            AdvancePhase((int)Phase.ringIn);

                            if (Play.PlayTimer.Instance.CurrentTimer <= 0)
                            {
                                answerButton.SetActive(true);
                            }
                        }
                    }
                }

            }

            else if (this.GamePhase == (int)Phase.finalAnswer)// final round
            {
                // Records a negative sign for the final wager and shows the field for the amount.
                finalAnswerCorrect = -1;
                WagerField.SetActive(true);
                WagerField.GetComponent<InputField>().text = "-";
            }
            ResolveRingIn();
            yield return null;
        }
        /// <summary>
        /// Undoes the current ring-in: the team returns to ready (state 0) and may buzz again,
        /// ring-in reopens with the stored remaining time, and overlays go neutral except for teams
        /// already marked answered.
        /// </summary>
        public void CancelRingIn()
        {
            teams[activeTeam].RingInState = 0;
            AdvancePhase((int)Phase.ringIn);
            ResolveRingIn();
            for (int i = 0; i < teams.Count; i++)
            {

                if (playAreaScores[i].scoreOverlay != null)
                {
                    if (teams[i].RingInState != 3)
                    {
                        SetTeamRingIn(i, false, neutralColor);
                    }
                }
            }
        }
        /// <summary>
        /// Common cleanup after any judgment or cancel: hides the wager field outside the final,
        /// unpauses the timer and stops glows. It also hides yes/no and cancel and restores team
        /// names on the plates.
        /// </summary>
        public void ResolveRingIn()
        {
            if (WagerField.activeSelf && GamePhase != (int)Phase.finalAnswer)
            {
                WagerField.SetActive(false);
            }
            Play.PlayTimer.Instance.UnpauseTimer();
            for (int i = 0; i < playAreaScores.Length; i++)
            {
                if (playAreaScores[i].glow != null)
                {
                    playAreaScores[i].glow.DisableGlow();
                }
            }
            yesButton.SetActive(false);
            noButton.SetActive(false);
            ResetTeamNameplates();
            cancelRingInButton.SetActive(false);
        }
        /// <summary>
        /// Puts team names back on active plates and hides the player name plates that ring-ins
        /// showed.
        /// </summary>
        public void ResetTeamNameplates()
        {
            foreach (PlayAreaScoreScript p in playAreaScores)
            {
                if (p.teamName.gameObject != null)
                {
                    if (p.gameObject.activeSelf)
                    {
                        p.teamName.ChangeLabel(teams[p.teamNumber].TeamName);
                    }
                }
                if (p.playerNamePlate.gameObject != null)
                {
                    if (p.playerNamePlate.gameObject.activeSelf)
                    {
                        p.playerNamePlate.gameObject.SetActive(false);
                    }
                }
            }
        }
        /// <summary>
        /// Any points of zero or less are recorded as a wrong answer. The answer is logged against
        /// the tile index, or -1 once QuestionsDone has reached the total.
        /// </summary>
        public void UpdateScore(int team, int points)
        {
            TeamClass thisTeam = teams[team];
            thisTeam.Score += points;
            AnswerResult result;
            if (points > 0)
            {
                result = AnswerResult.Right;
            }
            else
            {
                result = AnswerResult.Wrong;
            }
            if (QuestionsDone >= TotalQuestions)
            {
                //final
                thisTeam.SetAnswer(-1, result);
            }
            else
            {
                thisTeam.SetAnswer(currentPiece.actualIndex, result);
            }
            playAreaScores[thisTeam.TeamNumber].teamScore.ChangeLabel(thisTeam.Score.ToString());
        }
        /// <summary>
        /// Refreshes the score label after the base class changes the score.
        /// </summary>
        public override void ReplaceScore(int team, int points)
        {
            base.ReplaceScore(team, points);
            playAreaScores[team].teamScore.ChangeLabel(teams[team].Score.ToString());
        }

        #endregion

        #region Reveals
        /// <summary>
        /// Closes answering, swaps the tile's image for its answer and marks the question revealed,
        /// which blocks further ring-ins.
        /// </summary>
        void RevealAnswer()
        {
            PollingOpen(false);
            TimerOn = false;
            boardButton.gameObject.SetActive(true);
           
            Play.StateManager.PushState(Play.State.ShowAnswer);
            CheckForInfoSlide();
            this.tempTexture = currentPiece.answerTexture;
            currentPiece.questionImage.sprite = Sprite.Create(this.tempTexture, new Rect(0, 0, this.tempTexture.width, this.tempTexture.height), new Vector2(0.5f, 0.5f), 100);
            answerRevealed = true;
        }
        void CheckForInfoSlide()
        {
            if (currentQuestion.connectedInfoPage != null)
            {
                Play.StateManager.PushState(Play.State.InfoScreenAvailable);
            }
        }
        void RevealBonusQuestion()
        {
            wagerImage.SetActive(false);
        }
        #endregion

        #region User/Timer Input
        /// <summary>
        /// Host "Next" button, dispatched by phase. The specific final-round checks come before the
        /// generic main-round test, because nextTeam (6) is also below finalCategory (8).
        /// </summary>
        public void Pass() // triggered with button
        {
            // After the last question this closes every category and shows the final card.
            if (gamePhase == (int)Phase.nextTeam)
            {
                for (int i = 0; i < boardObject.categories.Length; i++)
                {
                    if (boardObject.categories != null)
                    {
                        boardObject.categories[i].Deactivate();
                    }
                }
                FinalCard.SetCardText("Final Question", 1);
                FinalCard.Activate(true);
                _showCategoryButton.gameObject.SetActive(true);
                AdvancePhase((int)Phase.finalCard);
              
            }
            else if (gamePhase == (int)Phase.finalCard)
            {
               AdvancePhase((int)Phase.finalCardShown);
            }
            else if (gamePhase == (int)Phase.finalCardShown)
            {
                AdvancePhase((int)Phase.finalCategory);
            }
            else if (gamePhase == (int)Phase.finalQuestion)
            {
                //advance to final answer
                playSound.player.loop = true;
                // The built-in final music starts only if the soundboard is not already playing;
                // TimeOver later fades whichever one was used.
                _isPlayerOtherClip=Soundboard.SoundboardPlayPanel.Instance.IsPlaying();
                if (!_isPlayerOtherClip)
                {
                    playSound.PlayClip(playSound.finalClip);
                }
                Play.PlayTimer.Instance.StartTimer(true, false, true, "Final");
                Play.PlayTimer.Instance.CurrentTimer = JeoGameData.Instance.Timers[(int)JeoTimers.final];
                this.TimerOn = true;
                NextButtonActivate(false);
            }
            else if (gamePhase < (int)Phase.finalCategory)
            {
                if (this.answerRevealed)
                {
                    NextButtonActivate(false);
                    AdvancePhase((int)Phase.returnToBoard);
                }
                else
                {
                    RevealAnswer();
                }
            }
            else if (gamePhase == (int)Phase.wager)
            {
                Play.PlayTimer.Instance.SetTimerDisplayStatus();
                controlTeam = 0;
                ClearOverlays();
                AdvancePhase();
            }
            else if (gamePhase > (int)Phase.wager && gamePhase <= (int)Phase.gameOver)
            {
                ShowFinalAnswer();
                NextButtonActivate(false);
            }
            else if(gamePhase == (int)Phase.bonusAnswer)
            {
                SetAnswerPreview(true);
                yesButton.SetActive(true);
                noButton.SetActive(true);
                Play.PlayTimer.Instance.CurrentTimer = JeoGameData.Instance.Timers[(int)JeoTimers.bonus];
                Play.PlayTimer.Instance.StartTimer(true, false, true, "Bonus");
                Play.PlayTimer.Instance.timerBar.GetComponent<Image>().color = Color.green;
                this.TimerOn = true;
                NextButtonActivate(false);
            }
            else
            {
                NextButtonActivate(false);
                AdvancePhase();
            }
        }

        public FinalCardScript GetFinalCard()
        {
            return FinalCard;
        }

        /// <summary>
        /// Shows the final category name on the card with its category background and offers the
        /// button to move on to the question.
        /// </summary>
        void ShowFinalCategory()
        {
            _finalCategoryTips.gameObject.SetActive(true);
            FinalCard.SetCardText(JeoGameData.Instance.finalCategoryName, 0);
            FinalCard.finalImage.sprite = FinalCard.finalCategoryBackground;
            FinalCard.Activate(true);
            _showQuestionButton.gameObject.SetActive(true);
        }
        /// <summary>
        /// Renders the final question page onto the card and leaves it not Activated, which
        /// HandleTeamFinalAnswer checks to show the answer button. Pages taller than 700 hide the
        /// card object, and the host preview shows the answer page.
        /// </summary>
        void ShowFinalQuestion()
        {
            _finalCategoryTips.gameObject.SetActive(false);
            FinalCard.SetCardText(string.Empty, 2);
            Texture2D finalQuestionFile = pdfRenderer.RenderPageToTexture(PdfDocument.GetPage(finalQuestionPageIndex));

            FinalCard.SetCardImage(finalQuestionFile);

            FinalCard.Activate(true);

            FinalCard.Activated = false;
            Play.StateManager.PushState(Play.State.ForceActions);
            if (PdfDocument.GetPageHeight(finalQuestionPageIndex) > 700)
            {
                FinalCard.gameObject.SetActive(false);
            }
            SetAnswerPreview();
            Play.PlayTimer.Instance.timerBar.GetComponent<Image>().color = Color.green;
        }
        /// <summary>
        /// Marks the card Activated and replaces its image with the answer page. The ending buttons
        /// appear only if scores are already resolved.
        /// </summary>
        void ShowFinalAnswer()
        {
            FinalCard.Activated = true;
            Play.StateManager.PushState(Play.State.ShowAnswer);
            Play.StateManager.PushState(Play.State.ForceActions);
            if (Play.StateManager.ContainsState(Play.State.FinalScoreResolved))
            {
                endingButtons.gameObject.SetActive(true);
            }
            FinalCard.SetCardText("", 2);
            Texture2D finalQuestionFile = pdfRenderer.RenderPageToTexture(PdfDocument.GetPage(finalQuestionPageIndex + 1));
            FinalCard.SetCardImage(finalQuestionFile);
            FinalCard.Activate(true);
            if (PdfDocument.GetPageHeight(finalQuestionPageIndex) > 700)
            {
                FinalCard.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Also moves keyboard focus to the button when it appears, unless the event system is
        /// already changing the selection.
        /// </summary>
        void NextButtonActivate(bool activate, string text = "Next")
        {
            nextButton.SetActive(activate);
            nextButton.GetComponentInChildren<TextMeshProUGUI>().text = text;
            if (activate)
            {
                if (!EventSystem.current.alreadySelecting)
                    EventSystem.current.SetSelectedGameObject(nextButton.gameObject);
            }
        }
        /// <summary>
        /// Replaces the team list in ascending order by total and then name, so list position no
        /// longer equals TeamNumber; ShowCongrats reads the last entry as the leader.
        /// </summary>
        void SortTeams()
        {
            teams = teams.OrderBy(x => x.GetTotalScore()).ThenBy(a => a.TeamName).ToList();
            foreach (TeamClass t in teams)
            {
                Debug.Log(t.TeamName);
            }
        }
        /// <summary>
        /// Does nothing while the manual button is hidden, so a stale call cannot advance the phase
        /// twice.
        /// </summary>
        public void Manual()
        {
            if (!manualButton.activeSelf)
            {
                return;
            }
            AdvancePhase();
            manualButton.SetActive(false);
        }
        public void UpdateWager(int value)
        {
            this.currentPoints = value;
        }
        /// <summary>
        /// Outside the phase range wager..finalCard (10–20), the value becomes the stake and the
        /// phase advances. Inside it, the control team gains or loses the stake by the stored sign,
        /// e.g. a 300 wager gives +300 when correct and -300 when wrong. The result is false in
        /// both cases.
        /// </summary>
        public bool ResolveWager(int value)
        {
            if (this.GamePhase < (int)Phase.wager || this.GamePhase > (int)Phase.finalCard)
            {
                this.currentPoints = value;
                AdvancePhase();
                return false;
            }
            else
            {
                currentPoints = value;
                UpdateScore(controlTeam, currentPoints * finalAnswerCorrect);
                return false;
            }
        }
        #endregion

        #region Public Properties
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

        #endregion

        #region Final
        /// <summary>
        /// Calls are refused while another team is being judged. A team not yet judged is marked
        /// resolved, takes control, gets the ring-in look and buzz, and yes/no appear. While the
        /// card is not Activated, the host also gets the answer button.
        /// </summary>
        public void HandleTeamFinalAnswer(int teamNumber)
        {
            if (resolvingFinal == true)
            {
                return;
            }
            if (FinalCard.Activated == false)
            {
                answerButton.SetActive(true);
            }
           
            if (teams[teamNumber].FinalWagerResolved == false)
            {
                resolvingFinal = true;
                topInstructionText.gameObject.SetActive(false);
                teams[teamNumber].FinalWagerResolved = true;
                controlTeam=teamNumber;
                ChangeControlDots();
                playAreaScores[controlTeam].SetActiveTeamDisplay(true);
                yesButton.SetActive(true);
                noButton.SetActive(true);

                for (int i = 0; i < playAreaScores.Length; i++)
                {
                    if (playAreaScores[i].scoreOverlay != null)
                    {
                        SetTeamRingIn(i, false, standbyColor);
                    }
                }
                SetTeamRingIn(teams[controlTeam].TeamNumber, true, ringInColor);

                playSound.PlayClip(playSound.buzzClip[teams[controlTeam].TeamNumber]);
                playAreaScores[teams[controlTeam].TeamNumber].glow.StartBlink();
            }
        }
        #endregion

        #region Board Setup
        /// <summary>
        /// Each press moves one intro step. With 3 teams, presses 1–3 show each team's logo, press
        /// 4 restores the saved logo and reveals the board, press 5 draws a random team, and any
        /// later press acts as Pass. The logo is saved on the first press.
        /// </summary>
        public void NextScreen() //advances page, triggered by button
        {
            if (introState == 0)
            {
                logoSprite = boardOverlay.sprite;
            }
            introState++;
            
            if (introState <= JeoGameData.Instance.numberOfTeams) //go through each team's names
            {
                playSound.PlayClip(playSound.teamIntroClip[introState - 1]);
                if (GeneralGameData.Instance.customTeamLogo && GeneralGameData.Instance.TeamImages[introState - 1] != null) //custom image
                {
                    ChangeIntroImage(JeoGameData.Instance.TeamImages[introState - 1]);
                    Play.StateManager.PopState(Play.State.BuiltInTeamLogo);
                }
                else //default image
                {
                    ((JeoThemeSetter)PlayThemeSetter.Instance).teamLogoObject.SetTeam(introState-1);
                    _introTeamButton.gameObject.SetActive(true);
                    Play.StateManager.PushState(Play.State.BuiltInTeamLogo);
                }
                // The logo state is pushed again before every team except the last; the last
                // team's step shows the board button instead.
                if (introState < JeoGameData.Instance.numberOfTeams)
                {
                    Play.StateManager.PushState(Play.State.GameLogo);
                }
                else
                {
                    boardButton.gameObject.SetActive(true);
                    _introTeamButton.gameObject.SetActive(false);
                }
            }

            else if (introState == (JeoGameData.Instance.numberOfTeams + 1)) //show board
            {
                Play.StateManager.PopState(Play.State.BuiltInTeamLogo);
                boardOverlay.sprite = logoSprite;
                BoardIntro();
            }
            else if (introState == (JeoGameData.Instance.numberOfTeams + 2))
            {
                RandomTeam();
            }
            else
            {
                Pass();
            }
        }

        /// <summary>
        /// The dropdown index is shifted down one, so the prompt entry (0) becomes -1 and does
        /// nothing; a real choice moves intro on one step and starts the game.
        /// </summary>
        public void TeamSelectDropDown(int value) // accounts for no selection, random selection or select selection
        {
            value--;
            if (value < 0)
            {
             
            }
            else
            {
                introState++;
                NextButtonActivate(false);
                startingTeamDropdown.gameObject.SetActive(false);
                if (lastTeam >= numberOfTeams)
                {
                    RandomTeam();
                }
                else
                {
                    ChooseStartingTeam(value);
                   
                }
            }
        }
        /// <summary>
        /// Re-rolls the draw length, then runs the RandomizeTeam coroutine once the current sound
        /// finishes.
        /// </summary>
        public void RandomTeam() //custom starting team is random
        {
            teamRandomizationGoal = UnityEngine.Random.Range(teamRandomizationGoal - 1, teamRandomizationGoal + 1);
            playSound.routine = RandomizeTeam;
            StartCoroutine(playSound.WaitForSound(playSound.routine));
            NextButtonActivate(false);
            startingTeamDropdown.gameObject.SetActive(false);
        }
        /// <summary>
        /// Sets introState to teams+1 so a direct call, as from StartGameOnline, leaves NextScreen
        /// on the same step as pressing through the intros.
        /// </summary>
        public void BoardIntro() // introduces board for the first time after teams
        {
            if (JeoGameData.Instance.TitleImage != null)
            {
                ChangeIntroImage(JeoGameData.Instance.TitleImage);
            }
            introState = JeoGameData.Instance.numberOfTeams + 1;
            Play.StateManager.PopState(Play.State.GameLogo);
            _introTeamButton.gameObject.SetActive(false);
            Resources.UnloadUnusedAssets();
            SetupBoard();
            Play.StateManager.PushState(Play.State.BoardActive);
            NextButtonActivate(false);
            startingTeamDropdown.gameObject.SetActive(true);
            playSound.PlayClip(playSound.openingClip);
            _boardIntroTips.gameObject.SetActive(true);
        }
        /// <summary>
        /// Draws a team, waits randomizationWaitTime and repeats until the count reaches the goal;
        /// with a goal of 10 that is 10 draws 0.2 s apart before the last team drawn starts. Each
        /// repeat is a nested coroutine.
        /// </summary>
        IEnumerator RandomizeTeam() // triggered by playSound event, rerandomizes starting team
        {
            teamRandomizationCount++;
            lastTeam = RandomizeTeam(lastTeam);
            if (teamRandomizationCount < teamRandomizationGoal)
            {
                yield return new WaitForSeconds(randomizationWaitTime);
                yield return StartCoroutine(RandomizeTeam());
            }
            else
            {
                ChooseStartingTeam(lastTeam);
            }
        }
        #region Change intro image
        /// <summary>
        /// Loads the image from a local file URL into the board overlay through a coroutine.
        /// </summary>
        void ChangeIntroImage(string path)
        {
            string preamble = "file://";
            string fullPath = preamble + path;
            StartCoroutine(Utility.AssignTextureFromPathToObject(fullPath, boardOverlay));
        }
        void ChangeIntroImage(Texture2D thisTexture)
        {
            boardOverlay.sprite = Sprite.Create(thisTexture, new Rect(0, 0, thisTexture.width, thisTexture.height), new Vector2(0.5f, 0.5f), 100);
            Resources.UnloadUnusedAssets();
        }
        #endregion
        #region Board Setup
        /// <summary>
        /// Board tiles are rows of categories. Each tile uses index i * maxColumns + j and the PDF
        /// pages i * 11 + 1 + j * 2 (question) and the one after (answer); e.g. i = 1, j = 2 gives
        /// index 7 and pages 16 and 17. Column scores come from columnScores[j], and unused columns
        /// and rows are deactivated.
        /// </summary>
        public void SetupBoard()
        {
            boardObject.SetLayout(!JeoGameData.Instance.verticalBoard);
            int pageSquareIndex;
            for (int i = 0; i < (JeoGameData.Instance.currentRows); i++)
            {
                for (int j = 0; j < (JeoGameData.Instance.currentColumns); j++)
                {
                    int actualIndex = i * maxColumns + j;
                    PDFRenderer pdfRendererThread = new PDFRenderer();
                    pageSquareIndex = i * 11 + 1 + j * 2; //11 pages per category
                    Texture2D pdfBackground = pdfRendererThread.RenderPageToTexture(pdfDocument.GetPage(pageSquareIndex), 1024, 1024);
                    Texture2D answerBackground = pdfRendererThread.RenderPageToTexture(pdfDocument.GetPage(pageSquareIndex + 1), 1024, 1024);
                    boardObject.categories[i].SetButtons(pdfBackground, answerBackground, JeoGameData.Instance.columnScores[j], j, actualIndex,pdfDocument.GetPageHeight(pageSquareIndex));
                   
                }
                if (JeoGameData.Instance.currentColumns < maxColumns)
                {
                    for (int k = JeoGameData.Instance.currentColumns; k < maxColumns; k++)
                    {
                        boardObject.categories[i].DeactivateButton(k);
                    }
                }
                boardObject.categories[i].SetCategory(JeoGameData.Instance.categoryNames[i], i);
            }
            if (JeoGameData.Instance.currentRows < maxRows)
            {
                for (int k = JeoGameData.Instance.currentRows; k < maxRows; k++)
                {
                    boardObject.categories[k].DeactivateRow();
                }
            }

            playSound.PlayClip(playSound.boardRevealClip);

            StartCoroutine(DisableLayoutGroups());
        }
        /// <summary>
        /// Waits until the end of the frame so the layout groups have placed the tiles, then
        /// disables them; later tile changes no longer move the board.
        /// </summary>
        IEnumerator DisableLayoutGroups()
        {
            yield return new WaitForEndOfFrame();
            boardObject.categories[0].boardSize.GetComponent<HorizontalOrVerticalLayoutGroup>().enabled = false;
            foreach (JeoCategoryScript c in this.boardObject.categories)
            {
                c.SetLayoutGroup(false);
            }

            yield return null;
        }
        #endregion
        /// <summary>
        /// Looks only at answers tagged question 0 and takes them oldest first. The first player
        /// allowed to answer rings in and ends the scan; in test mode, untested players found
        /// before that are tested.
        /// </summary>
        public override void SetPlayerAnswers(ActionQuiz.ResponseObjects.Answers playerAnswers)
        {
            List<ActionQuiz.ResponseObjects.Answer> answersForQuestion = playerAnswers.AnswerInfos.Where(item => item.question_no == 0).ToList();
            answersForQuestion = answersForQuestion.OrderBy(item => item.created_at).ToList();
            for (int i = 0; i < answersForQuestion.Count; i++)
            {
                PlayerClass player = players.Find(p => p.playerID == answersForQuestion[i].player_id);
                if (player == null)
                {
                    continue;
                }
                if (player.CanAnswer() == true)
                {
                    RingInTeam(player);
                    break;
                }
                else if (gamePhase == (int)Phase.testRingIns && player.testRing == false)
                {
                    TestRingIn(player);
                }
            }
        }
        #endregion

        #region Online Meta Functions
        /// <summary>
        /// Online, a read time of 0 is raised to 1, and the start is refused with a message while
        /// no player has joined. Teams are then matched to server teams and the room is marked
        /// started and closed. Both modes then leave the room-code screen for the board.
        /// </summary>
        public void StartGameOnline(bool intro = false)
        {
            if (Play.StateManager.ContainsState(Play.State.Connected))
            {
                if (JeoGameData.Instance.Timers[(int)JeoTimers.read] == 0)
                {
                    JeoGameData.Instance.Timers[(int)JeoTimers.read] = 1;
                }
                Debug.Log(JeoGameData.Instance.Timers[(int)JeoTimers.read]);
                if (webMethods.lastPlayerResponse.PlayerInfos.Length < 1)
                {
                    webMethods._messageLog.DisplayMessage("No players connected yet. Wait for more players.", true);
                    return;
                }
                SetupTeams();
                webMethods.addingPlayers = false;
                gameRoom.started_at = System.DateTime.Now.ToString("o");
                gameRoom.game_data.question_open = false;
                webMethods.UpdateRoomInfo(gameRoom);
            }

            if (intro)
            {
                BoardIntro();
            }

            Play.StateManager.PopState(Play.State.RoomCode);
            ChangeState(Play.State.BoardActive);
        }
        /// <summary>
        /// Offline play only pushes the Offline state; no room is created.
        /// </summary>
        public override void StartOffline()
        {
            Play.StateManager.PushState(Play.State.Offline);
        }
        //connects online to a newly created room
        public override void ConnectedToServer(ActionQuiz.ResponseObjects.Room thisRoom, bool newRoom)
        {
            JeoGameData.Instance.teamRingInActive = false;
            foreach (TeamClass t in teams)
            {
                t.ClearPlayers();
            }
            players.Clear();
            base.ConnectedToServer(thisRoom, newRoom);
                if (newRoom == true)
                {
                    for (int i = 0; i < teams.Count; i++)
                    {
                        webMethods.CreateTeam(teams[i].TeamName, i);
                    }
                }
        }
        /// <summary>
        /// Rebuilds team membership from each player's team index and copies each server team's ID
        /// by name; First throws if a team name has no match in the room.
        /// </summary>
        void SetupTeams()
        {
            foreach (TeamClass t in teams)
            {
                t.ClearPlayers();
            }

            foreach (PlayerClass p in players)
            {
                int playerTeam = p.playerTeam;
                p.AssignTeam(teams[playerTeam]);
            }
            foreach (TeamClass team in teams)
            {
                ActionQuiz.ResponseObjects.Team thisTeam = gameRoom.teams.First(selected => selected.name == team.TeamName);
                team.teamID = thisTeam.id;
            }
        }
        /// <summary>
        /// Each frame checks buzzers only for ready teams during ring-in, or for every team during
        /// a test. It loads newly reported players and maps +/= and -/_ to yes and no. GetKey fires
        /// on every frame the key is held while the button stays active.
        /// </summary>
        private void Update()
        {
            foreach (TeamClass t in teams)
            {
                if (GamePhase == (int)Phase.ringIn && t.RingInState == 0 || GamePhase == (int)Phase.testRingIns)
                    t.CheckRingIn();
            }

            #region get new players
            if (webMethods.newPlayerResponse == true)
            {
                CreatePlayers(webMethods.lastPlayerResponse);
            }

            if (yesButton.gameObject.activeInHierarchy)
            {
                if (Input.GetKey(KeyCode.Equals) || Input.GetKey(KeyCode.Plus) || Input.GetKey(KeyCode.KeypadPlus))
                {
                    yesButton.GetComponent<AnswerButtonScript>().Yes();
                }
            }
            if (noButton.gameObject.activeInHierarchy)
            {
                if (Input.GetKey(KeyCode.Minus) || Input.GetKey(KeyCode.Underscore) || Input.GetKey(KeyCode.KeypadMinus))
                {
                    noButton.GetComponent<AnswerButtonScript>().No();
                }
            }
            #endregion
        }
        /// <summary>
        /// While connected, every state change also refreshes player counts on the server.
        /// </summary>
        public override void ChangeState(Play.State newState)
        {
            if (Play.StateManager.ContainsState(Play.State.Connected))
            {
                StartCoroutine(webMethods.CheckPlayersCount(true));
            }
            base.ChangeState(newState);
        }
        /// <summary>
        /// Moves one step through the pregame, question, answer and lock-in chain; a paused game is
        /// unpaused and advanced again, and states without a next step only log a warning.
        /// </summary>
        public void AdvanceState()
        {
            switch (CurrentState)
            {
                case Play.State.Default:
                    Debug.LogWarning("Game is in improper state - none");
                    break;
                case Play.State.Pregame:
                    ChangeState(Play.State.Connected);
                    break;
                case Play.State.Connected:
                    ChangeState(Play.State.Question);
                    break;
                case Play.State.Offline:
                    ChangeState(Play.State.Question);
                    break;
                case Play.State.Paused:
                    Debug.LogWarning("Trying to advance while game is paused, unpausing and advancing again.");
                    Play.StateManager.PopState(Play.State.Paused);
                    AdvanceState();
                    break;
                case Play.State.Question:
                    ChangeState(Play.State.Answer);
                    break;
                case Play.State.Answer:
                    ChangeState(Play.State.LockIn);
                    break;
                case Play.State.QuestionLast:
                    Debug.LogWarning("Game is in improper state - none");
                    break;
                case Play.State.AnswerRecieved:
                    Debug.LogWarning("Game is in improper state - none");
                    break;
                case Play.State.LockIn:
                    break;
                default:
                    Debug.LogWarning("Game is in improper state - none");
                    break;
            }
        }
        /// <summary>
        /// Opening clears the room's selected player and asks for old answers to be removed, then
        /// starts answer polling; the local Answer state is pushed or popped in either mode.
        /// </summary>
        public void PollingOpen(bool value)
        {
            if (Play.StateManager.ContainsState(Play.State.Connected))
            {
                if (value == true)
                {
                    gameRoom.game_data.player_selected = null;
                }
                gameRoom.game_data.question_open = value;
                gameRoom.destroy_answers = value;
                webMethods.PushToRoom(gameRoom);
            }
            if (value)
            {
                if (Play.StateManager.ContainsState(Play.State.Connected))
                {
                    StartCoroutine(webMethods.CheckAnswers());
                }
                Play.StateManager.PushState(Play.State.Answer);
            }
            else
            {
                Play.StateManager.PopState(Play.State.Answer);
            }
        }
        /// <summary>
        /// Sends the question number (already counting this question) and clears the room's
        /// exclusions and selected player. The question is open only when there is no read timer.
        /// The room is updated only while connected.
        /// </summary>
        public void NextQuestionOnline(bool readTimer = true)
        {
            gameRoom.game_data.except_players = null;
            gameRoom.game_data.except_teams = null;
            gameRoom.game_data.question_no = QuestionsDone;
            gameRoom.game_data.player_selected = null;
            if (readTimer == true)
            {
                gameRoom.game_data.question_open = false;
            }
            else
            {
                gameRoom.game_data.question_open = true;
            }
            if (Play.StateManager.ContainsState(Play.State.Connected))
            {
                gameRoom.destroy_answers = true;
                webMethods.UpdateRoomInfo(gameRoom);
            }
        }
        public void EndGame(ChangeButtonText clickedButton)
        {
            if (Play.StateManager.ContainsState(Play.State.Connected))
            {
                gameRoom.ended_at = System.DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
                webMethods.UpdateRoomInfo(gameRoom);
            }
            ChangeState(Play.State.PostGame);
        }
        /// <summary>
        /// Looking a player up also rings that player in.
        /// </summary>
        public override PlayerClass GetPlayerFromID(int ID)
        {
            PlayerClass returnPlayer = base.GetPlayerFromID(ID);
            RingInTeam(returnPlayer);
            return returnPlayer;
        }
        /// <summary>
        /// Adds only players not seen before. Players joining during a game get the current
        /// question set up with their earlier answers and are placed on their team at once.
        /// </summary>
        private void CreatePlayers(ActionQuiz.ResponseObjects.Players playerList)
        {
            webMethods.newPlayerResponse = false;
            ActionQuiz.ResponseObjects.Player[] playerArray = playerList.PlayerInfos;
            foreach (ActionQuiz.ResponseObjects.Player thisPlayer in playerArray)
            {
                if (players.Any(p => p.playerID == thisPlayer.id))
                {
                    continue;
                }
                PlayerClass newPlayer = new PlayerClass(thisPlayer);
                newPlayer.playerTeam = SetPlayerTeam(thisPlayer);
                if (webMethods.lastAnswerResponse != null)
                {
                    newPlayer.NewQuestion(questionsDone, null);
                    List<ActionQuiz.ResponseObjects.Answer> answersForPlayer = webMethods.lastAnswerResponse.AnswerInfos.Where(a => a.player_id == newPlayer.playerID).ToList();

                    newPlayer.answerString = answersForPlayer;
                    newPlayer.AssignTeam(teams[newPlayer.playerTeam]);
                }
                players.Add(newPlayer);
            }
        }
        #endregion

        #region Gameplay Management Code
        /// <summary>
        /// Because SortTeams leaves the top total last, every team whose score equals the last
        /// team's counts as a winner, so ties are shared: scores 200, 500, 500 give two winners.
        /// </summary>
        public void ShowCongrats()
        {
            if (Play.StateManager.ContainsState(Play.State.Connected))
            {
                gameRoom.ended_at = System.DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
                webMethods.UpdateRoomInfo(gameRoom);
            }
            Play.StateManager.PushState(Play.State.PostGame);
            endingButtons.SetActive(false);
            List<TeamClass> winningTeams = new List<TeamClass>();
            int lastIndex = teams.Count - 1;
            for (int i = (lastIndex); i >= 0; i--)
            {
                if (teams[i].Score == teams[lastIndex].Score)
                {
                    winningTeams.Add(teams[i]);
                }
            }
            gameOverPanel.SetEnding(winningTeams);
            ClearOverlays();
        }

        /// <summary>
        /// Returns to the title logo after the game and marks the room ended while connected.
        /// </summary>
        public void ShowTitle()
        {
            if (Play.StateManager.ContainsState(Play.State.Connected))
            {
                gameRoom.ended_at = System.DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
                webMethods.UpdateRoomInfo(gameRoom);
            }
            endingButtons.SetActive(false);
            if (JeoGameData.Instance.TitleImage != null)
            {
                ChangeIntroImage(JeoGameData.Instance.TitleImage);
            }
            Play.StateManager.PushState(Play.State.GameLogo);
            ClearOverlays();
        }

        /// <summary>
        /// The zoomed category view is active exactly when the board buttons are disabled.
        /// </summary>
        public void EnableBoardButtons(bool enable)
        {
            foreach (JeoCategoryScript category in boardObject.categories)
            {
                category.EnableBoardButtons(enable);
            }
            zoomedCategory.Activate(!enable);
        }
        #endregion


        /// <summary>
        /// A failed ring-in only repaints the overlays from each team's current state.
        /// </summary>
        public override void FailedRing(TeamClass thisTeam)
        {
            SetOverlays();
        }

        /// <summary>
        /// Marks the room ended on the server while connected; nothing changes locally.
        /// </summary>
        public override void EndCurrentGame()
        {
            if (Play.StateManager.ContainsState(Play.State.Connected))
            {
                gameRoom.ended_at = System.DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
                webMethods.UpdateRoomInfo(gameRoom);
            }

        }
    }
}
