/*
 * Manages a fixed set of room-code slots backed by pointer records on a web API. Each slot's URL
 * and code name are mirrored into PlayerPrefs under the keys pointer{i}URL and pointer{i}Name.
 * Enabling the object refreshes the list through CheckPointers, whose response fills slots in
 * order and clears the rest. Create and delete requests run as coroutines and re-query the list
 * when they return. The waiting image shows while a request runs, and selectedButton carries the
 * chosen slot from a button press to the confirm step or the create retry.
 */
using UnityEngine;
using ActionQuiz;
using ActionQuiz.ResponseObjects;
using epoching.easy_qr_code;
using TMPro;
using UnityEngine.UI;

public class PersistentCodeManager : MonoBehaviour
{
    public PersistentCodeButton[] roomCodeButtons;
    public GameObject deletePanel;

    public int selectedButton;
    
    public string testCode;

    public GameObject waitingImage;

    public TextMeshProUGUI deleteCodeLabel;

    public WebIntegration webManager;

    public QRCodeTitleScreen qrCodeScript;

    public void Start()
    {
        //Initialize the buttons with the manager.
        for (var i = 0; i < roomCodeButtons.Length; i++)
        {
            roomCodeButtons[i].Initialize(this);
            var keyPrefix = "pointer"+i;
            // Startup wipes the cached values for every slot; SetButtons refills them once the
            // index request answers.
            PlayerPrefs.SetString(keyPrefix + "URL", null);
            PlayerPrefs.SetString(keyPrefix + "Name", null);
        }
    }

    public void OnEnable(){
        waitingImage.SetActive(false);
        CloseDeletePanel();
        CheckPointers();
    }

    public void DeleteButton(int buttonIndex)
    {
        deletePanel.SetActive(true);
        selectedButton = buttonIndex;
        var keyName = "pointer" + selectedButton + "Name";
        // Reads the cached code name so the confirm panel shows which code will go; selectedButton
        // keeps the slot for ConfirmDelete.
        string existingCode = PlayerPrefs.GetString(keyName);
        deleteCodeLabel.text = existingCode;

        selectedButton = buttonIndex;
    }

    public void ConfirmDelete()
    {
        var keyName = "pointer" + selectedButton;
        // Deletion is requested by the slot's cached URL, not by its code name.
        var value = PlayerPrefs.GetString(keyName + "URL");

        waitingImage.SetActive(true);
        StartCoroutine(ApiAccess.DeletePointer(DeletePointerResponse, value));

        // The panel closes at once while the request is still running; the waiting image covers
        // the wait.
        CloseDeletePanel();
    }

    public void DeletePointerResponse(bool response)
    {
        // The success flag is not checked; the list is simply re-read from the server either way.
        waitingImage.SetActive(false);
        CheckPointers();
    }

    public void CloseDeletePanel()
    {
        if (deletePanel != null)
        {
            deletePanel.SetActive(false);
        }
    }

    public void CreateCode(int? buttonIndex = null)
    {
        // Without an index the previous selectedButton is reused, which is how the retry in
        // OnCreateCode targets the same slot.
        if (buttonIndex != null)
        {
            selectedButton = (int)buttonIndex;
        }

        var existingCode = PlayerPrefs.GetString("pointer"+selectedButton+"Name");
        // Only a slot with no cached code name sends a create request; an occupied slot does
        // nothing.
        if (string.IsNullOrEmpty(existingCode))
        {
            waitingImage.SetActive(true);
            StartCoroutine(ApiAccess.CreatePointer(OnCreateCode, testCode));
        }
    }

    public void OnCreateCode(PointerResponse response)
    {
        waitingImage.SetActive(false);
        if (string.IsNullOrEmpty(response.Errors))
        {
            // A pointer_code equal to the taken message means no code was granted, so the create
            // is retried for the same slot; any other code triggers a refresh.
            if (response.Info.pointer_code != "has already been taken")
            {
                CheckPointers();
            }
            else
            {
                CreateCode();
            }
        }
    }

    public void CheckPointers()
    {
        waitingImage.SetActive(true);
        StartCoroutine(ApiAccess.IndexPointers(CheckPointerResponse));
    }

    public void CheckPointerResponse(PointersResponse response)
    {
        waitingImage.SetActive(false);
        // A response with errors or no info leaves the buttons and cached values as they were.
        if (string.IsNullOrEmpty(response.Errors) && response.Info != null)
        {
            SetButtons(response);
        }
    }

    public void SetButtons(PointersResponse response)
    {
        for (var i = 0; i < roomCodeButtons.Length; i++)
        {
            var keyPrefix = "pointer" + i;

            // Slot i takes the i-th pointer; e.g. two pointers and four slots fill slots 0 and 1
            // and reset 2 and 3, and pointers beyond the slot count are ignored.
            if (i < response.Info.PointerInfos.Length)
            {   
                PlayerPrefs.SetString(keyPrefix + "URL", response.Info.PointerInfos[i].url);
                PlayerPrefs.SetString(keyPrefix + "Name", response.Info.PointerInfos[i].pointer_code);
                roomCodeButtons[i].Set(response.Info.PointerInfos[i].pointer_code);
            }
            else
            {
                PlayerPrefs.SetString(keyPrefix + "URL", null);
                PlayerPrefs.SetString(keyPrefix + "Name", null);
                roomCodeButtons[i].Reset();
            }
            // Runs after Set or Reset so the QR button follows the newly updated assigned flag.
            roomCodeButtons[i].SetButtons();
        }
    }

    public void CreateNewRoom()
    {
        CreateRoom();
    }

    public void CreateRoom(int? index = null)
    {
        // With no index a room is created without a code; with an index the slot's cached code
        // name is passed on.
        if (index == null)
        {
            webManager.CreateRoom();
        }
        else
        {
            selectedButton = (int)index;
            
            var existingCode = PlayerPrefs.GetString("pointer"+selectedButton+"Name");
            
            webManager.CreateRoom(existingCode);
        }
    }
    
    /// <summary>
    /// Refreshes scene and restarts the game
    /// </summary>
    public void RestartScene()
    {
        Utility.LoadPlayScene();
    }
}
