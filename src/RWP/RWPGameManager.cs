/*
 * Runs an RWP round in the play scene by pushing and popping Play.State flags on the shared
 * StateManager. Initialize loads the saved data, reorders the questions and builds the teams.
 * SetupQuestion loads a sequence, and ShowNextSlide steps through its slides. After either one,
 * CheckNextSlide looks ahead to decide which control state to offer next, and NextQuestion banks
 * points before moving on. _teamsReported records which teams have answered the current question,
 * and its contents gate judging and scoring-preset changes.
 */
using ActionQuiz.ResponseObjects;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Play;

namespace RWP
{
    public class RWPGameManager : GeneralGameplayManager
    {
        /// <summary>
        /// The preset name is stamped on a sequence when points are banked, and its time sets the
        /// ring-in timer; RWPScoringSetPanel assigns it.
        /// </summary>
        [SerializeField]
        public global::RWPScoringPreset activeScoreSet;
        [SerializeField]
        private QuestionPanelScript _titleCard;

        /// <summary>
        /// Cleared at each SetupQuestion; ReportTeam keeps it free of duplicates.
        /// </summary>
        private List<TeamClass> _teamsReported = new List<TeamClass>();

        /// <summary>
        /// Zero means the next SetupQuestion is the start of the game.
        /// </summary>
        private int _elapsedQuestions = 0;

        /// <summary>
        /// Returns null when the shared _instance is some other manager type.
        /// </summary>
        public static RWPGameManager Instance
        {
            get
            {
                if (_instance is RWPGameManager)
                {
                    return (RWPGameManager)_instance;
                }
                return null;
            }
            set
            {
                _instance = value;
            }
        }

		protected override void Initialize(bool continuedBoard = false)
        {
            // Only runs from the Default state, so repeat calls after startup do nothing.
            if (CurrentState == Play.State.Default)
            {
                ChangeState(Play.State.Pregame);
                StateManager.PushState(Play.State.Offline);

                //If the instance is NOT this instance, something isn't right, destroy this object
                if (Instance != this && Instance != null)
                {
                    Destroy(this.gameObject);
                    return;
                }

                //Hard set instance to this
                Instance = this;

                GeneralGameData.Instance = new GeneralGameData();
                GeneralGameData.Instance.Load(PlayerPrefs.GetString("FileName"), this.GetComponent<MonoBehaviour>());
                GeneralGameData.Instance.CheckLoad();

                // Questions are reordered before the next-question panel receives them.
                RWPGameData.Instance.ReorderQuestions();

                List<QuestionData> questionswithIndex = new List<QuestionData>();

                foreach (QuestionData thisQuestion in RWPGameData.Instance.Questions)
                {
                    questionswithIndex.Add(thisQuestion);
                }

				NextQuestionPanel.Instance.Initialize(questionswithIndex);

                players.Clear();
                teams.Clear();


                PlayThemeSetter.Instance.SetTheme(GeneralGameData.Instance.themeIndex);


                //Get team info
                for (int i = 0; i < GeneralGameData.Instance.numberOfTeams; i++)
                {
                    TeamClass newTeam = new TeamClass(GeneralGameData.Instance.teamNames[i], i, GeneralGameData.Instance.TeamColors[i]);
                    teams.Add(newTeam);
				}

                // The title card image is loaded asynchronously, and only when a path is saved.
                if (!string.IsNullOrEmpty(GeneralGameData.Instance.titleImage))
                {
                    StartCoroutine(Utility.AssignTextureFromPathToObject(GeneralGameData.Instance.titleImage, _titleCard));
                }

                SkipToQuestionPanel.Instance.Setup();
			}
		}

		// Update is called once per frame.
		private void Update()
        {
            // Keeps CurrentState equal to the top of the state manager every frame.
            if(CurrentState != StateManager.Peek())
            {
                CurrentState = StateManager.Peek();
            }
            
            foreach (TeamClass thisTeam in teams)
            {
                thisTeam.Update();
            }
        }

        public bool ScoringStarted()
        {
            if(_teamsReported.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any report pops WaitingForAnswers; removing the last team does not push it back.
        /// </summary>
        public void ReportTeam(TeamClass reportingTeam, bool add)
        {
            if (add)
            {
                if (!_teamsReported.Contains(reportingTeam))
                {
                    _teamsReported.Add(reportingTeam);
                }
            }
            else
            {
                if (_teamsReported.Contains(reportingTeam))
                {
                    _teamsReported.Remove(reportingTeam);
                }
            }

            if (_teamsReported.Count > 0)
            {
                StateManager.PopState(State.WaitingForAnswers);
            }
        }

        public void NextQuestionButton()
        {
            NextQuestion();
        }


        public void NextQuestion(int targetQustion = -1)
        {
            NextQuestion(targetQustion, -1);

        }

        /// <summary>
        /// Banks the current points and clears every per-question state before setting up; -1 means
        /// the next question in order and the first slide.
        /// </summary>
        public void NextQuestion(int targetQuestion, int targetSlide = -1)
        {
            BankTempPoints();
            StateManager.PopState(Play.State.NextQuestion);
            StateManager.PopState(Play.State.Scoreboard);
            StateManager.PopState(Play.State.PollingLocked);
            StateManager.PopState(Play.State.LockIn);
            StateManager.PopState(Play.State.TimerActive);
            StateManager.PopState(Play.State.TimerOver);
            StateManager.PopState(Play.State.TimerReady);
            StateManager.PopState(Play.State.QuestionLast);
            StateManager.PopState(Play.State.AnswerRecieved);
            StateManager.PopState(Play.State.GetAnswers);
            
            SetupQuestion(targetQuestion, targetSlide);
        }

        /// <summary>
        /// Advances one slide and sets states by the type of the slide now showing. Setup and Info
        /// bank points if lock-in was reached, Question removes skipping and pre-question, and
        /// Reveal opens answers and changes to LockIn.
        /// </summary>
        public void ShowNextSlide()
        {
            StateManager.PopState(Play.State.GetAnswers);

            QuestionSequence currentSequence = ActiveQuestionSequence.CurrentSequence;
            currentSequence.currentSlide++;

            // InfoSlideActive is dropped unless the whole sequence is Info; the Setup and Info
            // cases push it again.
            if(currentSequence.SequenceType != SlideType.Info)
            {
                StateManager.PopState(Play.State.InfoSlideActive);
            }

			SlideType targetSlideType = currentSequence.GetCurrentSlideType();

			switch (targetSlideType)
            {
                case SlideType.None:
					Debug.LogWarning("Sequence type set to none - shouldn't be possible");

					break;
                case SlideType.Setup:
                    StateManager.PushState(Play.State.InfoSlideActive);
                    if (StateManager.ContainsState(Play.State.LockIn))
                    {
                        BankTempPoints();
                    }
                    break;
                case SlideType.Info:
                    StateManager.PushState(Play.State.InfoSlideActive);
                    StateManager.PushState(Play.State.SkipQuestionAvailable);
                    if (StateManager.ContainsState(Play.State.LockIn))
                    {
                        BankTempPoints();
                    }
                    break;
                case SlideType.Question:
                    StateManager.PopState(Play.State.SkipQuestionAvailable);
                    StateManager.PopState(Play.State.PreQuestion);

                    break;
                case SlideType.Reveal:
                    StateManager.PushState(Play.State.GetAnswers);

					StateManager.PopState(Play.State.PreQuestion);
                    StateManager.PopState(Play.State.WaitingForAnswers);

					ChangeState(Play.State.LockIn);
                    break;
                default:
                    break;
            }

            CheckNextSlide();
        }


        /// <summary>
        /// Each team banks its temporary points; the current sequence records the preset name and
        /// is marked used.
        /// </summary>
        private void BankTempPoints()
        {
            foreach (TeamClass thisTeam in teams)
            {
                thisTeam.BankTempPoints();
            }

            ActiveQuestionSequence.CurrentSequence.scoreSetName = activeScoreSet.name;
            ActiveQuestionSequence.CurrentSequence.hasBeenUsed = true;
			StateManager.PushState(Play.State.SkipQuestionAvailable);
            StateManager.PushState(Play.State.PointsBanked);
        }

        /// <summary>
        /// Looks one slide ahead: none ends the game or offers the next question, Reveal readies
        /// the timer as the last step, and anything else offers the next slide.
        /// </summary>
        private void CheckNextSlide()
        {
            StateManager.PopState(Play.State.NextSlide);
            
            SlideType nextSlideType = ActiveQuestionSequence.CurrentSequence.GetNextSlideType();
            Debug.Log(nextSlideType);
			switch (nextSlideType)
            {
                case SlideType.None:
                    if (CheckEndOfGame())
                    {
                        return;
                    }
                    ChangeState(Play.State.NextQuestion);

                    break;
                case SlideType.Reveal:
                    StateManager.PushState(State.TimerReady);
                    ChangeState(Play.State.QuestionLast);

                    break;
                default:
                    ChangeState(Play.State.NextSlide);
                    break;
            }
        }

        public void SetupQuestion(int targetSequenceIndex = -1)
        {
            SetupQuestion(targetSequenceIndex, -1);
        }

        /// <summary>
        /// The first call always takes SetQuestion(true), ignoring the target, and moves Pregame to
        /// BoardActive. Later calls use the target, or the next question in order when it is -1. A
        /// negative starting slide means slide 0.
        /// </summary>
        public void SetupQuestion(int targetSequenceIndex = -1, int startingSlideIndex = -1)
        {
            QuestionSequence nextQuestion;

            if (_elapsedQuestions == 0) //If we're at the start of the game
            {
                nextQuestion = RWPGameData.Instance.SetQuestion(true);

                StateManager.PopState(State.Pregame);
                StateManager.PushState(State.BoardActive);
            }
            else
            {
                if (targetSequenceIndex == -1)
                {
                    nextQuestion = RWPGameData.Instance.SetQuestion();
                }
                else
                {
                    nextQuestion = RWPGameData.Instance.SetQuestion(false, targetSequenceIndex);
                }
            }

            ActiveQuestionSequence.CurrentSequence = nextQuestion;
            
            _elapsedQuestions++;

            if(startingSlideIndex < 0)
            {
                nextQuestion.currentSlide = 0;
            }
            else
            {
                nextQuestion.currentSlide = startingSlideIndex;
            }

            nextQuestion.SetSlideTextures();


            foreach (PlayerClass thisPlayer in players)
            {
                thisPlayer.NewQuestion(nextQuestion.CurrentSequenceOrderInGame);
            }

            _teamsReported.Clear();


            // The look-ahead sequence feeds the next-question preview image and may be null at the
            // end.
            ActiveQuestionSequence.NextSequence = RWPGameData.Instance.GetNextQuestion();
            QuestionSequence returnedQuestion = ActiveQuestionSequence.NextSequence;

            if (returnedQuestion != null)
            {
                NextQuestionPanel.Instance.ChangeQuestionImage(returnedQuestion.GetDisplayTexture());
            }
            NextQuestionPanel.Instance.UpdateList(RWPGameData.Instance.currentQuestion);

            // Sent 1-based, so currentQuestion 0 becomes question 1.
            gameRoom.game_data.question_no = RWPGameData.Instance.currentQuestion + 1;
            gameRoom.game_data.question_open = false;


            foreach (TeamClass thisTeam in teams)
            {
                thisTeam._answer = AnswerResult.None;
                thisTeam.CalculateThisQuestionPercent();
            }


            //Check if the question type is an info slide and should allow skipping
            if(nextQuestion.GetCurrentSlideType() == SlideType.Info)
            {
                StateManager.PushState(State.SkipQuestionAvailable);
            }
            else
            {
                StateManager.PopState(State.SkipQuestionAvailable);
            }

            StateManager.PopState(State.PointsBanked);
            StateManager.PushState(State.PreQuestion);
            CheckNextSlide();

        }

        /// <summary>
        /// The game ends when no next question exists; PrePostGame is pushed in that case and
        /// popped otherwise.
        /// </summary>
        public bool CheckEndOfGame()
        {
            if (RWPGameData.Instance.GetNextQuestion() == null)
            {
                StateManager.PushState(State.PrePostGame);
                return true;
            }
            else
            {
                StateManager.PopState(State.PrePostGame);
                return false;
            }

        }

        /// <summary>
        /// WaitingForAnswers is added only before lock-in, and it is dropped at once if a team has
        /// already reported.
        /// </summary>
        public void OpenJudging()
        {
            StateManager.PushState(State.GetAnswers);
			if (!StateManager.ContainsState(State.LockIn))
			{
				StateManager.PushState(State.WaitingForAnswers);
			}
			StateManager.PopState(State.SkipQuestionAvailable);

            if (_teamsReported.Count > 0)
            {
                StateManager.PopState(State.WaitingForAnswers);
            }

		}

        public void CloseJudging()
        {
            StateManager.PopState(State.GetAnswers);
            StateManager.PopState(State.WaitingForAnswers);
			StateManager.PushState(State.SkipQuestionAvailable);

		}

        /// <summary>
        /// The timer is set from the active preset's time before the states change, and is started
        /// last.
        /// </summary>
        public void RingInOpen()
        {
            Play.PlayTimer.Instance.SetTimer(activeScoreSet.time);
            StateManager.PushState(State.RingInAvailable);
            StateManager.PopState(State.TimerReady);
            StateManager.PopState(State.GetAnswers);
            StateManager.PopState(State.SkipQuestionAvailable);

            Play.PlayTimer.Instance.StartTimer();
        }

        /// <summary>
        /// Ends ring-in and returns to TimerReady with an answer marked as received.
        /// </summary>
        public override void TimeOver()
        {
            AudioManagerScript.Instance.PlayClip(AudioManagerScript.Instance.answerTimerOverClip);

            StateManager.PopState(Play.State.RingInAvailable);
            StateManager.PushState(Play.State.TimerReady);
            StateManager.PushState(Play.State.AnswerRecieved);
        }

        public override void RingInTeamAfterWait(TeamClass thisTeam)
        {
        }

        public override void SetOverlays()
        {
        }

        /// <summary>
        /// True only for an available question that is not the current one.
        /// </summary>
        public override bool CheckQuestionAvailable(int index)
        {
            if (RWPGameData.Instance.Questions[index].isAvailable && RWPGameData.Instance.currentQuestion != index)
            {
                return true;
            }
            return false;
        }

        public override void FailedRing(TeamClass thisTeam)
        {
        }

        public override QuestionData GetNextQuestion()
        {
            return RWPGameData.Instance.GetNextQuestion();
        }

        public override void RingInTeam(PlayerClass thisPlayer)
        {
        }

        public override void SetPlayerAnswers(Answers playerAnswers)
        {
        }
        /// <summary>
        /// In LockIn the skip goes through NextQuestion, which banks points. Otherwise players'
        /// answers are aborted and currentQuestion is set one below the target, so 4 becomes 3,
        /// before SetupQuestion runs. An unavailable target is only logged by its 1-based number.
        /// </summary>
        public override void SkipToQuestion(int questionIndex, int slideIndex = -1)
        {
            if (StateManager.ContainsState(State.LockIn) && RWPGameData.Instance.Questions[questionIndex].isAvailable)
            {
                NextQuestion(questionIndex, slideIndex);
            }

            else if (RWPGameData.Instance.Questions[questionIndex].isAvailable)
            {
                CancelCurrentQuestion();
                RWPGameData.Instance.currentQuestion = questionIndex - 1;
                StateManager.PopState(State.NextQuestion);
                SetupQuestion(questionIndex, slideIndex);

                StateManager.PopState(State.TimerOver);
                StateManager.PopState(State.AnswerRecieved);
                StateManager.PopState(State.LockIn);
                StateManager.PopState(State.TimerOver);
                ChangeState(State.Question);
            }
            else
            {
                Debug.LogFormat("Can't skip to question {0}. It is not available", (questionIndex + 1));
            }
        }

        public void CancelCurrentQuestion()
        {
            foreach (PlayerClass thisPlayer in players)
            {
                thisPlayer.AbortQuestion();
            }
        }

        public override void RingInTeam(TeamClass thisTeam, bool fromControl = false)
        {
        }

        public override void EndCurrentGame()
        {
            //DO NOTHING
        }

    }
}
