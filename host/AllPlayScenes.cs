// AllPlay: the editor (tiles from the tile prefab, scoring mode) and the show (question panels,
// team scoreboard, leaderboards, the host's table, raffle, timer, theme, skip panel, video slide,
// debug options and results export).
using System.Collections.Generic;
using System.Linq;
using AllPlay;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void AllPlayEditor()
        {
            // The callback fills in the backend with a tile prefab and a tile count of six. The
            // prefab carries a Button beside its preview component and is handed over as the board
            // tile.
            Editor<AllPlayBackendManager, AllPlayBackendReplacePanel>(GameTypes.AllPlay, "AllPlay Template.pdf", r => r.ChangeQuestionNumber, backend =>
            {
                GameObject tile = Prefab("Tile");
                tile.AddComponent<Button>();
                Set(backend, "_boardTilePrefab", Wire(tile.AddComponent<AllPlayBackendPreviewButton>()));
                Set(backend, "_tileCount", 6);
            });
            var scoring = Add<ScoringModeSelector>();
            // The dropdown's change listener receives the picked option's index, so with the
            // options in this order choosing Competitive calls SetScoringMode with 2 and Default
            // with 0.
            var modes = Dropdown(scoring.gameObject, "ScoringMode", "Default", "Combo", "Competitive", "Speed");
            modes.onValueChanged.AddListener(scoring.SetScoringMode);
            Set(scoring, "dropdownSelctor", modes);
            EditorParts<BackendThemeSetter>("AllPlay", 5, true, TimerTypes.Answer);
        }

        static void AllPlayShow()
        {
            ErrorLog errors = ShowParts();
            GameObject screen = Go("Screen");
            ((RectTransform)screen.transform).sizeDelta = new Vector2(1920, 1080);
            GameObject videoObject = Go("Video", screen);
            var video = videoObject.AddComponent<VideoSlide>();
            video.videoPlayer = videoObject.AddComponent<UnityEngine.Video.VideoPlayer>();
            video.videoRect = (RectTransform)videoObject.transform;
            // The scrub bar gets an image 400 by 20 and is pointed at the video slide made above.
            var bar = Add<VideoScrubBar>();
            bar.scrubImage = Add<Image>(bar.gameObject);
            bar.scrubImage.rectTransform.sizeDelta = new Vector2(400, 20);
            bar.videoWindow = video;

            // The scoreboard, shown at load while the game sets it up, shows the scores as it opens
            // and hands the game on as it closes.
            var scoreboard = Follows(Go("Scoreboard"), Play.State.Scoreboard);
            Toggles(Go("ScoreboardButton"), Play.State.Scoreboard);
            // Five score cards are wired and kept in one array, which goes both to the scoreboard
            // here and to the theme setter further down.
            var cards = Many<DynamicScorecard>(5, "ScoreCard", scoreboard).Select(c => Wire(c)).ToArray();
            // The audio source is added before the DynamicScoreboard, so it is already on the
            // object when that component is wired.
            scoreboard.AddComponent<AudioSource>();
            Set(Wire(scoreboard.AddComponent<DynamicScoreboard>()), "cards", cards);
            // The leaderboards sort as they open.
            var teamBoard = Follows(Go("TeamLeaderboard"), Play.State.Leaderboard).AddComponent<TeamLeaderboard>();
            // The team board gets five score cards made on its own object, while the player board
            // below gets four.
            Set(teamBoard, "_scoreCards", Enumerable.Range(0, 5).Select(i => Wire(Add<TeamScoreCard>(teamBoard.gameObject))).ToArray());
            var playerBoard = Follows(Go("PlayerLeaderboard"), Play.State.Leaderboard).AddComponent<PlayerLeaderboard>();
            Set(playerBoard, "_scoreCards", Many<PlayerScoreCard>(4, null, playerBoard.gameObject).Select(c => Wire(c)).ToArray());
            var skip = Wire(Add<SkipToQuestionPanelAP>());
            GameObject thumb = Prefab("Thumb");
            thumb.AddComponent<Button>();
            Set(skip, "_layoutGroup", Add<GridLayoutGroup>(skip.gameObject).transform);
            Set(skip, "_thumbnailPrefab", Wire(thumb.AddComponent<SkipToQuestionButtonAP>()).gameObject);
            // The game object is made inactive before its manager is added, so the manager's Awake
            // and OnEnable wait until its fields are set and the object is switched on at the end.
            GameObject gameObject = Go("Game");
            gameObject.SetActive(false);
            var game = gameObject.AddComponent<AllPlayGameManager>();
            Set(game, "_teamLeaderboard", teamBoard);
            Set(game, "_playerLeaderboard", playerBoard);
            // Four response counters are made, each told its answer through the select index: the
            // first counts answer 0, the fourth answer 3.
            Set(game, "_responeCounters", Many<ResponseCounts>(4).Select((c, i) => { c.answerIndex = i; return Wire(c); }).ToArray());
            // The group is given what the game's _responeCounters field now holds rather than a
            // second set of counters.
            Set(Add<ResponseCountGroup>(), "_responseCounters", Field<ResponseCounts[]>(game, "_responeCounters"));
            // The web methods are built on the error log from ShowParts, then shared with the room
            // codes and the CSV export.
            game.webMethods = Web(errors);
            RoomCodes(game.webMethods, true);
            var export = Add<CSVExport>();
            export.webMethods = game.webMethods;
            Set(game, "_csvExportButton", export);
            Wire(game);
            // The table, and below it the timer and raffle panel, are read from the game's fields
            // only after Wire(game) has run.
            var table = Field<ScoreBoardPanel>(game, "_playerScoreBoard");
            GameObject playerCard = Prefab("PlayerCard");
            Wire(playerCard.AddComponent<PlayerScoreCard>());
            GameObject teamCard = Prefab("TeamCard");
            teamCard.AddComponent<Button>();
            Wire(teamCard.AddComponent<TeamScoreCard>());
            Set(table, "playerPrefab", playerCard);
            Set(table, "teamPrefab", teamCard);
            var theme = Add<AllPlayThemeSetter>();
            theme.themeFolderNames = new[] { "Classic" };
            theme.thisGameType = GameTypes.AllPlay;
            theme.scoreCards = cards;
            theme.timer = Field<SimpleTimer>(game, "_answerTimer");
            theme.rafflePanel = Field<RafflePanel>(game, "_rafflePanel");
            Wire(theme);
            // The scoreboard is switched on before the game, so its components are active when the
            // game manager first wakes.
            scoreboard.SetActive(true);
            gameObject.SetActive(true);

            SkipParts(skip);
            var debug = Add<AllPlayDebug>();
            // The debug component reaches the same DynamicScoreboard and the theme's timer.
            Set(debug, "scoreBoard", scoreboard.GetComponent<DynamicScoreboard>());
            debug.timerObject = theme.timer;
            Wire(debug);
            Add<Button>(null, "SimulatePlayers");
            Wire(Add<AllPlayQuestionInfoPanel>());
            // The next button lets a waiting scoreboard go on; the key presses it, or else the slide
            // button, shown while a question is up until its reveal locks it in.
            var next = Follows(Go("NextButton"), Play.State.Wait).AddComponent<NextButtonScript>();
            Add<TextMeshProUGUI>(next.gameObject);
            GameObject slide = Follows(Field<ChangeButtonText>(game, "_slideButton").gameObject, Play.State.Question, true);
            Set(slide.GetComponent<ButtonStateHandler>(), "inactiveStates", new List<Play.State> { Play.State.LockIn });
            Keypress(KeyCode.Return, Clicks(next.gameObject, next.Next), Clicks(slide, game.ShowNextSlide));
        }
    }
}
