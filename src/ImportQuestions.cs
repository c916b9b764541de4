/*
 * Starts a backend PDF import, either from a bundled example in StreamingAssets/PDFs or from a
 * file chosen in a dialog. PathSelected checks the PDF held by GeneralGameData against the target
 * game type and a minimum page count. Only when both pass does it build the board and leave the
 * pre-import state; a failure shows an error through ErrorLog. SelectPath saves the placeholder
 * flag first and restores it when the check fails.
 */
using System.IO;
using UnityEngine;

public class ImportQuestions : MonoBehaviour
{
    public string examplePDFName;

    [SerializeField]
    private int _minPageCount;

    public void PlaceHolderPDFSelected()
    {
        string placeholderPath = Path.Combine(Application.streamingAssetsPath, "PDFs", examplePDFName);

        // The example sets the placeholder flag and both the path and its temporary copy before
        // the check runs.
        GeneralGameData.Instance.placeHolderPDF = true;
        GeneralGameData.Instance.pdfFilePath = placeholderPath;
        GeneralGameData.Instance.pdfFilePathTemp = placeholderPath;
        PathSelected();
    }

    public void SelectPathAndInitializeBoard()
    {
        // Ignored while the backend is still loading images.
        if (Backend.BackendManager.Instance.loadingImages)
            return;
        
        SelectPath();
    }

    private void SelectPath()
    {
        Backend.BackendManager.Instance.importProgressPanel.freshImport = true;
        string dialogTitle = "Select PDF";
        string directory = SavedPathsHandler.GetPDFDirectory();
        SFB.ExtensionFilter[] filters = Utility.PDFFileFilter();

        string filepath = "";
        // Canvas interaction is off while the file dialog is open and is turned back on once it
        // returns.
        MainCanvasScript.SetInteract(false);
        string[] paths = SFB.StandaloneFileBrowser.OpenFilePanel(dialogTitle, directory, filters, false);
        MainCanvasScript.SetInteract(true);
        if (paths.Length > 0)
        {
            filepath = paths[0];
        }

        if (string.IsNullOrEmpty(filepath))
        {
            return;
        }

        // Only the temporary path comes from the dialog; pdfFilePath is not changed here.
        GeneralGameData.Instance.pdfFilePathTemp = filepath;
        // Keeps the previous flag so CancelImport, or the failed check below, can put it back.
        GeneralGameData.Instance.placeHoldderPDFTemp = GeneralGameData.Instance.placeHolderPDF;
        GeneralGameData.Instance.placeHolderPDF = false;

        if (!PathSelected())
            GeneralGameData.Instance.placeHolderPDF = GeneralGameData.Instance.placeHoldderPDFTemp; //revert back to backup
    }

    public bool PathSelected()
    {
        Paroxe.PdfRenderer.PDFDocument pdfTemp = GeneralGameData.Instance.ThisPDF;
        GameTypes pdfType = Backend.BackendManager.Instance.CheckPDFType(pdfTemp);
        GameTypes targetType = Backend.BackendManager.Instance.targetGameType;

        if (pdfType == targetType)
        {
            // For example, with _minPageCount at 10 a 9-page file is rejected with "9 in current
            // file, 10 pages required".
            if (pdfTemp.GetPageCount() >= _minPageCount)
            {
                // GenerateBoard receives this component and the PDF; PreImport is popped as soon
                // as the call returns.
                Backend.BackendManager.Instance.GenerateBoard(this, pdfTemp);
                Backend.StateManager.PopState(Backend.State.PreImport);
                return true;
            }
            else
            {
                string error = string.Format("Not enough pages in pdf file, {0} in current file, {1} pages required.", pdfTemp.GetPageCount(), _minPageCount);
                ErrorLog.Instance.DisplayMessage(error);
                return false;
            }
        }
        else
        {
            ImportTypeError(pdfType, targetType);
            return false;
        }
    }

    public void ImportTypeError(GameTypes pdfType, GameTypes targetType)
    {
        string pdfName = pdfType.ToString();
        // Enum names go through Utility.ConvertString before they are shown.
        pdfName = Utility.ConvertString(pdfName);

        string targetName = targetType.ToString();
        targetName = Utility.ConvertString(targetName);

        // Argument 0 is the expected type and argument 1 the file's type, so the file's type
        // appears first in the sentence.
        string error = string.Format("Ooops... This is a {1} Question File and we were expecting one for {0}.", targetName, pdfName);

        // true lets a click dismiss the message.
        ErrorLog.Instance.DisplayMessage(error, true);
    }
}
