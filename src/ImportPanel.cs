/*
 * Progress panel for PDF import. Reset pushes the Importing state, hides the quit button, empties
 * the bar and shows the panel. Progress is then added either directly or spread over a number of
 * segments chosen through freshImport. Deactivate pops the state, and CancelImport shows an error,
 * restores the placeholder flag and offers the quit button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class ImportPanel : MonoBehaviour
{
    [SerializeField]
    private Image _importProgressBar;

    [SerializeField]
    private TextMeshProUGUI _importMessage;

    [SerializeField]
    private GameObject _quitButton;

    [SerializeField]
    private int _freshImportSegments = 3;

    [SerializeField]
    private int _editImportSegments = 1;

    private bool _freshImport = true;

    private float _previewBoardProgressSegements;
    /// <summary>
    /// Sets how many steps a segmented increase is spread over, e.g. with 3 fresh segments
    /// IncreaseImportProgressSegmented(1) adds one third. The divisor is assigned only here, so
    /// this must be set before segmented calls.
    /// </summary>
    public bool freshImport{
        get { 
            return _freshImport; 
        }
        set
        {
            _freshImport = value;

            if(value)
            {
                _previewBoardProgressSegements = _freshImportSegments;
            }
            else
            {
                _previewBoardProgressSegements = _editImportSegments;
            }
        }
    }

    public void Reset(string message)
    {
        Backend.StateManager.PushState(Backend.State.Importing);
        _quitButton.SetActive(false);
        _importProgressBar.fillAmount = 0;
        _importMessage.text = message;
        
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        _importMessage.text = "Done";
        Backend.StateManager.PopState(Backend.State.Importing);
    }

    public IEnumerator IncreaseImportProgress(float value)
    {
        // fillAmount is increased in place and then written again through SetImportProgress; Unity
        // clamps Image.fillAmount to the range 0 to 1.
        SetImportProgress(_importProgressBar.fillAmount += value);

        // Yields a single frame after the update.
        yield return null;
    }

    public IEnumerator IncreaseImportProgressSegmented(float value)
    {
        SetImportProgress(_importProgressBar.fillAmount += value/_previewBoardProgressSegements);

        yield return null;
    }

    public void SetImportProgress(float value)
    {
        _importProgressBar.fillAmount = value;
    }

    public void SetMessage(string message)
    {
        _importMessage.text = message;
    }

    public void CancelImport(string message = null)
    {
        if (message != null)
        {
            // The given message is joined directly to the fixed suffix with no separator added.
            _importMessage.text = message + "Please return to main menu and check PDF.";
        }
        else
            _importMessage.text = "There was a problem importing the PDF. Return to main menu and check PDF.";

        // Restores the placeholder flag that ImportQuestions.SelectPath saved before this import.
        GeneralGameData.Instance.placeHolderPDF = GeneralGameData.Instance.placeHoldderPDFTemp;
        _quitButton.SetActive(true);
    }
}
