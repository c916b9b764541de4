/*
 * Exercises the title scene's account flows, the update check, the debug API menu and the
 * ApiAccess coroutines against QuizServerHost and its Store. Tests load a scene through Load and
 * drive its UI members directly. Replies arrive on later frames, so the tests call Run with a
 * predicate before the assertions that depend on it. Store fields such as LatestVersion,
 * PasswordResets, SignOuts and Pointers are set to steer the server side or read to check it.
 * PlayerPrefs keys like registered, userName and password show what the client kept. The last test
 * builds a room both through the client and through raw HTTP posts, then reads it back.
 */
using System.Collections.Generic;
using System.Linq;
using ActionQuiz;
using ActionQuiz.ResponseObjects;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    // Accounts, the update check, the debug API panel and the API client against the quiz stand-in.
    public class OnlineTests : EngineTest
    {

        /// <summary>
        /// Loads the title scene and returns its UserAuthentication; tests set any PlayerPrefs the
        /// screen should see before calling it.
        /// </summary>
        static UserAuthentication Title() { return Load<UserAuthentication>(Utility.titleSceneName); }

        [Fact]
        public void RegistrationWithASerialIsRefused()
        {
            UserAuthentication auth = Title();
            var panel = Object.FindObjectOfType<NewUserSerialPanel>();
            // Both serial boxes are filled, and the confirmation password 'other' does not match
            // 'secret' on the first submit.
            panel.serialEntryBox1.GetComponent<TMP_InputField>().text = "ABCD"; panel.serialEntryBox2.GetComponent<TMP_InputField>().text = "EFGH";
            panel.emailBox.text = "host@example.org"; panel.passwordBox.text = "secret"; panel.passwordConfirmBox.text = "other";

            // The first submit has its refusal text set by the time SubmitRegistration returns, so
            // no Run is needed before asserting.
            auth.SubmitRegistration(panel);
            Assert.StartsWith("Please check your serial number", auth.authenticationMessage.text);

            // Clearing the message first means the later non-empty check can only be met by the
            // reply to this second submit.
            auth.authenticationMessage.text = "";
            panel.passwordConfirmBox.text = "secret";
            auth.SubmitRegistration(panel);
            // With matching passwords the message is still empty right after the call, so the
            // refusal here comes back on a later frame.
            Assert.Equal("", auth.authenticationMessage.text);
            Run(() => auth.authenticationMessage.text != "");
            Assert.StartsWith("Please check your serial number", auth.authenticationMessage.text);
            // A refused registration leaves registered at 0 and shows the back button.
            Assert.Equal(0, PlayerPrefs.GetInt("registered"));
            Assert.True(auth.authenticateBackButtonToNew.activeSelf);
        }

        [Fact]
        public void SignInIsRefusedAndClearsTheStoredLogin()
        {
            // Stored credentials are written before the scene loads, so the title screen tries
            // them without any click and posts its refusal to messageLog.
            PlayerPrefs.SetInt("registered", 1);
            PlayerPrefs.SetString("userName", "host@example.org");
            PlayerPrefs.SetString("password", "secret");
            UserAuthentication auth = Title();
            Run(() => auth.messageLog.textMessage.text.StartsWith("Please check your username"));

            var panel = Object.FindObjectOfType<SignInPanel>();
            panel.emailBox.text = "host@example.org"; panel.passwordBox.text = "secret";
            auth.SubmitSignIn(panel);
            Run(() => auth.authenticationMessage.text != "");
            Assert.StartsWith("Please check your username", auth.authenticationMessage.text);
            // A refused sign-in resets registered to 0 and empties both stored strings, which is
            // why UseLastLogin below is refused as well.
            Assert.Equal(0, PlayerPrefs.GetInt("registered"));
            Assert.Equal("", PlayerPrefs.GetString("userName"));
            Assert.Equal("", PlayerPrefs.GetString("password"));

            auth.authenticationMessage.text = "";
            auth.UseLastLogin();
            Run(() => auth.authenticationMessage.text != "");
            Assert.StartsWith("Please check your username", auth.authenticationMessage.text);
        }

        [Fact]
        public void PasswordResetAndSignOutReachTheServer()
        {
            UserAuthentication auth = Title();
            var reset = Object.FindObjectOfType<ResetPrefs>();
            auth.resetPasswordTextBox.text = "forgot@example.org";
            auth.ResetPasswordButton();
            Run(() => auth.authenticationMessage.text.StartsWith("Please check your email"));
            // The address has to appear in Store.PasswordResets, which shows the request reached
            // the server and not only the on-screen message.
            Assert.Contains("forgot@example.org", QuizServerHost.Store.PasswordResets);

            PlayerPrefs.SetString("organization", "School");
            // SignOuts is read first so the wait can look for exactly one more sign-out. The
            // organization key set just above must be gone once scene 0 is active.
            int signOuts = QuizServerHost.Store.SignOuts;
            reset.SignOut();
            Run(() => SceneManager.GetActiveScene().buildIndex == 0 && QuizServerHost.Store.SignOuts == signOuts + 1);
            Assert.False(PlayerPrefs.HasKey("organization"));
        }

        static VersionChecker Checker() { return Load<VersionChecker>(Utility.titleSceneName); }

        [Fact]
        public void UpdateCheckOffersANewerVersionOnce()
        {
            // When the server reports the same version the title runs ('1.0.00'), the panel stays
            // hidden after three frames.
            QuizServerHost.Store.LatestVersion = "1.0.00";
            VersionChecker same = Checker();
            Engine.Frame(3);
            Assert.False(same.versionPanel.activeSelf);

            // A higher version shows the panel, and the title text shows the installed version
            // with a 'v' prefix.
            QuizServerHost.Store.LatestVersion = "1.2.00";
            VersionChecker checker = Checker();
            Run(() => checker.versionPanel.activeSelf);
            Assert.Equal("v1.0.00", checker.titleVersionText.text);
            checker.GetNextVersion();
            // The open call is checked through Log, where Application.OpenURL is recorded with the
            // URL text.
            Assert.Contains("Application.OpenURL: " + checker.versionDownloadURL, Log);
            // After SkipVersion the next load keeps the panel hidden, although the server still
            // reports 1.2.00.
            checker.SkipVersion();

            VersionChecker next = Checker();
            Engine.Frame(3);
            Assert.False(next.versionPanel.activeSelf);
            // Puts the shared Store back to '1.0.00', so later loads see no newer version.
            QuizServerHost.Store.LatestVersion = "1.0.00";
        }

        [Fact]
        public void DebugPanelCreatesShowsListsUpdatesAndStartsRoomsAndLogsSignInErrors()
        {
            var menu = Load<MenuController>(Utility.titleSceneName);
            // One click event, built without an EventSystem, is reused for every button.
            var click = new UnityEngine.EventSystems.PointerEventData(null);
            menu.RoomNameField.text = "Debug room";
            menu.CreateRoomButton.OnPointerClick(click);
            Run(() => Log.Any(l => l.StartsWith("Room \"Debug room\"")));
            // The access code is the text after ': ' in the create log line, for example a line
            // ending ': AB12' gives 'AB12'.
            string code = Log.First(l => l.StartsWith("Room \"Debug room\"")).Split(": ")[1];

            menu.RoomAccessCodeField.text = code;
            menu.ShowRoomButton.OnPointerClick(click);
            menu.IndexRoomButton.OnPointerClick(click);
            menu.SignInButton.OnPointerClick(click);
            // The sign-in button sends the menu's fields, which the server refuses, and the client
            // logs ERRORS with the server's JSON. The two extra frames let the show and index
            // replies log as well.
            Run(() => Log.Any(l => l.StartsWith("ERRORS:")));
            Engine.Frame(2);
            // Two identical room lines and one 'Found Room' line are what create, show and index
            // leave in Log together.
            Assert.Equal(2, Log.Count(l => l == $"Room \"Debug room\" with access code: {code}"));
            Assert.Contains($"Found Room \"Debug room\" with access code: {code}", Log);
            Assert.Contains("ERRORS:{\"error\":\"Invalid email or password.\"}", Log);

            // Update and start act on the same code. After the rename, the count of 'Renamed'
            // lines reaching 2 marks the start reply.
            menu.UpdateRoomAccessCodeField.text = menu.StartRoomAccessCodeField.text = code;
            menu.UpdateRoomNameField.text = "Renamed";
            menu.UpdateRoomButton.OnPointerClick(click);
            Run(() => Log.Contains($"Room \"Renamed\" with access code: {code}"));
            menu.StartRoomButton.OnPointerClick(click);
            Run(() => Log.Count(l => l.StartsWith("Room \"Renamed\"")) == 2);
            // Reads the room directly through ApiAccess.ShowRoom to confirm the rename and that
            // started_at is set.
            Room room = null;
            menu.StartCoroutine(ApiAccess.ShowRoom(code, r => room = r.Info));
            Run(() => room != null);
            Assert.Equal("Renamed", room.name);
            Assert.NotNull(room.started_at);
        }

        [Fact]
        public void ApiClientRunsARoomWithTeamsPlayersAnswersAndRoomCodes()
        {
            // The ResetPrefs component is used here only as a host for StartCoroutine.
            var runner = Add<ResetPrefs>();
            Start();
            // Call turns a callback-style ApiAccess coroutine into a return value. It starts the
            // coroutine on runner, stores whatever the callback receives, and returns once Run
            // sees it non-null. T is limited to classes so that null can mean no reply yet.
            T Call<T>(System.Func<System.Action<T>, System.Collections.IEnumerator> request) where T : class
            {
                T result = null;
                runner.StartCoroutine(request(r => result = r));
                Run(() => result != null);
                return result;
            }

            // Creates an AllPlay room with two named teams. 'Blå' checks that a non-ASCII team
            // name survives the round trip.
            var created = Call<RoomResponse>(cb => ApiAccess.CreateRoom(new ActionQuiz.RequestObjects.RoomName(null, "Quiz", "AllPlay", false, true, false, false, null, new[] { "Red", "Blå" }), cb));
            Room room = created.Info;
            Assert.True(created.Successful);
            Assert.Equal(new[] { "Red", "Blå" }, room.teams.Select(t => t.name));
            Assert.Equal("AllPlay", room.game_data.type);

            // question_no and question_open are changed on the local copy, sent with UpdateRoom,
            // then read back by ShowRoom to show that the server kept them.
            room.game_data.question_no = 2;
            room.game_data.question_open = true;
            Assert.True(Call<RoomResponse>(cb => ApiAccess.UpdateRoom(room, cb)).Info.game_data.question_open);
            Assert.Equal(2, Call<RoomResponse>(cb => ApiAccess.ShowRoom(room.access_code, cb)).Info.game_data.question_no);

            // A StubGameplayManager with three local teams becomes the Instance. CreateTeam with
            // sort 2 must then write the new server id into game.teams[2].teamID.
            var game = Go().AddComponent<StubGameplayManager>();
            game.teams = new List<TeamClass> { new TeamClass("Red", 0), new TeamClass("Blue", 1), new TeamClass("Green", 2) };
            GeneralGameplayManager.Instance = game;
            Team green = Call<TeamResponse>(cb => ApiAccess.CreateTeam(room.access_code, "Green", cb, 2)).Info;
            Assert.Equal(green.id, game.teams[2].teamID);
            var client = new System.Net.Http.HttpClient();
            // Range(3, 200) posts 200 teams with sorts 3 to 202 all at once. Added to Red, Blå and
            // Green that makes 203, so none of the concurrent creates may be lost.
            System.Threading.Tasks.Task.WaitAll(Enumerable.Range(3, 200).Select(i => client.PostAsync(QuizServerHost.Url + $"rooms/{room.access_code}/teams.json",
                new System.Net.Http.StringContent("{\"team\":{\"name\":\"T" + i + "\",\"sort\":" + i + "}}", System.Text.Encoding.UTF8, "application/json"))).ToArray());
            Assert.Equal(203, Call<RoomResponse>(cb => ApiAccess.ShowRoom(room.access_code, cb)).Info.teams.Length);

            string ann = QuizServerHost.Post($"rooms/{room.access_code}/players.json", "{\"player\":{\"name\":\"Ann\",\"team_name\":\"Red\"}}");
            // Ann's id is parsed from the raw reply so that her answers can refer to her.
            int annId = JsonUtility.FromJson<Player>(ann).id;
            QuizServerHost.Post($"rooms/{room.access_code}/players.json", "{\"player\":{\"name\":\"Bob\",\"team_name\":\"Green\"}}");
            // Ann answers question 2 twice, A then B. GetAnswers for question 2 returns only B, so
            // a later answer from the same player replaces her earlier one, and question 3 has no
            // answers.
            QuizServerHost.Post($"rooms/{room.access_code}/answers.json", "{\"answer\":{\"player_id\":" + annId + ",\"question_no\":2,\"choice\":\"A\"}}");
            QuizServerHost.Post($"rooms/{room.access_code}/answers.json", "{\"answer\":{\"player_id\":" + annId + ",\"question_no\":2,\"choice\":\"B\"}}");
            Players players = Call<PlayersResponse>(cb => ApiAccess.GetPlayers(room.access_code, cb)).Info;
            Assert.Equal(new[] { "Ann:Red", "Bob:Green" }, players.PlayerInfos.Select(p => p.name + ":" + p.team_name));
            Answer[] answers = Call<AnswersResponse>(cb => ApiAccess.GetAnswers(room.access_code, cb, 2)).Info.AnswerInfos;
            Assert.Equal("B", Assert.Single(answers).choice);
            Assert.Empty(Call<AnswersResponse>(cb => ApiAccess.GetAnswers(room.access_code, cb, 3)).Info.AnswerInfos);

            Pointer code = Call<PointerResponse>(cb => ApiAccess.CreatePointer(cb, "QUIZ1")).Info;
            Assert.Contains(Call<PointersResponse>(cb => ApiAccess.IndexPointers(cb)).Info.PointerInfos, p => p.pointer_code == "QUIZ1");
            // DeletePointer reports through a bool, so it cannot go through Call. A nullable bool
            // stands for no reply yet.
            bool? deleted = null;
            runner.StartCoroutine(ApiAccess.DeletePointer(ok => deleted = ok, code.url));
            Run(() => deleted != null);
            Assert.True(deleted);
            Assert.DoesNotContain(Call<PointersResponse>(cb => ApiAccess.IndexPointers(cb)).Info.PointerInfos, p => p.pointer_code == "QUIZ1");

            // An unknown access code gives Successful false, with 'Room not found' among Errors.
            RoomResponse missing = Call<RoomResponse>(cb => ApiAccess.ShowRoom("NOPE", cb));
            Assert.False(missing.Successful);
            Assert.Contains("Room not found", missing.Errors);
        }
    }
}
