/*
 * Signs out through the API; once the callback runs it deletes all PlayerPrefs and loads the first
 * scene in the build.
 */
using ActionQuiz;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResetPrefs : MonoBehaviour
{
    public void SignOut()
    {
        StartCoroutine(ApiAccess.SignOut(SignOutCallback));
    }
    
    private void SignOutCallback(string text)
    {
        ResetAllPrefs();
    }
    
    public void ResetAllPrefs()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(0);
    }
}
