/*
 * Collects a serial key typed across two input boxes, moving focus from the first box to the
 * second and then to the email box once four characters are typed. GetSerialKey joins the two
 * halves with a dash.
 */
using TMPro;
using UnityEngine;

public class NewUserSerialPanel : MonoBehaviour
{
    public GameObject serialEntryBox1;
    public GameObject serialEntryBox2;
    public TMP_InputField emailBox, passwordBox, passwordConfirmBox;
    public GameObject emailEntryBox;
   
    private int charactersInActiveBox = 0;
    private GameObject activeInputField;
    private bool canAutoJumpInputFields = false;

    public string serialKey = null;

    private void Start()
    {
        serialEntryBox1.GetComponent<TMP_InputField>().ActivateInputField();
        canAutoJumpInputFields = true;
    }

    private void Update()
    {
        if (canAutoJumpInputFields)
        {
            if (activeInputField != null)
            {
                // The active box is tracked from focus each frame, so the length check acts on
                // whichever serial box was focused last.
                charactersInActiveBox = activeInputField.GetComponent<TMP_InputField>().text.Length;

                // Jump to next serial entry textbox after 4 characters have been entered
                if (charactersInActiveBox > 0 && charactersInActiveBox == 4) 
                {
                    JumpToNextInputField();
                }
            }

            if (serialEntryBox1.GetComponent<TMP_InputField>().isFocused)
                activeInputField = serialEntryBox1;
            if (serialEntryBox2.GetComponent<TMP_InputField>().isFocused)
                activeInputField = serialEntryBox2;
        }
    }

    private void JumpToNextInputField()
    {
        // Focus only moves into an empty box, so editing a filled box does not jump; leaving the
        // second box turns auto-jumping off for good.
        if (activeInputField == serialEntryBox1 && serialEntryBox2.GetComponent<TMP_InputField>().text.Length == 0)
            serialEntryBox2.GetComponent<TMP_InputField>().ActivateInputField();

        if (activeInputField == serialEntryBox2)
        {
            canAutoJumpInputFields = false;

            if (emailEntryBox.GetComponent<TMP_InputField>().text.Length == 0)
                emailEntryBox.GetComponent<TMP_InputField>().ActivateInputField();
        }
    }

    public string GetSerialKey()
    {
        TMP_InputField inputField1 = serialEntryBox1.GetComponent<TMP_InputField>();
        TMP_InputField inputField2 = serialEntryBox2.GetComponent<TMP_InputField>();

        if (!string.IsNullOrEmpty(inputField1.text) && !string.IsNullOrEmpty(inputField2.text))
        {
            // Only the combined length is checked, so halves of 3 and 5 characters also pass,
            // giving a key like ABC-DEFGH; otherwise null is returned and serialKey keeps its old
            // value.
            if ((inputField1.text + inputField2.text).Length == 8)
            {
                serialKey = $"{inputField1.text}-{inputField2.text}";
            }
            else
            {
                return null;
            }

            return serialKey;
        }
        else
        {    
            return null;
        }
    }
}
