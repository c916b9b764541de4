/*
 * Drives one slot button of the room-code list. Each press forwards its buttonIndex to the
 * PersistentCodeManager given in Initialize, which creates, deletes or plays that slot's code. The
 * manager calls Set with a code name, or Reset to clear the slot. These toggle the delete button
 * and, in play mode, hide or show the whole button. The assigned flag they set decides through
 * SetButtons whether the QR-code button is visible.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PersistentCodeButton : MonoBehaviour
{
    public string defaultText = "CREATE CODE";
    public GameObject deleteButton;
    public PersistentCodeManager manager;
    public TextMeshProUGUI label;
    public int buttonIndex;
    public bool playMode;
    public bool assigned;
    public Button viewQRButton;

    public void OnEnable(){
        SetButtons();
    }

    public void SetButtons(){
        if(viewQRButton != null){
            if(assigned){
                viewQRButton.gameObject.SetActive(true);
            }else{
                viewQRButton.gameObject.SetActive(false);
            }
        }
    }

    public void Initialize(PersistentCodeManager codeManager)
    {
        manager = codeManager;
        Reset();
    }

    public void CreatePressed()
    {
        manager.CreateCode(buttonIndex);
        
    }

    public void PlayPressed()
    {
        manager.CreateRoom(buttonIndex);
    }

    public void DeletePressed()
    {
        manager.DeleteButton(buttonIndex);
    }

    public void Reset()
    {
        assigned = false;
        if (deleteButton != null)
        {
            deleteButton.SetActive(false);
        }
        label.text = defaultText;

        // In play mode an empty slot is hidden entirely rather than showing the create text.
        if(playMode)
            gameObject.SetActive(false);
    }

    public void Set(string name)
    {
        label.text = name;
        if (deleteButton != null)
        {
            deleteButton.SetActive(true);
        }

        if(playMode)
            gameObject.SetActive(true);

        assigned = true;
    }

    public void ShowQRCode(){
        manager.qrCodeScript.GenerateQRCode(label.text);
        Backend.StateManager.PushState(Backend.State.ShowQRCode);
    }
}
