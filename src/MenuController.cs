/*
 * Wires debug buttons to ApiAccess coroutines that sign in, sign out, create a room, look up, rename
 * or start one room by access code or list all rooms, and logs each response to the Unity console.
 * Each press starts its own coroutine on this component and passes it a callback. The callback
 * checks Successful and logs either the returned fields or the errors. The fields are set in the
 * inspector, and the listeners are added once in Awake.
 */
using ActionQuiz;
using ActionQuiz.ResponseObjects;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {

  // Authentication Debug Elements
  [Header ("Authentication")]
  public InputField EmailField;
  public InputField PasswordField;
  public Button     SignInButton;
  public Button SignOutButton;

  //Room Debug Elements
  [Header ("Rooms")]
  // CREATE ROOM
  public Button CreateRoomButton;
  public InputField RoomNameField;
  // SHOW ROOM
  public Button ShowRoomButton;
  public InputField RoomAccessCodeField;
  // INDEX ROOMS
  public Button IndexRoomButton;
  // UPDATE ROOM
  public Button UpdateRoomButton;
  public InputField UpdateRoomNameField;
  public InputField UpdateRoomAccessCodeField;
  // START ROOM
  public Button StartRoomButton;
  public InputField StartRoomAccessCodeField;

  /// <summary>
  /// Runs once per instance before the first frame, so each handler is attached before any click
  /// can arrive.
  /// </summary>
  public void Awake () {
    SignInButton.onClick.AddListener (OnSignInButtonPress);
    SignOutButton.onClick.AddListener (OnSignOutButtonPress);

    CreateRoomButton.onClick.AddListener (OnCreateRoomButtonPress);
    ShowRoomButton.onClick.AddListener (OnShowRoomButtonPress);
    IndexRoomButton.onClick.AddListener (OnIndexRoomButtonPress);
    UpdateRoomButton.onClick.AddListener (OnUpdateRoomButtonPress);
    StartRoomButton.onClick.AddListener (OnStartRoomButtonPress);
  }

  private void OnSignOutButtonPress () {
    StartCoroutine(ApiAccess.SignOut(OnSignOutResponse));
  }

  /// <summary>
  /// The field texts are read at press time, so the values typed when the button is clicked are the
  /// ones sent. The coroutine runs on this MonoBehaviour and stops if its GameObject is deactivated
  /// or destroyed.
  /// </summary>
  private void OnSignInButtonPress () {
    StartCoroutine(
      ApiAccess.SignIn(
        EmailField.text,
        PasswordField.text,
        OnSigninResponse
      )
    );
  }

  private void OnCreateRoomButtonPress () {
    StartCoroutine(
      ApiAccess.CreateRoom(
        RoomNameField.text,
        OnShowRoomResponse,
        GeneralGameData.Instance.GameType.ToString()
      )
    );
  }

  /// <summary>
  /// The access code is passed exactly as typed, even when it is empty.
  /// </summary>
  private void OnShowRoomButtonPress () {
    StartCoroutine(
      ApiAccess.ShowRoom(
        RoomAccessCodeField.text,
        OnShowRoomResponse
      )
    );
  }

  private void OnIndexRoomButtonPress () {
    StartCoroutine(
      ApiAccess.IndexRooms(
        OnIndexRoomResponse
      )
    );
  }

  private void OnUpdateRoomButtonPress () {
    StartCoroutine(
      ApiAccess.ShowRoom(
        UpdateRoomAccessCodeField.text,
        response => OnRoomToChange(response, room => room.name = UpdateRoomNameField.text)
      )
    );
  }

  private void OnStartRoomButtonPress () {
    StartCoroutine(
      ApiAccess.ShowRoom(
        StartRoomAccessCodeField.text,
        response => OnRoomToChange(response, room => room.started_at = System.DateTime.Now.ToString("o"))
      )
    );
  }

  /// <summary>
  /// Changes the room as the server has it and sends it back; the reply is logged as a shown room.
  /// </summary>
  private void OnRoomToChange (RoomResponse response, System.Action<Room> change) {
    if (response.Successful) {
      change(response.Info);
      StartCoroutine(ApiAccess.UpdateRoom(response.Info, OnShowRoomResponse));
    } else {
      Debug.Log ("ERRORS:" + response.Errors);
    }
  }

  /// <summary>
  /// The sign-in coroutine calls this with its parsed result. On failure, only Errors is logged,
  /// joined to the prefix as a string.
  /// </summary>
  private void OnSigninResponse (SignInResponse response) {
    if (response.Successful) {
      Debug.Log ("Signed in as " + response.Info.email);
    } else {
      Debug.Log ("ERRORS:" + response.Errors);
    }
  }

  private void OnSignOutResponse (string text) {
    Debug.Log (text);
  }

  /// <summary>
  /// Logs one line per entry in RoomInfos. For example, a room named Quiz with code ABC logs: Found
  /// Room "Quiz" with access code: ABC.
  /// </summary>
  private void OnIndexRoomResponse (RoomsResponse response) {
    if (response.Successful) {
      foreach (Room roomInfo in response.Info.RoomInfos) {
        Debug.Log (
          string.Format (
            "Found Room \"{0}\" with access code: {1}",
            roomInfo.name,
            roomInfo.access_code
          )
        );
      }
    } else {
      Debug.Log ("ERRORS:" + response.Errors);
    }
  }

  private void OnShowRoomResponse (RoomResponse response) {
    if (response.Successful) {
      Debug.Log (
          string.Format (
            "Room \"{0}\" with access code: {1}",
            response.Info.name,
            response.Info.access_code
          )
        );
    } else {
      Debug.Log ("ERRORS:" + response.Errors);
    }
  }

}
