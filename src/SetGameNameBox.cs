using System.IO;
using UnityEngine;
using TMPro;

public class SetGameNameBox : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _nameLabel;

    private void Update()
    {
        //when the game scene is loaded the generalGameplayManager will exist, perform this once.
        if (GeneralGameplayManager.Instance.initialized)
        {
            var path = PlayerPrefs.GetString("FileName");
            var text = Path.GetFileNameWithoutExtension(path);
            _nameLabel.text = text;
            enabled = false;
        }
    }
}
