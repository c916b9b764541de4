/*
 * Each frame after backend initialization, shows the name stored under the PlayerPrefs key
 * "FileName" without directory or extension; an unset key gives an empty string and a blank label.
 */
using UnityEngine;
using TMPro;
using System.IO;

public class BackendGameNameBox : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _nameLabel;

    private void Update()
    {
        if (Backend.BackendManager.Instance.initialized)
        {
            string gameName = PlayerPrefs.GetString("FileName");
            string label = Path.GetFileNameWithoutExtension(gameName);
            _nameLabel.text = label;
        }
    }
}
