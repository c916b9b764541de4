using UnityEngine;
using TMPro;

/// <summary>
/// For when you want the text on an object to reset every time that object is enabled.
/// </summary>
public class DefaultTextOnEnable : MonoBehaviour
{
    public string text;
    private TextMeshProUGUI m_TextMeshPro;
    private TMP_InputField m_InputField;

    private void Start()
    {
        m_TextMeshPro = GetComponent<TextMeshProUGUI>();
        m_InputField = GetComponent<TMP_InputField>();
    }

    private void OnEnable()
    {
        if (m_TextMeshPro != null)
        {
            m_TextMeshPro.text = text;
        }
        if (m_InputField != null)
        {
            m_InputField.SetTextWithoutNotify(text);
        }
    }
}
