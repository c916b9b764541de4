/*
 * Holds the sound clips for correct and incorrect answers and hands them out in turn or at random;
 * AudioThemeHandler itself has empty Start and Update.
 */
using UnityEngine;


[System.Serializable]
public class AudioTheme
{
    public AudioClip[] correctClips;
    public AudioClip[] incorrectClips;
    int correctIndex;
    int incorrectIndex;


    /// <summary>
    /// Advances before reading, so with three clips successive calls return 1, 2, 0; an empty array
    /// throws on the modulo by zero.
    /// </summary>
    public AudioClip GetNextCorrect()
    {
        correctIndex++;
        correctIndex = correctIndex % correctClips.Length;
        return correctClips[correctIndex];
    }

    public AudioClip GetNextIncorrect()
    {
        incorrectIndex++;
        incorrectIndex = incorrectIndex % incorrectClips.Length;
        return incorrectClips[incorrectIndex];
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, and the pick becomes the point
    /// from which GetNextCorrect continues.
    /// </summary>
    public AudioClip GetRandomCorrect()
    {
        correctIndex = Random.Range(0, correctClips.Length);
        return correctClips[correctIndex];
    }

    public AudioClip GetRandomIncorrect()
    {
        incorrectIndex = Random.Range(0, incorrectClips.Length);
        return incorrectClips[incorrectIndex];
    }


}
public class AudioThemeHandler : MonoBehaviour
{


    void Start()
    {

    }

    void Update()
    {

    }
}
