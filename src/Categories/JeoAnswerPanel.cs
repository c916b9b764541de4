/*
 * The answer preview laid out for an answer slide with notes.
 */
using UnityEngine;
using UnityEngine.UI;

public class JeoAnswerPanel : MonoBehaviour
{
    public Image answerImage;
}
