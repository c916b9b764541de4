/*
 * Exposes the show-final-answer button as a public field; the class has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalPanelScript : MonoBehaviour
{
    public Button showFinalAnswerButton;
}
