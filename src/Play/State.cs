/*
 * Lists play-screen states with explicit, contiguous values from 0 to 67, so each state keeps the
 * same number when stored or cast to and from int.
 */
namespace Play
{
    /// <summary>
    /// Shares its name with Backend.State, so code that imports both namespaces must qualify which
    /// State it means.
    /// </summary>
    public enum State { Default = 0, Paused = 1, Pregame = 2, Connected = 3, Question = 4, QuestionLast = 5, Answer = 6, AnswerRecieved = 7, LockIn = 8, Scoreboard = 9, PostScore = 10, Raffle = 11, Wait = 12, Next = 13, NextQuestion = 14, RaffleEnabled = 15, Offline = 16, PostGame = 17, Survey = 18, PostSurvey = 19, ShowingPollResults = 20, PostPollResults = 21, Leaderboard = 22, FreeForAll = 23, PrePostGame = 24, FinalScoreResolved = 25, RoomCode = 26, PreviewWindow = 27, LeaderboardAdvance = 28, LeaderboardComplete = 29, SignedIn = 30, RightWrongPercent = 31, GameLogo = 32, Soundboard = 33, RaffleStarted = 34, RaffleRandom = 35, RaffleOver = 36, ScoreBoardResultsShown = 37, EditPanel = 38, QuitPanel = 39, BoardActive = 40, EditScoresMenu = 41, PollingLocked = 42, PreBoard = 43, Tutorial = 44, SkipQuestionAvailable = 45, ConfirmSkipPanel = 46, OptionsPanel = 47, NextSlide = 48, TimerActive = 49, TimerOver = 50, TimerReady = 51, TestRingIns = 52, RingInAvailable = 53, GetAnswers = 54, WaitingForAnswers = 55, SkipToPanel = 56, PointsBanked = 57, InfoSlideActive = 58, PreQuestion = 59, RestartPanel = 60, BuiltInTeamLogo = 61, ShowAnswer = 62, ForceActions = 63, InfoScreenAvailable = 64, VideoSlide = 65, NotesPanel = 66, LobbyPrep = 67 }
}
