/*
 * Each frame, once the backend manager is initialized, shows the selected PDF path's file name,
 * with its extension, in the assigned label.
 */
using UnityEngine;
using TMPro;
using System.IO;

public class BackendFileNameBox : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _nameLabel;

    private void Update()
    {
        if(Backend.BackendManager.Instance.initialized)
        {
            string label = Path.GetFileName(GeneralGameData.Instance.pdfFilePath);
            _nameLabel.text = label;
        }
    }
}
