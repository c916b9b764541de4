/*
 * Runs an audience-response quiz from the host side. It loads the game data, builds teams and
 * players (from web player lists or locally simulated ones), and steps through question slides by
 * pushing and popping states on StateManager. It mirrors question status into gameRoom for the web
 * side. ChangeState is the hub: Question sets up the slide and rebuilds the state stack, Answer
 * opens voting and starts the timer, AnswerRecieved closes voting, and LockIn scores players and
 * teams; base.ChangeState then runs with the same state. Initialize must run first because it sets
 * the singletons, teams, timer and audio. Each frame, Update syncs CurrentState with the top of
 * the stack, adds new web players and feeds simulated answers.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Play;
using ActionQuiz.ResponseObjects;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;


namespace AllPlay
{
    /// <summary>
    /// Buttons on the gameplay panel call the public methods below. Most of them toggle overlay
    /// states on the StateManager stack rather than replacing the current state.
    /// </summary>
    public class AllPlayGameManager : GeneralGameplayManager
    {
        #region Fields
        /// <summary>
        /// RandomlyGeneratePlayers creates this many fake players, and SmartSimulateAnswers builds
        /// an answer pool of this same size each time it runs.
        /// </summary>
        [SerializeField]
        private int _simulatedPlayerCount = 10;
        /// <summary>
        /// Stores the current active question
        /// </summary>
        public AllPlayQuestionData activeQuestion;
        /// <summary>
        /// Storage for the current players answers mostly for error checking
        /// </summary>
        [SerializeField]
        private int[] _currentAnswers;
        /// <summary>
        /// This is the text object that needs to be changed between lock in and reveal
        /// </summary>
        [SerializeField]
        private ChangeButtonText _slideButton;
        [SerializeField]
        private ResponseCounts[] _responeCounters;
        /// <summary>
        /// Looped while voting is open. SetTimerClip fills it either from a theme resource or from
        /// the custom audio file.
        /// </summary>
        [SerializeField]
        private AudioClip timerClip;
        /// <summary>
        /// Holds the length of the most recent web player list, counting players who were already
        /// known as well as new ones.
        /// </summary>
        private int _webPlayerCount = 0;
        /// <summary>
        /// Set while SmartSimulateAnswers runs so Update does not start it again mid-pass. It is
        /// also the loop condition of the SimulateAnswers coroutine.
        /// </summary>
        private bool _simulatingAnswers = false;
        private int elapsedQuestions = 0;
        /// <summary>
        /// Set once fake players exist. Update only simulates answers when this is true.
        /// </summary>
        private bool _simulatedPlayers = false;

        [SerializeField]
        private QuestionPanelScript _questionPanel;
        [SerializeField]
        private QuestionPanelScript _notePanel;
        [SerializeField]
        private NextQuestionPanel _nextQuestionPreview;
        [SerializeField]
        private ScoreBoardPanel _playerScoreBoard;
        [SerializeField]
        private RafflePanel _rafflePanel;
        [SerializeField]
        private PlayerLeaderboard _playerLeaderboard;
        [SerializeField]
        private TeamLeaderboard _teamLeaderboard;
        [SerializeField]
        private ChangeButtonText _voteButton;
        [SerializeField]
        private GameObject _playPanel;
        [SerializeField]
        private SimpleTimer _answerTimer;
        [SerializeField]
        private QuestionPanelScript _titleCard;
        [SerializeField]
        private QuestionPanelScript _endCard;
        [SerializeField]
        private AudioClip answerRevealClip;
        [SerializeField]
        private SimulatedNamesList _nameList;
        [SerializeField]
        private CSVExport _csvExportButton;
        /// <summary>
        /// Records whether a soundboard clip was playing when voting opened. If one was, the timer
        /// loop is not started and the fade at AnswerRecieved is skipped, so the soundboard audio
        /// is left alone.
        /// </summary>
        private bool _isPlayerOtherClip;
        #endregion

        #region Initialization
        /// <summary>
        /// Initializes the game with the predefined .trg settings
        /// </summary>
        /// <param name="continuedBoard">Not currently used, reset a board that is currently running.</param>
        override protected void Initialize(bool continuedBoard = false)
        {
            // Setup only happens from the Default state, so calling Initialize again after setup
            // does nothing.
            if (CurrentState == Play.State.Default)
            {
                ChangeState(Play.State.Pregame);

                // Singleton guard: if another manager is already registered, this object destroys
                // itself and stops before touching any shared data.
                if (GeneralGameplayManager.Instance != this && GeneralGameplayManager.Instance != null)
                {
                    Destroy(this.gameObject);
                    return;
                }

                GeneralGameplayManager.Instance = this;
                GeneralGameData.Instance = new GeneralGameData();
                // The game file path comes from the PlayerPrefs key "FileName". CheckVideos later
                // uses the same key to find the project folder.
                GeneralGameData.Instance.Load(PlayerPrefs.GetString("FileName"), GetComponent<MonoBehaviour>());
                GeneralGameData.Instance.CheckLoad();

                // Questions are reordered before they are copied into the preview list below, so
                // the preview shows the play order.
                AllPlayGameData.Instance.ReorderQuestions();

                // Both lists are cleared so the teams and players are rebuilt from scratch.
                players.Clear();
                teams.Clear();

                // The loop below writes a name into webMethods.teamNames for every team, so the
                // array must be sized to numberOfTeams whenever teams exist.
                if (GeneralGameData.Instance.teamsEnabled && GeneralGameData.Instance.numberOfTeams > 0)
                {
                    webMethods.teamNames = new string[GeneralGameData.Instance.numberOfTeams];
                }

                for (int i = 0; i < GeneralGameData.Instance.numberOfTeams; i++)
                {
                    // Teams take their name and colour by index, so teamNames and TeamColors need
                    // at least numberOfTeams entries. The team number equals the loop index, which
                    // SetupTeams and ConnectedToServer rely on.
                    TeamClass thisTeam = new TeamClass(GeneralGameData.Instance.teamNames[i], i, GeneralGameData.Instance.TeamColors[i]);

                    _playerScoreBoard.AddTeam(thisTeam);
                    _teamLeaderboard.AddTeam(thisTeam);

                    teams.Add(thisTeam);

                    webMethods.teamNames[i] = thisTeam.TeamName;
                }

                // With no configured teams, one "All Players" team is made at index 0. It goes on
                // the player scoreboard but not the team leaderboard or webMethods.teamNames.
                // Players created later then map to team 0.
                if (GeneralGameData.Instance.numberOfTeams == 0)
                {
                    // FreeForAll is pushed onto the stack here, and ResetState pushes it again
                    // after every reset.
                    StateManager.PushState(Play.State.FreeForAll);

                    TeamClass thisTeam = new TeamClass("All Players", 0, Color.black);
                    _playerScoreBoard.AddTeam(thisTeam);
                    teams.Add(thisTeam);
                }

                _playerScoreBoard.Initialize(GeneralGameData.Instance.teamsEnabled);
                DynamicScoreboard.Instance.Initialize(teams, (int)AllPlayGameData.Instance.scoreBoardOption);
                _rafflePanel.Initialize();
                // The answer timer is primed with the Answer entry of GeneralGameData.Timers.
                // ChangeState's Answer case starts it from AllPlayGameData.Timers.
                _answerTimer.Initialize(GeneralGameData.Instance.Timers[(int)TimerTypes.Answer]);

                // When a title image is set, it is loaded by coroutine onto both the title card
                // and the end card.
                if (!string.IsNullOrEmpty(GeneralGameData.Instance.titleImage))
                {
                    StartCoroutine(Utility.AssignTextureFromPathToObject(GeneralGameData.Instance.titleImage, _titleCard));
                    StartCoroutine(Utility.AssignTextureFromPathToObject(GeneralGameData.Instance.titleImage, _endCard));
                }

                // The questions are copied as the base QuestionData type because that is the list
                // type the preview panel takes.
                List<QuestionData> nextList = new List<QuestionData>();
                foreach (AllPlayQuestionData q in AllPlayGameData.Instance.Questions)
                {
                    nextList.Add(q);
                }

                // Web players are placed on random teams exactly when the game data does not let
                // them choose a team.
                webMethods.randomTeams = !AllPlayGameData.Instance.teamChoice;

                _nextQuestionPreview.Initialize(nextList);

                PlayThemeSetter.Instance.SetTheme(GeneralGameData.Instance.themeIndex);
                AudioManagerScript.Instance.SetTheme();

                // Without a custom audio path the custom flag is cleared, so SetTimerClip below
                // falls back to the theme's timer loop.
                if (String.IsNullOrEmpty(GeneralGameData.Instance.customAudioPath))
                {
                    GeneralGameData.Instance.customAudio = false;
                }

                SetTimerClip();

                SkipToQuestionPanel.Instance.Setup();

                // The video scan runs as a coroutine. It waits one frame, then reports slides
                // whose video file cannot be found.
                StartCoroutine(CheckVideos());

                Resources.UnloadUnusedAssets();
            }
        }

        /// <summary>
        /// Called after the API has successfully connected to the web API
        /// </summary>
        /// <param name="thisRoom">The new room information, either generated or updated from the old one</param>
        /// <param name="newRoom">Used to determine if the new room was generated or updated</param>
        public override void ConnectedToServer(ActionQuiz.ResponseObjects.Room thisRoom, bool newRoom)
        {
            // The base connection handling runs first, then teams are registered with the web
            // room.
            base.ConnectedToServer(thisRoom, newRoom);

            // Teams are only created for a newly generated room. An updated room keeps its teams,
            // and free-for-all (zero teams) creates none, so the local "All Players" team never
            // reaches the server.
            if(newRoom && GeneralGameData.Instance.numberOfTeams > 0)
            {
                for(int i = 0; i < teams.Count; i++)
                {
                    // Each team is sent with its list index, which matches the index used when the
                    // team was built in Initialize.
                    webMethods.CreateTeam(teams[i].TeamName, i);
                }
            }
        }
        #endregion

        #region NoAPI Setup
        /// <summary>
        /// Offline path: switches to Offline, makes the fake players, then attaches them to their
        /// team objects.
        /// </summary>
        public void RandomlyGeneratePlayersOffline(GameObject disableObject)
        {
            ChangeState(Play.State.Offline);

            RandomlyGeneratePlayers(disableObject);

            SetupTeams();
        }

        /// <summary>
        /// Generates a random number of fake players and sets the game and individual players setting to false
        /// </summary>
        /// <param name="disableObject">The object stating whether to generate fakers is active or not</param>
        public void RandomlyGeneratePlayers(GameObject disableObject)
        {
            RandomlyGeneratePlayers();

            // Hides the object that triggered generation so players cannot be generated twice from
            // it.
            disableObject.SetActive(false);
        }

        public void RandomlyGeneratePlayers()
        {
            _simulatedPlayers = true;

            for (int i = 0; i < _simulatedPlayerCount; i++)
            {
                // The team count is read from AllPlayGameData, and zero is treated as one team so
                // the modulo below never divides by zero.
                int numberOfTeams = AllPlayGameData.Instance.numberOfTeams;

                if (numberOfTeams == 0)
                {
                    numberOfTeams = 1;
                }

                // Players are spread across teams round-robin. For example, 10 players and 3 teams
                // give IDs 1 to 10 on teams 0,1,2,0,1,2,0,1,2,0, so team 0 gets four players.
                // CreatePlayer negates the ID.
                CreatePlayer((i + 1), (i % numberOfTeams), null, true);
            }
        }

        /// <summary>
        /// Resubmits all players after teams have been set
        /// </summary>
        private void SetupTeams()
        {
            //reset players
            foreach(TeamClass t in teams)
            {
                // Rosters are emptied first, so running this again does not list a player twice in
                // a team.
                t.ClearPlayers();
            }

            foreach(PlayerClass p in players)
            {
                
                // The stored team number is used directly as an index into teams, so it must lie
                // between 0 and teams.Count - 1.
                int index = p.playerTeam;

                p.AssignTeam(teams[index]);
            }


        }
        #endregion

        #region PlayerCreation
        private PlayerClass CreatePlayer(int thisID, int teamNumber = 0, string name = null, bool simulated = false)
        {
            if (name == null)
            {
                // When no name is given, the next name comes from the simulated names list.
                name = _nameList.GetNextName();
            }

            // The player ID is stored as the negative of thisID, so simulated players get IDs -1,
            // -2 and so on.
            PlayerClass newPlayer = new PlayerClass(-thisID, teamNumber, name, 0, simulated);

            players.Add(newPlayer);
            _playerScoreBoard.AddPlayer(newPlayer);
            _playerLeaderboard.AddPlayer(newPlayer);

            return newPlayer;
        }

        /// <summary>
        /// Load new players from the web
        /// </summary>
        /// <param name="playerList">JSON object containing a list of players who are not created yet</param>
        private void CreatePlayers(ActionQuiz.ResponseObjects.Players playerList)
        {
            // The flag is cleared first so Update does not process the same player response again
            // on the next frame.
            webMethods.newPlayerResponse = false;

            foreach(ActionQuiz.ResponseObjects.Player thisPlayer in playerList.PlayerInfos)
            {
                // Web lists may repeat known players, so only IDs not already in players are
                // added.
                if (!players.Any(p => p.playerID == thisPlayer.id))
                {
                    PlayerClass newPlayer = new PlayerClass(thisPlayer);
                    // The team comes from SetPlayerTeam rather than being taken from the web
                    // record.
                    newPlayer.playerTeam = SetPlayerTeam(thisPlayer);//Game controls team number now

                    
                    players.Add(newPlayer);
                    _playerScoreBoard.AddPlayer(newPlayer);
                    _playerLeaderboard.AddPlayer(newPlayer);

                    // Once an answer response exists, a question is under way, so a late joiner is
                    // brought up to date with the current question, their answers from that
                    // response, and their team. Players who join before that get their team object
                    // in SetupTeams when StartGame runs.
                    if(webMethods.lastAnswerResponse != null)
                    {
                        newPlayer.NewQuestion(activeQuestion.CurrentSequenceOrderInGame, Utility.IntToString(activeQuestion.CorrectAnswer));
                        List<ActionQuiz.ResponseObjects.Answer> thisAnswer = webMethods.lastAnswerResponse.AnswerInfos.Where(a => a.player_id == newPlayer.playerID).ToList();

                        newPlayer.answerString = thisAnswer;
                        newPlayer.AssignTeam(teams[newPlayer.playerTeam]);
                    }
                }
            }

            _webPlayerCount = playerList.PlayerInfos.Length;

        }
        #endregion

        #region StateMachine
        /// <summary>
        /// Changes to the new state and updates the player and general manager accordingly
        /// </summary>
        /// <param name="newState">New state machine state</param>
        public override void ChangeState(Play.State newState)
        {
            // Each case does this class's work for the new state, then the call always ends in
            // base.ChangeState with the same state.
            switch (newState)
            {
                case Play.State.Question:
                    //get new question
                    //clear all player answers
                    //update question imagery
                    //update state
                    SetupQuestion();
                    // ResetState runs after SetupQuestion and rebuilds the stack from Connected or
                    // Offline. If SetupQuestion pushed NotesPanel, ResetState re-enters it through
                    // a delayed coroutine.
                    ResetState();

                    if (activeQuestion.SequenceType == AllPlaySequenceType.Survey)
                    {
                        // Survey is pushed after the reset so it survives. AnswerRecieved later
                        // turns it into PostSurvey.
                        StateManager.PushState(Play.State.Survey);
                    }

                    foreach (TeamClass t in teams)
                    {

                        // Every team gets the correct answer as a string so it can work out its
                        // own percentage for this question.
                        t.correctAnswer = Utility.IntToString(activeQuestion.CorrectAnswer);
                        t.CalculateThisQuestionPercent();
                    }

                    if (StateManager.ContainsState(Play.State.Connected))
                    {
                        // While connected, the web player count is rechecked at the start of each
                        // question.
                        StartCoroutine(webMethods.CheckPlayersCount(true));
                    }

                    

                    // If the slide after the current one is a Reveal, the question is marked used
                    // and NextQuestion is entered at once. That nested ChangeState, including its
                    // base call, finishes before this call's base.ChangeState(Question) runs.
                    if(activeQuestion.GetNextSlideType() == AllPlaySequenceType.Reveal)
                    {
                        activeQuestion.hasBeenUsed = true;
                        ChangeState(Play.State.NextQuestion);
                    }
                    break;
                case Play.State.Answer:
                    // Opening voting removes LockIn so the stack reflects an open question.
                    StateManager.PopState(Play.State.LockIn);
                    _answerTimer.StartTimer(AllPlayGameData.Instance.Timers[(int)TimerTypes.Answer]);

					// The timer loop only starts when the soundboard is silent. The result is kept
					// so AnswerRecieved makes the same choice.
					_isPlayerOtherClip = Soundboard.SoundboardPlayPanel.Instance.IsPlaying();

					if (!_isPlayerOtherClip)
					{
						AudioManagerScript.Instance.PlayClipLooped(timerClip);
					}
					
                    // The room is marked open and pushed to the server, then the answer polling
                    // for this question number starts. SetupQuestion made that number 1-based.
                    gameRoom.game_data.question_open = true;

                    if (StateManager.ContainsState(Play.State.Connected))
                    {
                        //update room
                        webMethods.UpdateRoomInfo(gameRoom, true);
                        //check players
                        StartCoroutine(webMethods.CheckAnswers(gameRoom.game_data.question_no));
                    }
                    break;
                case Play.State.AnswerRecieved:
                    // Closing voting pops Answer and marks the room question as closed.
                    StateManager.PopState(Play.State.Answer);

                    gameRoom.game_data.question_open = false;

                    if (!_isPlayerOtherClip)
                    {
                        // Fades the player from full volume to silence and turns looping off,
                        // which ends the timer loop that Answer started.
                        StartCoroutine(AudioManagerScript.Instance.StartFade(1f, 0f));
                        AudioManagerScript.Instance.player.loop = false;
                    }

                    if (StateManager.ContainsState(Play.State.Connected))
                    {
                        webMethods.UpdateRoomInfo(gameRoom, false);
                    }
                    
                    if (StateManager.ContainsState(Play.State.Survey))
                    {
                        // A survey moves to PostSurvey through StateManager directly, so none of
                        // the cases in this method run for it.
                        StateManager.ChangeState(Play.State.PostSurvey);
                    }

                    // Passing false means that after the last question this only returns, without
                    // starting the end of the game. The end is handled on the LockIn path.
                    CheckNextQuestion(false);
                    break;
                case Play.State.LockIn:
                    
                    // Lock-in clears every answer-phase state, whichever one the game was in.
                    StateManager.PopState(Play.State.Answer);
                    StateManager.PopState(Play.State.QuestionLast);
                    StateManager.PopState(Play.State.AnswerRecieved);
                    
                    activeQuestion.hasBeenUsed = true;

                    // Stays -1 for sequences that are not Question, such as surveys, and is stored
                    // as the question's percentCorrect.
                    float thisPercent = -1;

                    if (activeQuestion.SequenceType == AllPlaySequenceType.Question)
                    {
                        GetQuestionPercentScore();

                        //Get Correct percentage
                        float percent = GetPercentCorrect() * 100.0f;

                        //Score each player
                        foreach (PlayerClass p in players)
                        {
                            p.SetQuestionPercentValue((int)percent, (int)pointMultiplier);
                            // Each player is scored with the class percentage and the point
                            // multiplier, then the question is resolved using their own
                            // correctness.
                            p.ResolveQuestion(p.currentAnswerCorrect);
                        }

                        // The question's percentCorrect is the mean of the team percentages. For
                        // example, teams at 60 and 90 give (60 + 90) / 2 = 75.
                        thisPercent = 0;

                        foreach (TeamClass t in teams)
                        {
                            t.AddPercents(Utility.IntToString(activeQuestion.CorrectAnswer));
                            thisPercent += t.thisQuestionPercent;
                        }

                        thisPercent = thisPercent / teams.Count;

                        
                            // Marks points as waiting to be banked. CheckNextQuestion reads this
                            // after the last question to choose between Next and
                            // FinalScoreResolved.
                            DynamicScoreboard.Instance.pointsToBank = true;
                        
                    }

                    activeQuestion.percentCorrect = thisPercent;

                    // With the default argument, the last question sends the game to PrePostGame.
                    CheckNextQuestion();

                    break;
                case Play.State.QuestionLast:
                    // Entering QuestionLast lets the answer timer check whether it is active.
                    _answerTimer.CheckActive();
                    break;
                case Play.State.Raffle:
                    // The raffle panel is set up every time Raffle is entered. RaffleButton then
                    // pushes RaffleStarted on top.
                    _rafflePanel.Setup();
                    break;
                case Play.State.PostGame:
                    // PostGame strips the stack back to its connection base through ResetState.
                    ResetState();
                    break;
                case Play.State.Scoreboard:
                    break;
                case Play.State.PostScore:
                    break;
            }

            base.ChangeState(newState);
        }

        /// <summary>
        /// Used to pop all states above question specific questions
        /// </summary>
        public void ResetState()
        {
            // PreviewWindow is remembered because the reset below removes it. It is pushed back
            // last so it stays on top.
            bool wasPreview = false;

            if (StateManager.ContainsState(Play.State.PreviewWindow))
            {
                wasPreview = true;
            }

            // This goes through the leaderboard button logic, so it advances the leaderboard, or
            // closes it only if LeaderboardComplete is already on the stack.
            if (StateManager.ContainsState(Play.State.Leaderboard))
            {
                LeaderboardButton();
            }

            if (StateManager.ContainsState(Play.State.NotesPanel))
            {
                // An open notes panel is re-entered by a delayed coroutine so it comes back after
                // the reset below.
                StartCoroutine(ChangeStateDelayed(Play.State.NotesPanel));
            }

            // The stack is reset to Connected when online, otherwise to Offline. If neither is
            // present, as in Pregame, it is not reset.
            if(StateManager.ContainsState(Play.State.Connected))
            {
                StateManager.Reset(Play.State.Connected);
            }
            else if(StateManager.ContainsState(Play.State.Offline))
            {
                StateManager.Reset(Play.State.Offline);
            }

            // Free-for-all is restored on every reset when the game has no teams.
            if(AllPlayGameData.Instance.numberOfTeams == 0)
            {
                StateManager.PushState(Play.State.FreeForAll);
            }

            if (wasPreview)
            {
                StateManager.PushState(Play.State.PreviewWindow);
            }
        }


        /// <summary>
        /// Used to replace an old state
        /// </summary>
        /// <param name="oldState">the state to pull off the stack</param>
        /// <param name="newState">the state to change into</param>
        public void ReplaceState(Play.State oldState, Play.State newState)
        {
            // Only the stack and CurrentState change here. None of the ChangeState cases or
            // base.ChangeState run.
            CurrentState = StateManager.ReplaceState(oldState, newState);
        }

        /// <summary>
        /// Determines how to change state based on the current state
        /// 
        /// Allows a single button to change to whatever state is next
        /// </summary>
        public void AdvanceState()
        {
            Debug.Log("Change whatever called AdvanceState");

            // Lets one button move the game through its main cycle: Pregame to Connected,
            // Connected or Offline to Question, Question to Answer, and Answer to LockIn. LockIn
            // does nothing here, because NextQuestion moves the game on from there.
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
                    // TogglePause pops Paused and sets CurrentState from the stack, so the
                    // recursive call sees the resumed state and advances once from it.
                    TogglePause();
                    AdvanceState();
                    break;
                case Play.State.Question:
                    ChangeState(Play.State.Answer);
                    break;
                case Play.State.Answer:
                    ChangeState(Play.State.LockIn);
                    break;
                case Play.State.LockIn:
                    break;
                case Play.State.QuestionLast:
                case Play.State.AnswerRecieved:
                default:
                    Debug.LogWarning("Game is in improper state - none");
                    break;
            }

        }
        #endregion

        #region Percentages
        /// <summary>
        /// Returns the percent as an int of people who answered correctly
        /// </summary>
        /// <returns>0 to 100 integer representing the percent score of the current question</returns>
        public override int GetQuestionPercentScore()
        {
            int numberOfPeopleTotal = GetRawTotal();
            int numberOfPeopleCorrect = GetRawCorrect();

            // Integer division truncates. For example, 2 correct out of 3 gives 200 / 3 = 66. No
            // one answering gives 0 instead of dividing by zero.
            return numberOfPeopleTotal == 0 ? 0 : numberOfPeopleCorrect * 100 / numberOfPeopleTotal;
        }

        /// <summary>
        /// Get the percent of players who answered correctly as a float from 0 to 1
        /// </summary>
        /// <returns>float from 0 to 1 representing percentage</returns>
        public override float GetPercentCorrect()
        {
            int numberOfPeopleTotal = GetRawTotal();
            int numberOfPeopleCorrect = GetRawCorrect();
            float percentOfTotal;

            if (numberOfPeopleTotal != 0)
            {
                // Both values are cast to float so the ratio keeps its fraction. For example, 2 of
                // 3 gives about 0.667.
                percentOfTotal = (float)numberOfPeopleCorrect / (float)numberOfPeopleTotal;
            }
            else
            {
                percentOfTotal = 0;
            }

            return percentOfTotal;
        }

        /// <summary>
        /// Get the count of players who answered the question correctly
        /// </summary>
        public override int GetRawCorrect()
        {
            // A player counts as correct when their current answer string equals the correct
            // answer index converted by Utility.IntToString.
            return players.Count(p => p.GetCurrentAnswer() == Utility.IntToString(activeQuestion.CorrectAnswer));
        }

        /// <summary>
        /// Get the total count of players who are playing the game and at least attempted to answer the question
        /// 
        /// Ignores anyone who didn't buzz in to answer at all
        /// </summary>
        public override int GetRawTotal()
        {
            // Players whose answer string equals Utility.IntToString(-1) are left out. Instance is
            // set to this manager in Initialize, so this is the same players list.
            return GeneralGameplayManager.Instance.players.Where(item => item.GetCurrentAnswer() != Utility.IntToString(-1)).ToArray<PlayerClass>().Length;
        }
        #endregion

        #region QuestionOrder
        /// <summary>
        /// Checks to see whether the current question is the last of the questions in the game
        /// </summary>
        /// <returns>Whether or not the question was the last question</returns>
        public bool CheckNextQuestion(bool onlyIfNext = true)
        {
            // GetQuestion(true) looks at the next available question and gives null when none is
            // left. Returns false only when the game moves on to PrePostGame.
            if(AllPlayGameData.Instance.GetQuestion(true) != null)
            {
                ChangeState(Play.State.NextQuestion);
                return true;
            }
            else
            {
                if (onlyIfNext)
                {
                    ChangeState(Play.State.PrePostGame);

                    // After PrePostGame, Next is pushed when points are still waiting to be
                    // banked, otherwise FinalScoreResolved.
                    if (!DynamicScoreboard.Instance.pointsToBank)
                    {
                        StateManager.PushState(Play.State.FinalScoreResolved);
                    }
                    else
                    {
                        StateManager.PushState(Play.State.Next);
                    }

                    return false;
                }
                else
                {
                    // Called with false on the last question, this reports true and leaves the
                    // state unchanged.
                    return true;
                }
            }
        }

        /// <summary>
        /// Called from the Gameplay Panel; uses the .trg settings
        /// </summary>
        public void EndGame()
        {
            if (StateManager.ContainsState(Play.State.Connected))
            {
                // The room end time is written in UTC as year-month-day, a T, then hours, minutes
                // and seconds, and sent to the server.
                gameRoom.ended_at = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
                webMethods.UpdateRoomInfo(gameRoom);
            }

            // The CSV export always runs here, while EndCurrentGame only exports when the game has
            // questions.
            _csvExportButton.AutoExport();
            ChangeState(Play.State.PostGame);
        }
        #endregion

        #region QuestionSetup
        /// <summary>
        /// Sets the current question and updates the images to match
        /// </summary>
        /// <param name="index">Specific index in question list from the panel, only active while in review</param>
        public void SetupQuestion(int index = -1)
        {
            //Set current question values
            if (elapsedQuestions == 0)
            {
                // The first question always comes from SetQuestion(true), whatever index is
                // passed. SkipToQuestion reaches the later branch with index -1 after setting
                // currentQuestion to questionIndex - 1.
                activeQuestion = AllPlayGameData.Instance.SetQuestion(true);
            }
            else
            {
                if (index == -1)
                {
                    activeQuestion = AllPlayGameData.Instance.SetQuestion(false);
                }
                else
                {
                    activeQuestion = AllPlayGameData.Instance.SetQuestion(false, index);
                }
            }

            // After the first call this is above zero, so later calls take the other branch.
            elapsedQuestions++;

            // Each question starts on its first slide, with that slide's textures loaded before
            // any are displayed.
            activeQuestion.currentSlide = 0;
            activeQuestion.SetSlideTextures();

            // The guard keeps a negative AnswerCount out of the array constructor, which throws on
            // a negative length.
            if (activeQuestion.AnswerCount >= 0)
            {
                _currentAnswers = new int[activeQuestion.AnswerCount];
            }

            foreach (PlayerClass thisPlayer in players)
            {
                // Each player opens the new question with its sequence order and the correct
                // answer string, which clears what they held for the previous question.
                thisPlayer.NewQuestion(activeQuestion.CurrentSequenceOrderInGame, Utility.IntToString(activeQuestion.CorrectAnswer));
            }

            //Skip to last question if updating
            if (AllPlayGameData.Instance.questionBuildOption == AllPlayBuildOption.Together && activeQuestion.GetCurrentSlideType() != AllPlaySequenceType.Info)
            {
                activeQuestion.currentSlide = activeQuestion.indexOfLastQuestion;
                StartCoroutine(ChangeStateDelayed(Play.State.QuestionLast));
            }
            //Set question panel image
            _questionPanel.ChangeQuestionImage(activeQuestion.GetCurrentSlideTexture(), activeQuestion.CurrentSlideNoteSlide());

            // A notes slide also pushes NotesPanel and shows the same texture on the notes panel.
            // Other slides pop NotesPanel.
            if (activeQuestion.CurrentSlideNoteSlide())
            {
                StateManager.PushState(Play.State.NotesPanel);
                _notePanel.ChangeQuestionImage(activeQuestion.GetCurrentSlideTexture(), true);
            }
            else
            {
                StateManager.PopState(Play.State.NotesPanel);
            }

            //Activate panel if deactivated and setup numbers
            _questionPanel.gameObject.SetActive(true);

            // The multiple choice manager is given this question's answer count.
            MultipleChoiceManager.questionAnswers = activeQuestion.AnswerCount;
            //Set next up image

            AllPlayQuestionData nextQuestion = AllPlayGameData.Instance.GetQuestion(true);
            // The preview image only changes when another question is available.
            if (nextQuestion != null)
            {
                _nextQuestionPreview.ChangeQuestionImage(nextQuestion.GetDisplayTexture(), activeQuestion.CurrentSlideNoteSlide());
            }

            _nextQuestionPreview.UpdateList(AllPlayGameData.Instance.currentQuestion);

            //Update Game Room Status
            gameRoom.game_data.answer_count = activeQuestion.AnswerCount + 1;
            // currentQuestion is 0-based, and the room number is 1-based. Answer polling and
            // SetPlayerAnswers use this 1-based form.
            gameRoom.game_data.question_no = AllPlayGameData.Instance.currentQuestion + 1; //Adjust for 0 based index
            // The question stays closed until ChangeState's Answer case opens it.
            gameRoom.game_data.question_open = false;

            //Reset Teams
            foreach (TeamClass t in teams)
            {
                t.CalculateThisQuestionPercent();
            }

            if (activeQuestion.GetCurrentSlideType() == AllPlaySequenceType.VideoInfo)
            {
                // A question that opens on a video slide starts the video setup at once.
                SetVideoSlide();
            }

            if (StateManager.ContainsState(Play.State.Connected))
            {
                // The new question number and answer count are sent to the server with the
                // question still closed.
                webMethods.UpdateRoomInfo(gameRoom, false);
            }
        }
        #endregion

        #region GameLevel
        // Update is called once per frame
        void Update()
        {
            // The stack is the source of truth: every frame CurrentState is set to its top entry
            // when the two differ.
            if (_currentState != StateManager.Peek())
            {
                CurrentState = StateManager.Peek();
            }

            // While voting is open and players are simulated, the flag stops a nested start. The
            // call resets the flag at its end, so it runs again on the next frame and fills only
            // players who are still without an answer.
            if (CurrentState != Play.State.Connected && CurrentState == Play.State.Answer && _simulatedPlayers && !_simulatingAnswers)
            {
                _simulatingAnswers = true;
                SmartSimulateAnswers();
            }

            // A fresh player response from the web layer is turned into players on the main
            // thread.
            if (webMethods.newPlayerResponse)
            {
                CreatePlayers(webMethods.lastPlayerResponse);
            }
            
            foreach(TeamClass thisTeam in teams)
            {
                // Every team gets its own per-frame update.
                thisTeam.Update();
            }
        }

        /// <summary>
        /// Runs the simulated number of players and has them pick an answer
        /// Current system guesses correctly 75% of the time, then randomly chooses the rest of the answers through a list.
        /// </summary>
        public void SmartSimulateAnswers()
        {
            List<int> answers = new List<int>();

            // A negative correct answer marks an open-ended question, which is handled in the else
            // branch.
            if(activeQuestion.CorrectAnswer >= 0)
            {
                float correctAnswerPercent = 0.75f;
                float percentMaxSpread = 0.15f;
                // Between 60% and 90% of the pool answers correctly. For example, 10 players and a
                // draw of 0.73 give (int)7.3 = 7 correct answers.
                int correctAnswerCount = (int)(UnityEngine.Random.Range(correctAnswerPercent - percentMaxSpread, correctAnswerPercent + percentMaxSpread) * _simulatedPlayerCount);

                for (int i = 0; i < correctAnswerCount; i++)
                {
                    answers.Add(activeQuestion.CorrectAnswer);
                }

                // The rest of the pool gets wrong answers. In the example above that is 10 - 7 =
                // 3.
                int remainingCount = _simulatedPlayerCount - correctAnswerCount;

                for (int i = 0; i < remainingCount; i++)
                {
                    // The int Range excludes its top value, and values at or above the correct
                    // index shift up by one. So a wrong answer covers 0 to AnswerCount without the
                    // correct one. For example, AnswerCount 3 and correct 1 turn draws 0, 1, 2
                    // into 0, 2, 3.
                    int randomAnswer = UnityEngine.Random.Range(0, activeQuestion.AnswerCount);

                    if (randomAnswer >= activeQuestion.CorrectAnswer)
                    {
                        randomAnswer++;
                    }

                    answers.Add(randomAnswer);
                }
            }
            else
            {
                //Open Ended Answers
                for (int i = 0; i < _simulatedPlayerCount; i++)
                {
                    // Open-ended answers are any index from 0 to AnswerCount, because the upper
                    // bound is exclusive.
                    int randomAnswer = UnityEngine.Random.Range(0, activeQuestion.AnswerCount + 1);

                    answers.Add(randomAnswer);
                }
            }

            
            //Randomize the answer collection
            Utility.Shuffle(answers);

            int answerIndex = 0;

            for(int i = 0; i < players.Count; i++)
            {
                // Only non-web players with no answer yet get one, so web answers and earlier
                // simulated answers are never overwritten.
                if(!players[i].webPlayer && String.IsNullOrEmpty(players[i].GetCurrentAnswer()))
                {
                    players[i].ChangeAnswer(new Answer((activeQuestion.CurrentSequenceOrderInGame + 1), Utility.IntToString(answers[answerIndex])));
                    answerIndex++;

                    // The pool index wraps when more eligible players exist than pool entries, so
                    // pool answers are reused in order.
                    if(answerIndex >= answers.Count)
                    {
                        answerIndex = 0;
                    }
                }
            }

            // Clearing the flag lets Update call this again on the next frame while still in
            // Answer.
            _simulatingAnswers = false;
        }

        /// <summary>
        /// Runs the simulated number of players and has them pick an answer
        /// </summary>
        public IEnumerator SimulateAnswers()
        {

            // A polling pass every quarter second while the flag is set. Leaving Answer clears the
            // flag, but the current pass still finishes.
            while (_simulatingAnswers)
            {
                if (CurrentState != Play.State.Answer)
                {
                    _simulatingAnswers = false;
                }

                foreach (PlayerClass p in players)
                {
                    if (!p.webPlayer)
                    {
                        int answersCount = activeQuestion.AnswerCount;
                        // The draw covers -10 to AnswerCount and is then clamped to -1, so most
                        // draws mean no answer this pass. For example, AnswerCount 3 gives 4
                        // answering values out of 14, so players answer gradually over several
                        // passes.
                        int randomAnswer = UnityEngine.Random.Range(-10, answersCount + 1);
                        randomAnswer = Mathf.Max(randomAnswer, -1);

                        // Only players without an answer take one, and the answer number is the
                        // sequence order plus one.
                        if (randomAnswer != -1 && String.IsNullOrEmpty(p.GetCurrentAnswer()))
                        {
                            p.ChangeAnswer(new Answer((activeQuestion.CurrentSequenceOrderInGame + 1), Utility.IntToString(randomAnswer)));
                        }
                    }
                }

                yield return new WaitForSeconds(0.25f);
            }

            yield return null;
        }
        #endregion


        #region PublicButtons

        public void NextQuestion()
        {
            // A room code overlay is removed first, then the overlay states from the finished
            // question are popped.
            if (StateManager.ContainsState(Play.State.RoomCode))
            {
                StateManager.PopState(Play.State.RoomCode);
            }

            StateManager.PopState(Play.State.NextQuestion);
            StateManager.PopState(Play.State.Scoreboard);
            StateManager.PopState(Play.State.PollingLocked);

            // If the question is already locked or its scores have been posted, the next question
            // starts at once.
            if (StateManager.ContainsState(Play.State.LockIn) || StateManager.ContainsState(Play.State.PostScore))
            {
                ChangeState(Play.State.Question);
            }
            else
            {
                // Otherwise the question is locked first, so it is scored and marked used before
                // the next one is set up.
                ChangeState(Play.State.LockIn);
                ChangeState(Play.State.Question);
            }

        }

        //Linked to button via gameplay panel
        public void ShowNextSlide()
        {
            if (StateManager.ContainsState(Play.State.RoomCode))
            {
                StateManager.PopState(Play.State.RoomCode);
            }

            // In Individual mode every press moves exactly one slide forward.
            if (AllPlayGameData.Instance.questionBuildOption == AllPlayBuildOption.Individual)
            {
                activeQuestion.currentSlide += 1;
            }
            else if(AllPlayGameData.Instance.questionBuildOption == AllPlayBuildOption.Skip || AllPlayGameData.Instance.questionBuildOption == AllPlayBuildOption.Together)
            {
                if(activeQuestion.GetCurrentSlideType() == AllPlaySequenceType.Info)
                {
                    // In Together mode, an Info slide followed by a non-Info slide jumps to the
                    // last question slide. Otherwise Info slides are stepped through one at a
                    // time.
                    if (AllPlayGameData.Instance.questionBuildOption == AllPlayBuildOption.Together && activeQuestion.GetNextSlideType() != AllPlaySequenceType.Info)
                    {
                        activeQuestion.currentSlide = activeQuestion.indexOfLastQuestion;
                    }
                    else
                    {
                        activeQuestion.currentSlide += 1;
                    }
                }
                else
                {
                    // From a question slide, the first press goes to the last question slide, and
                    // once QuestionLast is on the stack the press goes to the final page. For
                    // example, with four pages a press in QuestionLast sets currentSlide to 3.
                    if (StateManager.ContainsState(Play.State.QuestionLast))
                    {
                        activeQuestion.currentSlide = activeQuestion.SequencePages.Count - 1;
                    }
                    else
                    {
                        activeQuestion.currentSlide = activeQuestion.indexOfLastQuestion;
                    }
                }
            }

            switch (activeQuestion.GetCurrentSlideType())
            {
                case AllPlaySequenceType.None:
                    Debug.LogWarning("Sequence type set to none - shouldn't be possible");
                    break;
                case AllPlaySequenceType.Info:
                    ChangeSlideImageToPage();
                    break;
                case AllPlaySequenceType.Question:
                    ChangeSlideImageToPage();
                    break;
                case AllPlaySequenceType.Reveal:
                    // Reaching a Reveal slide locks the question in, so scoring runs before the
                    // reveal image and sound.
                    ChangeState(Play.State.LockIn);
                    ChangeSlideImageToPage();
                    AudioManagerScript.Instance.PlayClip(answerRevealClip);
                    break;
                case AllPlaySequenceType.Survey:
                    ChangeSlideImageToPage();

                    // The final page of a survey counts as its last question slide.
                    if (activeQuestion.currentSlide == activeQuestion.SequencePages.Count - 1)
                    {
                        ChangeState(Play.State.QuestionLast);
                    }
                    break;
                case AllPlaySequenceType.VideoInfo:
                    SetVideoSlide();
                    break;
            }

            // When the next slide will be a Reveal, QuestionLast is entered now so the press that
            // shows it locks the question.
            if(activeQuestion.GetNextSlideType() == AllPlaySequenceType.Reveal)
            {
                ChangeState(Play.State.QuestionLast);
            }
        }

        //Linked via gameplay panel button
        public void ToggleVoting()
        {

            if (StateManager.ContainsState(Play.State.RoomCode))
            {
                StateManager.PopState(Play.State.RoomCode);
            }

            //On = phones can answer
            if (!StateManager.ContainsState(Play.State.Answer))
            {
                ChangeState(Play.State.Answer);
            }
            else
            {
                _answerTimer.SetTime(0);
                ChangeState(Play.State.AnswerRecieved);
            }


        }

        /// <summary>
        /// Updates the image texture of the question panel
        /// </summary>
        public void ChangeSlideImageToPage()
        {
            _questionPanel.ChangeQuestionImage(activeQuestion.GetCurrentSlideTexture(), activeQuestion.CurrentSlideNoteSlide());

            // A notes page pushes NotesPanel and shows the same texture on the notes panel. Any
            // other page pops NotesPanel.
            if (activeQuestion.CurrentSlideNoteSlide())
            {
                StateManager.PushState(Play.State.NotesPanel);
                _notePanel.ChangeQuestionImage(activeQuestion.GetCurrentSlideTexture(), true);
            }
            else
            {
                StateManager.PopState(Play.State.NotesPanel);
            }
        }

        /// <summary>
        /// Pauses the game and prevents buzzer ins
        /// </summary>
        public void TogglePause()
        {
            if (CurrentState != Play.State.Paused)
            {
                // Pausing goes through ChangeState, so base.ChangeState sees Paused.
                ChangeState(Play.State.Paused);
            }
            else
            {
                //Pop the paused state
                CurrentState = StateManager.PopState(Play.State.Paused);
            }
        }
        #endregion

        #region SkippingQuestions
        /// <summary>
        /// Skips to a specific question set - useful for setting up special rounds and starting from the middle
        /// </summary>
        /// <param name="questionIndex">Question array number to jump to</param>
        /// <param name="slideIndex">Current slide number</param>
        public override void SkipToQuestion(int questionIndex, int slideIndex = -1)
        {
            // An unavailable question is refused and logged with a 1-based number.
            if (AllPlayGameData.Instance.Questions[questionIndex].isAvailable)
            {
                CancelCurrentQuestion();
                // Every player's open question is aborted first. currentQuestion is then set one
                // before the target, so SetupQuestion picks it up. For example, target index 4
                // sets it to 3.
                AllPlayGameData.Instance.currentQuestion = questionIndex - 1;
                ChangeState(Play.State.Question);
            }
            else
            {
                Debug.LogFormat("Can't skip to question {0}. It is not available", questionIndex + 1);
            }
        }

        /// <summary>
        /// Cancels out all open player questions and closes them out
        /// </summary>
        public void CancelCurrentQuestion()
        {
            foreach (PlayerClass thisPlayer in players)
            {
                thisPlayer.AbortQuestion();
            }
        }

        /// <summary>
        /// Make sure that the actually selected question is an available one
        /// </summary>
        /// <param name="index">Question array index</param>
        public override bool CheckQuestionAvailable(int index)
        {
            // A question can be picked only if it is marked available and is not the one now
            // playing.
            if (AllPlayGameData.Instance.Questions[index].isAvailable && AllPlayGameData.Instance.currentQuestion != index)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the next available question
        /// </summary>
        public override QuestionData GetNextQuestion()
        {
            // Same lookahead as CheckNextQuestion: the next available question, or null at the
            // end.
            return AllPlayGameData.Instance.GetQuestion(true);
        }
        #endregion

        #region RaffleState

        /// <summary>
        /// Callback for gameplay panel
        /// </summary>
        public void RaffleButton()
        {
            // The parameterless form lets a button start or advance the raffle without resetting
            // it.
            RaffleButton(false);
        }

        /// <summary>
        /// Callback for raffle button
        /// </summary>
        public void RaffleButton(bool reset = false)
        {
            // With reset, the finished-raffle state is removed and the panel advances in reset
            // mode for a new draw.
            if (reset)
            {
                StateManager.PopState(Play.State.RaffleOver);

                _rafflePanel.Advance(true);
            }
            else
            {
                if (StateManager.ContainsState(Play.State.Raffle))
                {
                    _rafflePanel.Advance();
                }
                else
                {
                    // A first press closes any open leaderboard, enters Raffle (which sets up the
                    // panel) and pushes RaffleStarted. Later presses only advance the panel.
                    if (StateManager.ContainsState(Play.State.Leaderboard))
                    {
                        StateManager.PopState(Play.State.Leaderboard);
                    }

                    ChangeState(Play.State.Raffle);
                    StateManager.PushState(Play.State.RaffleStarted);
                }
            }


        }

        /// <summary>
        /// Sets both the raffle panel and individual buttons/fields/images for playing the raffle
        /// </summary>
        /// <param name="correctPlayers">Whether or not the raffle should only pool from players who scored right</param>
        public void SetRafflePlayers(bool correctPlayers = true)
        {
            List<PlayerClass> pool = new List<PlayerClass>();

            if (correctPlayers)
            {
                foreach (PlayerClass p in players)
                {
                    // With correctPlayers, only players whose last answer was correct go into the
                    // pool.
                    if (p.lastAnswerCorrect)
                    {
                        pool.Add(p);
                    }
                }
            }
            else
            {
                pool.AddRange(players);
            }

            // If the panel rejects the pool, nothing else happens. Otherwise the raffle is reset
            // to draw from the new pool.
            if (!_rafflePanel.SetPlayerPool(pool))
            {
                return;
            }

            RaffleButton(true);
        }

        /// <summary>
        /// Limits the prize random generation to a specific team
        /// </summary>
        /// <param name="teamIndex">Team Index starting with 1</param>
        public void SetTeamRaffleGroup(int teamIndex)
        {
            // The argument is 1-based, so for example team 1 becomes teams[0].
            teamIndex--;

            List<PlayerClass> pool = new List<PlayerClass>();
            pool.AddRange(teams[teamIndex].players);

            if (!_rafflePanel.SetPlayerPool(pool))
            {
                return;
            }

            RaffleButton(true);
        }
        #endregion

        #region ToggleScreens
        /// <summary>
        /// Switches state to player screen - used by buttons in editor
        /// </summary>
        public void ShowPollResponse()
        {
            // The poll view toggles: a second press only pops ShowingPollResults and leaves
            // PollingLocked for NextQuestion to clear.
            if (StateManager.ContainsState(Play.State.ShowingPollResults))
            {
                StateManager.PopState(Play.State.ShowingPollResults);
            }
            else
            {
                
                StateManager.PushState(Play.State.PollingLocked);
                ChangeState(Play.State.ShowingPollResults);

                if (activeQuestion.SequenceType == AllPlaySequenceType.Survey)
                {
                    // For a survey, showing the results also moves to the next question, or ends
                    // the game after the last one.
                    CheckNextQuestion();
                }
            }

        }

        /// <summary>
        /// Switches state to percentage screen - used by buttons in editor
        /// </summary>
        public void ShowRightWrong()
        {
            // Same toggle as the poll view, but for the right/wrong percentage screen.
            if (StateManager.ContainsState(Play.State.RightWrongPercent))
            {
                StateManager.PopState(Play.State.RightWrongPercent);
            }
            else
            {
                StateManager.PushState(Play.State.PollingLocked);
                ChangeState(Play.State.RightWrongPercent);
            }


        }

        /// <summary>
        /// Switches state to leaderboard screen - used by buttons in editor
        /// </summary>
        public void LeaderboardButton()
        {
            // Successive presses open the leaderboard, then push LeaderboardAdvance once. When
            // LeaderboardComplete is on the stack, a press closes both states.
            if (StateManager.ContainsState(Play.State.Leaderboard))
            {
                if (StateManager.ContainsState(Play.State.LeaderboardComplete))
                {
                    StateManager.PopState(Play.State.Leaderboard);
                    StateManager.PopState(Play.State.LeaderboardComplete);
                }
                else
                {
                    if (!StateManager.ContainsState(Play.State.LeaderboardAdvance))
                    {
                        StateManager.PushState(Play.State.LeaderboardAdvance);
                    }

                }
            }
            else
            {
                        StateManager.PushState(Play.State.Leaderboard);
            }
        }
        #endregion

        #region GameStart
        /// <summary>
        /// Starts the game and updates the web room if connected
        /// </summary>
        public void StartGame()
        {
            // The lobby preparation state is removed before the player check runs.
            StateManager.PopState(Play.State.LobbyPrep);

            //Update room stuff
            if (StateManager.ContainsState(Play.State.Connected))
            {
                // Online with no players, a message is shown and the method returns before the
                // room code is cleared or the first question starts.
                if (webMethods.lastPlayerResponse.PlayerInfos.Length < 1)
                {
                    webMethods._messageLog.DisplayMessage(_noPlayersConnectedMessage);
                    return;
                }
                else
                {
                    // Web players get their team objects here. Offline players already got theirs
                    // in RandomlyGeneratePlayersOffline.
                    SetupTeams();

                    webMethods.addingPlayers = false;
                    // Player intake is closed, and the room start time is written with the
                    // round-trip "o" format before the room is sent.
                    gameRoom.started_at = System.DateTime.Now.ToString("o");
                    webMethods.UpdateRoomInfo(gameRoom);
                }
            }

            _playerLeaderboard.SetScoreCards();
            StateManager.PopState(Play.State.RoomCode);
            // The first question starts after the room code overlay is popped.
            ChangeState(Play.State.Question);
        }

        /// <summary>
        /// Checks to see that each team has a player, necessary before starting game in free for all
        /// </summary>
        public bool CheckTeamCounts()
        {
            bool countVal = true;

            foreach (TeamClass t in teams)
            {
                // Any team without players makes the result false. In free-for-all the single team
                // therefore needs at least one player.
                if (!t.players.Any())
                {
                    countVal = false;
                }
            }

            return countVal;
        }
        #endregion

        #region ResultsScreen
        /// <summary>
        /// Sets the answers for all the players in the game
        /// </summary>
        /// <param name="playerAnswers">list of the players and their answers via API</param>
        public override void SetPlayerAnswers(Answers playerAnswers)
        {
            // Only answers whose 1-based question_no matches the current 0-based question plus one
            // are applied.
            foreach (Answer thisAnswer in playerAnswers.AnswerInfos.Where(p => p.question_no == AllPlayGameData.Instance.currentQuestion + 1))
            {
                if ((thisAnswer.question_no - 1) == AllPlayGameData.Instance.currentQuestion)
                {
                    PlayerClass thisPlayer = players.Find(player => player.playerID == thisAnswer.player_id);

                    // Answers from player IDs not in the list are skipped.
                    if (thisPlayer != null)
                    {
                        thisPlayer.ChangeAnswer(thisAnswer);
                    }
                }
            }
        }
        #endregion

        #region NonFunctions
        //Unused
        public override void RingInTeam(TeamClass thisTeam, bool fromControl = false)
        {
        }

        public override void RingInTeam(PlayerClass thisPlayer)
        {
        }

        /// <summary>
        /// Update the sound effect on the countdown timer
        /// </summary>
        public override void SetTimerClip(bool customEnabled = true)
        {
            // The theme's timer loop is used when custom audio is off or not allowed. "Default" is
            // replaced by "1 Energetic" and written back to the game data.
            if (!GeneralGameData.Instance.customAudio || !customEnabled)
            {
                if (GeneralGameData.Instance.audioTheme == "Default")
                {
                    GeneralGameData.Instance.audioTheme = "1 Energetic";
                }

                // The Resources path is the audio theme folder plus "Timer_loop".
                string audioPath = Path.Combine("Audio Themes", GeneralGameData.Instance.audioTheme, "Timer_loop");
                timerClip = Resources.Load<AudioClip>(audioPath);
            }
            else
            {
                string path = GeneralGameData.Instance.customAudioPath;
                // Custom audio loads by coroutine, so timerClip keeps its previous clip until the
                // callback runs, and keeps it if the request comes back null.
                StartCoroutine(AudioManagerScript.Instance.SetAudioClip(path, (clip) =>
                {
                    if (clip != null)
                    {
                        timerClip = DownloadHandlerAudioClip.GetContent(clip);
                    }
                }));
            }
        }

        //Unused
        public override void FailedRing(TeamClass thisTeam)
        {
        }

        public override void ReplaceScore(int teamIndex, int points)
        {
            base.ReplaceScore(teamIndex, points);
            // The score change runs first, then the player scoreboard redraws its points.
            _playerScoreBoard.ForcePointRefresh();
        }

        //Unused
        public override void TimeOver()
        {
        }

        //Unused
        public override void RingInTeamAfterWait(TeamClass thisTeam)
        {
        }

        //Unused
        public override void SetOverlays()
        {
        }
        #endregion

        #region GameEnd
        /// <summary>
        /// Does the end of game cleanup, mostly just updating the game status if it is still using the web API
        /// </summary>
        public override void EndCurrentGame()
        {
            if (StateManager.ContainsState(Play.State.Connected))
            {
                gameRoom.ended_at = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
                webMethods.UpdateRoomInfo(gameRoom);
            }

            // The CSV export only runs when the game has questions.
            if (AllPlayGameData.Instance.Questions.Count > 0)
            {
                _csvExportButton.AutoExport();
            }
        }
        #endregion

        /// <summary>
        /// Boots up the proper state and configures the proper video clip and cropping
        /// </summary>
        public void SetVideoSlide()
        {
            // VideoSlide is entered by a delayed coroutine. The video file and crop rectangle come
            // from the current slide's data.
            StartCoroutine(ChangeStateDelayed(Play.State.VideoSlide));

            VideoSlide.Instance.GetVideoFile(activeQuestion.SequencePages[activeQuestion.currentSlide].VideoFileName);
            VideoSlide.Instance.SetVideoSize(activeQuestion.SequencePages[activeQuestion.currentSlide].VideoCoordX,
                                            activeQuestion.SequencePages[activeQuestion.currentSlide].VideoCoordY,
                                            activeQuestion.SequencePages[activeQuestion.currentSlide].VideoCoordW,
                                            activeQuestion.SequencePages[activeQuestion.currentSlide].VideoCoordH);
        }

        /// <summary>
        /// Checks each video slide to make sure that the video exists, otherwise creates error messages
        /// </summary>
        IEnumerator CheckVideos()
        {
            // The scan waits until the end of the frame before building its messages.
            yield return new WaitForEndOfFrame();
            // The header is queued without being shown. CheckVideoFile shows the log once a
            // missing file is found.
            ErrorLog.Instance.SetMessageDontDisplay("Videos Not Found <size=80%><br><br>The following videos linked to your game are missing: <br>");

            // The missing-video count restarts on every scan.
            missingVideoCount = 0;

            for (int q=0; q<AllPlayGameData.Instance.Questions.Count; q++)
            {
                AllPlayQuestionData thisQuestion = AllPlayGameData.Instance.Questions[q];

                for (int i = 0; i < thisQuestion.SequencePages.Count; i++)
                {
                    AllPlaySlideData thisSlide = thisQuestion.SequencePages[i];

                    // Every slide of every question is checked, but only VideoInfo slides are
                    // passed to CheckVideoFile.
                    if (thisSlide.SequenceType == AllPlaySequenceType.VideoInfo)
                    {
                        CheckVideoFile(thisSlide);
                    }
                }
            }

            string projectFile = PlayerPrefs.GetString("FileName");
            string projectFolder = Path.GetDirectoryName(projectFile);

            // A footer naming the project folder is queued after all the missing entries.
            ErrorLog.Instance.AddMessageDontDisplay("<br><align=\"center\">These videos should be placed in your project folder:<br>" + projectFolder + "<size=100%>");
        }

        /// <summary>
        /// The number of VideoInfo slides whose file was not found in the last scan.
        /// </summary>
        int missingVideoCount = 0;

        void CheckVideoFile(AllPlaySlideData slideToCheck)
        {
            string projectFile = PlayerPrefs.GetString("FileName");
            string projectFolder = Path.GetDirectoryName(projectFile);


            string videoFileName = slideToCheck.VideoFileName;

            DirectoryInfo folder = new DirectoryInfo(projectFolder);
            // The pattern matches any file whose name starts with the video name. For example,
            // "intro" matches both "intro.mp4" and "intro2.mov".
            FileInfo[] files = folder.GetFiles(videoFileName + "*.*");

            int fileCount = 0;

            // Only whether a file exists matters, so the loop stops after the first match.
            foreach (FileInfo file in files)
            {
                fileCount++;
                break;
            }

            if (fileCount == 0)
            {
                // The missing file is added with a 1-based slide number, and the log is shown.
                ErrorLog.Instance.DisplayMessageAdd(string.Format("<size=60%><indent=15%><align=\"left\">- {0} (Slide {1})</indent>", videoFileName, slideToCheck.sequenceNumber + 1));
                missingVideoCount++;
            }
        }
    }
}
