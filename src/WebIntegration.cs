using System;
using System.Collections;
using System.Linq;
using ActionQuiz;
using ActionQuiz.RequestObjects;
using ActionQuiz.ResponseObjects;
using UnityEngine;

/// <summary>
/// The game side of the online mode: creates the game's room (under a room code when one is
/// given) and its teams on the quiz web API, pushes room updates, and polls the room's players
/// and answers for the game manager.
/// </summary>
public class WebIntegration : MonoBehaviour
{
    public ErrorLog _messageLog;
    public string access_code;
    public string[] teamNames;
    public bool randomTeams;
    public bool newRoom = true;
    public bool connectedToRoom;
    public bool addingPlayers;
    public bool newPlayerResponse;
    public Players lastPlayerResponse;
    public Answers lastAnswerResponse;
    public string pollingOpenedTime;
    public float pollInterval = 1f;
    private float _nextPlayerPoll;

    void Update()
    {
        // While players join, the room's players are fetched every pollInterval seconds.
        if (connectedToRoom && addingPlayers && Time.time >= _nextPlayerPoll)
        {
            _nextPlayerPoll = Time.time + pollInterval;
            StartCoroutine(CheckPlayersCount());
        }
    }

    public void CreateRoom(string pointerCode = null)
    {
        GeneralGameData data = GeneralGameData.Instance;
        string name = string.IsNullOrEmpty(data.displayName) ? data.gameName : data.displayName;
        bool collectEmail = data.loginType == KeypadLogin.Email || data.loginType == KeypadLogin.Both;
        bool collectName = data.loginType != KeypadLogin.Email;
        var room = new RoomName(null, name, data.GameType.ToString(), randomTeams, collectName, collectEmail,
            data.loginType == KeypadLogin.NameID, string.IsNullOrEmpty(pointerCode) ? null : pointerCode, teamNames);
        StartCoroutine(ApiAccess.CreateRoom(room, RoomCreated));
    }

    private void RoomCreated(RoomResponse response)
    {
        if (!response.Successful)
        {
            _messageLog.DisplayMessage(response.Errors, true);
            return;
        }
        access_code = response.Info.access_code;
        connectedToRoom = true;
        addingPlayers = true;
        lastPlayerResponse = new Players { PlayerInfos = new Player[0] };
        GeneralGameplayManager.Instance.ConnectedToServer(response.Info, newRoom);
    }

    public void CreateTeam(string teamName, int index)
    {
        StartCoroutine(ApiAccess.CreateTeam(access_code, teamName, TeamCreated, index));
    }

    private void TeamCreated(TeamResponse response)
    {
        if (!response.Successful)
        {
            return;
        }
        Room room = GeneralGameplayManager.Instance.gameRoom;
        room.teams = (room.teams ?? new Team[0]).Where(t => t.sort != response.Info.sort).Append(response.Info).ToArray();
    }

    /// <summary>
    /// Sends the room to the server; with pollingOpened the poll's start time is kept for speed
    /// scoring. The game goes on with the room as the server stored it.
    /// </summary>
    public void UpdateRoomInfo(Room room, bool pollingOpened = false)
    {
        if (pollingOpened)
        {
            pollingOpenedTime = DateTime.Now.ToString("o");
        }
        StartCoroutine(ApiAccess.UpdateRoom(room, RoomUpdated));
    }

    public void PushToRoom(Room room)
    {
        UpdateRoomInfo(room);
    }

    private void RoomUpdated(RoomResponse response)
    {
        if (response.Successful && GeneralGameplayManager.Instance.gameRoom.access_code == response.Info.access_code)
        {
            GeneralGameplayManager.Instance.gameRoom = response.Info;
        }
    }

    /// <summary>
    /// Fetches the room's players; a changed list (or any list, with forceUpdate) is handed to the
    /// game manager through newPlayerResponse.
    /// </summary>
    public IEnumerator CheckPlayersCount(bool forceUpdate = false)
    {
        yield return ApiAccess.GetPlayers(access_code, response =>
        {
            if (response.Successful && (forceUpdate || lastPlayerResponse == null || lastPlayerResponse.PlayerInfos.Length != response.Info.PlayerInfos.Length))
            {
                lastPlayerResponse = response.Info;
                newPlayerResponse = true;
            }
        });
    }

    /// <summary>
    /// Fetches the players' answers while answering is open, and once more after it closes, and
    /// hands each result to the game manager.
    /// </summary>
    public IEnumerator CheckAnswers(int? question_no = null)
    {
        while (true)
        {
            yield return ApiAccess.GetAnswers(access_code, response =>
            {
                if (response.Successful)
                {
                    lastAnswerResponse = response.Info;
                    GeneralGameplayManager.Instance.SetPlayerAnswers(response.Info);
                }
            }, question_no);
            if (!Play.StateManager.ContainsState(Play.State.Answer))
            {
                yield break;
            }
            yield return new WaitForSeconds(pollInterval);
        }
    }
}
