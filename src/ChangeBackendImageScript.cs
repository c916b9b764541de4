/*
 * Lets the user pick an image file for a GeneralGameData property named by fieldToChange, either a
 * string or a string array indexed by indexNumber, and shows that image on this object's Image.
 * The property is found by reflection in Initialize, which must run before ChangeImage or
 * UpdateThumbnail; Awake and OnEnable run it if no caller has. After each change, and on enable,
 * UpdateThumbnail reads the path back and loads it, or shows the default sprite when none is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections;
using System.Reflection;

public class ChangeBackendImageScript : MonoBehaviour
{
    [SerializeField]
    private Sprite _defaultSprite;
    private Image _thisImage;

    private PropertyInfo propertyToChange;
    public string fieldToChange;
    public Button resetImageButton;

    public int indexNumber = 0;

	private bool _initialized = false;

	void Awake()
	{
		// Skipped when Initialize was already called from outside, as BackendTeamManager does with
		// its team index, so that index is not replaced by the serialized default.
		if(!_initialized)
		{
			Initialize(indexNumber);
		}
	}

    public void Initialize(int number = 0)
    {
        indexNumber = number;
		_thisImage = GetComponent<Image>();

		System.Type calledType = typeof(GeneralGameData);

        propertyToChange = calledType.GetProperty(fieldToChange);

		_initialized = true;
	}

    public void ChangeImage()
	{
        string dialogTitle = "Select Image";
		string directory = SavedPathsHandler.GetImagePath();
		SFB.ExtensionFilter[] filters = Utility.ImageFileFilter();

		string filepath = "";

		// Single-file dialog; a cancel leaves filepath empty and the method returns with nothing
		// changed.
		string[] paths = SFB.StandaloneFileBrowser.OpenFilePanel(dialogTitle, directory, filters, false);
		if (paths.Length > 0)
		{
			filepath = paths[0];
		}

		if (string.IsNullOrEmpty(filepath))
        {
            return;
        }
        SavedPathsHandler.SetImagePath(Path.GetDirectoryName(filepath));
        ChangeImage(filepath);
	}

    /// <summary>
    /// A null path, as sent by ResetImage, clears the entry, and UpdateThumbnail then shows the
    /// default sprite.
    /// </summary>
    public void ChangeImage(string imagePath)
    {
        //check if property is an array
        if (propertyToChange.PropertyType.IsArray)
        {
            //if it is, assign value from that array
            string[] currentStringArray = (string[])propertyToChange.GetValue(GeneralGameData.Instance, null);
            currentStringArray[indexNumber] = imagePath;
            propertyToChange.SetValue(GeneralGameData.Instance, currentStringArray, null);
        }
        else
        {
            //if it's not, assign value from it
            propertyToChange.SetValue(GeneralGameData.Instance, imagePath, null);
        }

        // Asks Unity to unload assets nothing references any more before the thumbnail reloads.
        Resources.UnloadUnusedAssets();
        StartCoroutine(UpdateThumbnail());
    }

    public IEnumerator UpdateThumbnail()
    {
        yield return new WaitForEndOfFrame();

        // The reset button is interactable only while GeneralGameData.titleImage is set.
        if (resetImageButton != null)
        {
            if (string.IsNullOrEmpty(GeneralGameData.Instance.titleImage))
            {
                resetImageButton.interactable = false;
            }
            else
            {
                resetImageButton.interactable = true;
            }
        }

        // Unity cannot start a coroutine on an inactive object, so loading stops here; OnEnable
        // starts this again when the object becomes active.
        if (!this.gameObject.activeInHierarchy)
        {
            yield break;
        }

        string imagePath = null;
        
        //check if property is an array
        if (propertyToChange.PropertyType.IsArray)
        {
            //if it is, assign value from that array
            string[] currentStringArray = (string[])propertyToChange.GetValue(GeneralGameData.Instance, null);
            imagePath = currentStringArray[indexNumber];
        }
        else
        {
            //if not. Assign value to title image
            imagePath = (string)propertyToChange.GetValue(GeneralGameData.Instance, null);
        }

        Debug.Log(imagePath);

        // With no path, the default sprite is shown if one is assigned; otherwise the current
        // sprite stays.
        if (string.IsNullOrEmpty(imagePath))
        {
            if (_defaultSprite != null)
            {
                _thisImage.sprite = _defaultSprite;
            }
            yield break;
        }

        string tempFilepath = "file://" + imagePath;

        StartCoroutine(Utility.AssignTextureFromPathToObject(tempFilepath, _thisImage));
    }

    private void OnEnable()
    {
        if (!_initialized)
        {
            Initialize(indexNumber);
        }

        StartCoroutine(UpdateThumbnail());
    }

    public void ResetImage()
    {
        ChangeImage(null);
    }
}
