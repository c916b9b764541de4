/*
 * Confirms the wager field's entry from a button or the Return or keypad Enter key, but only when
 * the text parses as a whole number of zero or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class WagerEnter : MonoBehaviour
{

    public  Categories.WagerFieldScript wagerField;

    public void ConfirmWager()
    {
       
        if (int.TryParse(wagerField.thisField.text, out int value))
        {
            if (value >= 0)
            {
                wagerField.ConfirmWager();
            }
        }
       
    }
    
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            ConfirmWager();
        }
    }
}
