/*
 * Sends each request the quiz client makes to the web API and hands the parsed result to a
 * callback the caller supplies. Each public method is a coroutine. It builds a raw JSON upload and
 * a buffered download, yields on SendWebRequest, then branches once on network or HTTP error. On
 * failure the response body goes to the callback as the error text; on success the callback gets
 * an object parsed by JsonUtility. Every address is built from base_uri, so the production flag
 * picks the host for all later calls. SignIn, SignUp and PasswordReset share the static user, and
 * list endpoints return bare JSON arrays that JsonHelper wraps before parsing.
 */
using ActionQuiz;
using ActionQuiz.RequestObjects;
using ActionQuiz.ResponseObjects;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace ActionQuiz
{
    public class ApiAccess
    {
        #region base_uri stuff
        /// <summary>
        /// This flags whether or not we want to do live production, or staging requests 
        /// </summary>
        public static bool production = true;
        /// <summary>
        /// This URI is for the production instance
        /// </summary>
        public static readonly Uri production_uri = new Uri(Environment.GetEnvironmentVariable("QUIZ_API_URL") ?? "https://quiz-api.example/");

        /// <summary>
        /// This URI is for the staging instance.
        /// </summary>
        public static readonly Uri staging_uri = new Uri("https://quiz-api-staging.example/");

        /// <summary>
        /// This is the base API end point for the action quiz API. 
        /// Returns the production or the staging endpoint depending on the production flag.
        /// It is a static property so that every class can use it without looking it up.
        /// </summary>
        public static Uri base_uri
        {
            get
            {
                // production is a mutable static, so changing it redirects every Uri built after
                // the change; a request whose Uri was already built keeps its old host.
                if (production)
                {
                    return production_uri;
                }
                else
                {
                    return staging_uri;
                }
            }
        }

        /// <summary>
        /// This is the relative path to the end point for opening rooms
        /// </summary>
        public static readonly string rooms_relative_uri = "rooms";

        /// <summary>
        /// This is the relative path to the end point for signing in , as a teacher
        /// </summary>
        public static readonly string sign_in_relative_uri = "api/v1/users/sign_in";

        /// <summary>
        /// This is the relative path to the end point for signing out
        /// </summary>
        public static readonly string sign_out_relative_uri = "users/sign_out";

        /// <summary>
        /// This is the relative path to the end point for signing up
        /// </summary>
        public static readonly string sign_up_relative_uri = "api/v1/users";

        /// <summary>
        /// This is the relative path to the end point for resetting a password
        /// </summary>
        public static readonly string password_reset_relative_uri = "api/v1/users/password";

        /// <summary>
        /// These segments are nested under a room rather than used alone, for example
        /// rooms/{access_code}/players.json in GetPlayers and rooms/{access_code}/teams.json in
        /// CreateTeam.
        /// </summary>
        public static readonly string players_relative_uri = "players";
        public static readonly string answers_relative_uri = "answers";
        public static readonly string teams_relative_uri = "teams";
        /// <summary>
        /// Set from the parsed response body when SignIn, SignUp or PasswordReset succeeds, and
        /// never cleared in this class; only this class can assign it.
        /// </summary>
        public static User user { get; private set; }

        /// <summary>
        /// Used by CreatePointer and IndexPointers; DeletePointer does not build on it and takes a
        /// full address instead.
        /// </summary>
        public static readonly string pointer_relative_uri = "api/v1/room_pointers";    
        /// <summary>
        /// Timeout in seconds, applied only by GetPlayers and GetAnswers; every other request here
        /// keeps UnityWebRequest's default timeout.
        /// </summary>
        private static readonly int timeOutValue = 5;
        #endregion //base_uri stuff




        /// <summary>
        /// Sign a sign in request with the given credentials, this will setup the logged in user and populate the current organization
        /// </summary>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <param name="callback">Receives the user details once the request completes</param>
        /// <returns>An IEnumerator for use in a coroutine</returns>
        public static IEnumerator SignIn(string email, string password, Action<SignInResponse> callback)
        {
            // FormatAuth escapes both values and nests them under a user object with email and
            // password keys; the resulting string is encoded as ASCII bytes for the raw upload.
            byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonHelper.FormatAuth(email, password));
            UploadHandlerRaw uH = new UploadHandlerRaw(postData);
            uH.contentType = "application/json";
            DownloadHandlerBuffer dH = new DownloadHandlerBuffer();
            // Appending .json to the relative path gives api/v1/users/sign_in.json under whichever
            // host base_uri returns.
            Uri thisURI = new Uri(base_uri, sign_in_relative_uri + ".json");


            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "POST", dH, uH))
            {
                // A token saved by an earlier successful sign-in is sent back as a Bearer header;
                // when nothing is stored the header is left off.
                if (!String.IsNullOrEmpty(PlayerPrefs.GetString("api_token")))
                {
                    wr.SetRequestHeader("Authorization", $"Bearer {PlayerPrefs.GetString("api_token")}");
                }
                // Suspends the coroutine until the request finishes; the code below runs in a
                // later frame, still inside the using block, so wr is not yet disposed.
                yield return wr.SendWebRequest();

                // On failure the static user and the stored token are left as they were, and the
                // response body, not wr.error, goes into Errors so the caller sees the server's
                // message; the log only records the transport error.
                if (wr.isNetworkError || wr.isHttpError)
                {
                    Debug.Log(wr.error);
                    callback(new SignInResponse(wr.downloadHandler.text, false, null));
                }
                else
                {
                    //populate the user object
                    user = JsonUtility.FromJson<User>(wr.downloadHandler.text);
                    // Stored so the next SignIn call can send it in the Authorization header.
                    PlayerPrefs.SetString("api_token", user.api_token);
                    PlayerPrefs.SetString("password", null);
                    // On success Errors gets whatever wr.error holds, and Info is the same User
                    // object that the static user now refers to.
                    callback(new SignInResponse(wr.error, true, user));
                }
            }
        }

        /// <summary>
        /// Sends a DELETE with no body and reports the outcome only as text. The callback always
        /// runs, success or not, with the HTTP status code, a colon and the body, such as "200:
        /// {}". It does not touch user or the saved token.
        /// </summary>
        public static IEnumerator SignOut(Action<string> callback)
        {
            // A raw upload handler built from null carries no data; the GET and DELETE methods
            // below use the same pattern.
            UploadHandlerRaw uH = new UploadHandlerRaw(null);
            DownloadHandlerBuffer dH = new DownloadHandlerBuffer();
            Uri thisURI = new Uri(base_uri, sign_out_relative_uri + ".json");

            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "DELETE", dH, uH))
            {
                yield return wr.SendWebRequest();
                //regardless, of the request we need to remove the user if for no other reason than a log message
                callback($"{wr.responseCode}: {wr.downloadHandler.text}");
            }
        }

        /// <summary>
        /// Same flow as SignIn, but FormatSignUp's body also carries password_confirmation and the
        /// registration value as registration_code. The path has no .json suffix, no Authorization
        /// header is sent, and no token is written to PlayerPrefs.
        /// </summary>
        public static IEnumerator SignUp(string email, string password, string password_confirmation, string registration, Action<SignInResponse> callback)
        {
            byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonHelper.FormatSignUp(email, password, password_confirmation, registration));
            UploadHandlerRaw uH = new UploadHandlerRaw(postData);
            uH.contentType = "application/json";
            DownloadHandlerBuffer dH = new DownloadHandlerBuffer();
            Uri thisURI = new Uri(base_uri, sign_up_relative_uri);

            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "POST", dH, uH))
            {
                yield return wr.SendWebRequest();
                if (wr.isNetworkError || wr.isHttpError)
                {
                    Debug.Log(wr.error);
                    callback(new SignInResponse(wr.downloadHandler.text, false, null));
                }
                else
                {
                    //populate the user object
                    user = JsonUtility.FromJson<User>(wr.downloadHandler.text);
                    // The parsed user replaces the static user, even though its token is not saved
                    // to PlayerPrefs here.
                    callback(new SignInResponse(wr.error, true, user));
                }
            }
        }
        /// <summary>
        /// Posts only the email, which FormatReset wraps under a user object, to the password path
        /// with no .json suffix. As in SignUp, a successful body is parsed as a User and replaces
        /// the static user.
        /// </summary>
        public static IEnumerator PasswordReset(string email, Action<SignInResponse> callback)
        {
            byte[] postData = System.Text.Encoding.UTF8.GetBytes(JsonHelper.FormatReset(email));
            UploadHandlerRaw uH = new UploadHandlerRaw(postData);
            uH.contentType = "application/json";
            DownloadHandlerBuffer dH = new DownloadHandlerBuffer();
            Uri thisURI = new Uri(base_uri, password_reset_relative_uri);

            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "POST", dH, uH))
            {
                yield return wr.SendWebRequest();
                if (wr.isNetworkError || wr.isHttpError)
                {
                    Debug.Log(wr.error);
                    callback(new SignInResponse(wr.downloadHandler.text, false, null));
                }
                else
                {
                    //populate the user object
                    user = JsonUtility.FromJson<User>(wr.downloadHandler.text);
                    callback(new SignInResponse(wr.error, true, user));
                }
            }
        }



        #region rooms
        /// <summary>
        /// Allow teachers to create rooms and adding teams to the rooms
        /// </summary>
        /// <param name="name"></param>
        /// <param name="game_type"></param>
        /// <param name="randomTeams"></param>
        /// <param name="collectName"></param>
        /// <param name="collectEmail"></param>
        /// <param name="collectID"></param>
        /// <param name="pointerCode">The Pointer Code for sorting rooms</param>
        /// <returns>An IEnumerator for use in a coroutine</returns>
        internal static IEnumerator CreateRoom(string name, Action<RoomResponse> callback, string game_type, bool randomTeams = false, bool collectName = true, bool collectEmail = false, bool collectID = false, string pointerCode = null)
        {
            // Builds the request object with no access code and no team names, so the RoomName
            // constructor leaves teams_attributes null and fills game_data with question 1,
            // answer_count 5 and type game_type; the JSON is then wrapped as { "room": {...} }.
            string jsonString = JsonHelper.Wrap("room", JsonUtility.ToJson(new RoomName(access_code: null, name: name, game_type: game_type, random_teams: randomTeams, collect_name: collectName, collect_email: collectEmail, collect_identification: collectID, pointer_code: pointerCode)));

            UploadHandlerRaw uH = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(jsonString));
            uH.contentType = "application/json";
            DownloadHandler dH = new DownloadHandlerBuffer();
            Uri thisURI = new Uri(base_uri, rooms_relative_uri + ".json");

            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "POST", dH, uH))
            {
                yield return wr.SendWebRequest();
                if (wr.isNetworkError || wr.isHttpError)
                {
                    // Failure hands back an empty Room rather than null, so callers that read Info
                    // fields get default values; UpdateRoom differs and passes null.
                    callback(new RoomResponse(wr.downloadHandler.text, false, new Room()));
                }
                else
                {
                    Debug.Log(wr.downloadHandler.text);
                    Room resultRoom = JsonUtility.FromJson<Room>(wr.downloadHandler.text);
                    callback(new RoomResponse(wr.error, true, resultRoom));
                }
            }
        }
        /// <summary>
        /// Same request as the overload above, but the caller supplies the whole RoomName, which
        /// lets it send team names through teams_attributes or its own game_data values.
        /// </summary>
        internal static IEnumerator CreateRoom(RoomName thisRoom, Action<RoomResponse> callback)
        {
            string jsonString = JsonHelper.Wrap("room", JsonUtility.ToJson(thisRoom));

            UploadHandlerRaw uH = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(jsonString));
            uH.contentType = "application/json";
            DownloadHandler dH = new DownloadHandlerBuffer();
            Uri thisURI = new Uri(base_uri, rooms_relative_uri + ".json");

            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "POST", dH, uH))
            {
                yield return wr.SendWebRequest();
                if (wr.isNetworkError || wr.isHttpError)
                {
                    callback(new RoomResponse(wr.downloadHandler.text, false, new Room()));
                }
                else
                {
                    Room resultRoom = JsonUtility.FromJson<Room>(wr.downloadHandler.text);
                    callback(new RoomResponse(wr.error, true, resultRoom));
                }
            }
        }    

        /// <summary>
        /// Adds a team to the given room; the index (sort order) defaults to 0
        /// </summary>
        /// <param name="access_code">The access_code of the room to add the team to</param>
        /// <param name="teamName">The name of the team to add</param>
        /// <param name="callback">This callback function will be evoked on the completion of the http request</param>
        /// <returns>Yields to an IEnumerator for use in a coroutine</returns>
        internal static IEnumerator CreateTeam(string access_code, string teamName, Action<TeamResponse> callback, int? index = null)
        {
            // A null index becomes sort 0, so CreateTeam("ABC", "Red", cb) posts a team named Red
            // with sort 0, wrapped under a team key.
            string jsonString = JsonHelper.Wrap("team", JsonUtility.ToJson(new TeamCreate(index ?? 0, teamName)));
            UploadHandlerRaw uH = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(jsonString));
            uH.contentType = "application/json";
            DownloadHandler dH = new DownloadHandlerBuffer();
            // The team is posted under its room; access_code ABC gives rooms/ABC/teams.json.
            Uri thisURI = new Uri(base_uri, $"{rooms_relative_uri}/{access_code}/{teams_relative_uri}.json");

            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "POST", dH, uH))
            {
                yield return wr.SendWebRequest();
                if (wr.isNetworkError || wr.isHttpError)
                {
                    // Every TeamResponse constructor writes Info.id into
                    // GeneralGameplayManager.Instance.teams at index Info.sort. Here the empty
                    // Team has sort 0 and id 0, so this path writes 0 into the first team's
                    // teamID.
                    callback(new TeamResponse(wr.downloadHandler.text, false, new Team()));
                }
                else
                {
                    // The sort the server returns picks which local team receives the server id
                    // when TeamResponse is built on the next line.
                    Team thisTeam = JsonUtility.FromJson<Team>(wr.downloadHandler.text);
                    callback(new TeamResponse(wr.error, true, thisTeam));
                }
            }        
        }

        /// <summary>
        /// An http request to get back the given room via the access_code
        /// </summary>
        /// <param name="access_code">The access_code of the room to retrieve</param>
        /// <param name="callback">This callback function will be evoked on the completion of the http request</param>
        /// <returns>Yields to an IEnumerator for use in a coroutine</returns>
        internal static IEnumerator ShowRoom(string access_code, Action<RoomResponse> callback)
        {
            UploadHandler uH = new UploadHandlerRaw(null);
            DownloadHandler dH = new DownloadHandlerBuffer();
            // The room is addressed by its access code; ABC gives rooms/ABC.json.
            Uri thisURI = new Uri(base_uri, $"{rooms_relative_uri}/{access_code}.json");


            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "GET", dH, uH))
            {
                yield return wr.SendWebRequest();
                if (wr.isNetworkError || wr.isHttpError)
                {
                    callback(new RoomResponse(wr.downloadHandler.text, false, new Room()));
                }
                else
                {
                    Room thisRoom = JsonUtility.FromJson<Room>(wr.downloadHandler.text);
                    Debug.Log(wr.downloadHandler.text);
                    callback(new RoomResponse(wr.error, true, thisRoom));
                }
            }
        }

        /// <summary>
        /// An http request to retrieve an index of rooms for the given user 
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        internal static IEnumerator IndexRooms(Action<RoomsResponse> callback)
        {
            UploadHandler uH = new UploadHandlerRaw(null);
            DownloadHandler dH = new DownloadHandlerBuffer();
            Uri thisURI = new Uri(base_uri, rooms_relative_uri + ".json");

            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "GET", dH, uH))
            {
                yield return wr.SendWebRequest();
                if (wr.isNetworkError || wr.isHttpError)
                {
                    // Failure passes null Info rather than an empty Rooms, so callers must check
                    // Successful first.
                    callback(new RoomsResponse(wr.downloadHandler.text, false, null));
                }
                else
                {
                    // JsonUtility cannot parse a bare top-level array, so [ {...}, {...} ] becomes
                    // { "RoomInfos": [ ... ] }. The key must match the Rooms.RoomInfos field name
                    // exactly, or that field is not filled.
                    string wrappedString = JsonHelper.Wrap("RoomInfos", wr.downloadHandler.text);
                    callback(new RoomsResponse(wr.error, true, JsonUtility.FromJson<Rooms>(wrappedString)));
                }
            }
        }
        #endregion //rooms

        #region players
        /// <summary>
        /// An http request to retrieve an index of players for the given room
        /// </summary>
        /// <param name="access_code"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        internal static IEnumerator GetPlayers(string access_code, Action<PlayersResponse> callback)
        {
            UploadHandler uH = new UploadHandlerRaw(null);
            DownloadHandler dH = new DownloadHandlerBuffer();
            Uri thisURI = new Uri(base_uri, $"{rooms_relative_uri}/{access_code}/{players_relative_uri}.json");

            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "GET", dH, uH))
            {
                // Gives up after timeOutValue seconds, and a timeout takes the error branch like
                // any other network failure.
                wr.timeout = timeOutValue;
                yield return wr.SendWebRequest();
                if (wr.isNetworkError || wr.isHttpError)
                {
                    callback(new PlayersResponse(wr.downloadHandler.text, false, null));
                }
                else
                {
                    // Same wrapping as IndexRooms, keyed to the Players.PlayerInfos field.
                    string wrappedString = JsonHelper.Wrap("PlayerInfos", wr.downloadHandler.text);
                    callback(new PlayersResponse(wr.error, true, JsonUtility.FromJson<Players>(wrappedString)));
                }
            }
        }
        #endregion //Players

        #region answers
        /// <summary>
        /// An http request to retrieve an index of answers for the given room
        /// </summary>
        /// <param name="access_code">The Access Code for the given game room</param>
        /// <param name="callback">The callback to process the request once it completes</param>
        /// <param name="question_no">The question_no that we want to get back the answers for.  Defaults to null, meaning all answers</param>
        /// <returns></returns>
        internal static IEnumerator GetAnswers(string access_code, Action<AnswersResponse> callback, int? question_no = null)
        {
            UploadHandler uH = new UploadHandlerRaw(null);
            DownloadHandler dH = new DownloadHandlerBuffer();
            // A null question_no requests every answer. Otherwise the number goes into a query
            // string after the .json suffix, so room ABC and question 3 give
            // rooms/ABC/answers.json?question_no=3.
            Uri thisURI = question_no == null ? new Uri(base_uri, $"{rooms_relative_uri}/{access_code}/{answers_relative_uri}.json") : new Uri(base_uri, $"{rooms_relative_uri}/{access_code}/{answers_relative_uri}.json?question_no={question_no.ToString()}");

            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "GET", dH, uH))
            {
                wr.timeout = timeOutValue;
                yield return wr.SendWebRequest();
                if (wr.isNetworkError || wr.isHttpError)
                {
                    callback(new AnswersResponse(wr.downloadHandler.text, false, null));
                }
                else
                {
                    //because unity doesn't play nice with arrays as the root element of a json object, we're wrapping the string to get around this.
                    string wrappedString = JsonHelper.Wrap("AnswerInfos", wr.downloadHandler.text);
                    callback(new AnswersResponse(wr.error, true, JsonUtility.FromJson<Answers>(wrappedString)));
                }
            }
        }
        #endregion

        #region other
        /// <summary>
        /// Sends the whole Room, wrapped under a room key, as a PUT to the room's own address built
        /// from update_object.access_code, so that field must be set. The reply is parsed as the
        /// updated Room.
        /// </summary>
        internal static IEnumerator UpdateRoom(Room update_object, Action<RoomResponse> callback)
        {
            string jsonString = JsonHelper.Wrap("room", JsonUtility.ToJson(update_object));
            UploadHandlerRaw uH = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(jsonString));
            uH.contentType = "application/json";
            DownloadHandler dH = new DownloadHandlerBuffer();
            Uri thisURI = new Uri(base_uri, $"{rooms_relative_uri}/{update_object.access_code}.json");
            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "PUT", dH, uH))
            {
                yield return wr.SendWebRequest();
                Debug.Log("Sent Web Request");
                if (wr.isNetworkError || wr.isHttpError)
                {
                    // Unlike CreateRoom and ShowRoom, failure here passes a null Room, so callers
                    // must check Successful before reading Info.
                    callback(new RoomResponse(wr.downloadHandler.text, false, null));
                }
                else
                {
                    Room updatedRoom = JsonUtility.FromJson<Room>(wr.downloadHandler.text);
                    callback(new RoomResponse(wr.error, true, updatedRoom));
                }
            }
        }

        #endregion
        #region pointers
        /// <summary>
        /// Allow teachers to create pointers (They will have a default if they don't want to speciy a name)
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="name"></param>
        /// <returns>An IEnumerator for use in a coroutine</returns>
        internal static IEnumerator CreatePointer(Action<PointerResponse> callback, string name)
        {
            // PointerCreate replaces a null or empty name with five random capital letters, so a
            // call without a name still posts a pointer_code; the object is wrapped under a
            // room_pointer key.
            string jsonString = JsonHelper.Wrap("room_pointer", JsonUtility.ToJson(new PointerCreate(pointer_code: name)));
            UploadHandlerRaw uH = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(jsonString));
            uH.contentType = "application/json";
            DownloadHandler dH = new DownloadHandlerBuffer();
            Uri thisURI = new Uri(base_uri, pointer_relative_uri + ".json");

            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "POST", dH, uH))
            {
                yield return wr.SendWebRequest();
                if (wr.isNetworkError || wr.isHttpError)
                {
                    Debug.Log(wr.downloadHandler.text);
                    // Failure returns an empty Pointer rather than null, matching CreateRoom.
                    callback(new PointerResponse(wr.downloadHandler.text, false, new Pointer()));
                }
                else
                {
                    Debug.Log(wr.downloadHandler.text);
                    Pointer resultPointer = JsonUtility.FromJson<Pointer>(wr.downloadHandler.text);
                    callback(new PointerResponse(wr.error, true, resultPointer));
                }
            }
        }
        /// <summary>
        /// An http request to retrieve an index of pointers for the current organization
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        internal static IEnumerator IndexPointers(Action<PointersResponse> callback)
        {
            UploadHandler uH = new UploadHandlerRaw(null);
            DownloadHandler dH = new DownloadHandlerBuffer();
            Uri thisURI = new Uri(base_uri, pointer_relative_uri + ".json");

            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "GET", dH, uH))
            {
                yield return wr.SendWebRequest();
                if (wr.isNetworkError || wr.isHttpError)
                {
                    // Failure passes null Info rather than an empty Pointers.
                    callback(new PointersResponse(wr.downloadHandler.text, false, null));
                }
                else
                {
                    // Wrapped for the same reason as in IndexRooms, keyed to the
                    // Pointers.PointerInfos field.
                    string wrappedString = JsonHelper.Wrap("PointerInfos", wr.downloadHandler.text);
                    callback(new PointersResponse(wr.error, true, JsonUtility.FromJson<Pointers>(wrappedString)));
                }
            }
        }


        /// <summary>
        /// Deletes whatever address the caller passes rather than a path under base_uri, and
        /// reports only success or failure; the response body is never read.
        /// </summary>
        internal static IEnumerator DeletePointer(Action<bool> callback, string pointerURL)
        {
            UploadHandler uH = new UploadHandlerRaw(null);
            DownloadHandler dH = new DownloadHandlerBuffer();
            // new Uri(string) needs an absolute address; a relative path makes it throw before any
            // request is sent.
            Uri thisURI = new Uri(pointerURL);

            using (UnityWebRequest wr = new UnityWebRequest(thisURI, "DELETE", dH, uH))
            {
                yield return wr.SendWebRequest();
                if (wr.isNetworkError || wr.isHttpError)
                {
                    callback(false);
                }
                else
                {
                    callback(true);
                }
            }

        }
        #endregion
    }
}
