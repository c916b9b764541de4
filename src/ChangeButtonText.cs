/*
 * Sets a TextMeshPro label either from callers or, in toggle mode, by watching a GameObject's
 * active state each frame and showing the active or inactive text. Start finds the label if none
 * is assigned and applies the toggle text before recording the default. So in toggle mode with no
 * default set, the default becomes the toggle string.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChangeButtonText : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI _textBox;
    [SerializeField]
    string _defaultText;

    [SerializeField]
    string _activeText = "Hide ";
    [SerializeField]
    string _inactiveText = "Show ";

    [SerializeField]
    bool _toggleType;

    public bool targetActive = false;
    /// <summary>
    /// State last drawn by StateUpdate; Update redraws only when targetActive differs from it.
    /// </summary>
    bool lastActiveCheck;

    // Dynamically updates Text
    [SerializeField]
    GameObject objectToWatch;

    public bool auto = true;

    public virtual void Start()
    {
        if (_textBox == null)
        {
            _textBox = transform.GetComponentInChildren<TextMeshProUGUI>();
        }

        if (_toggleType)
        {
            StateUpdate();
        }

        if (string.IsNullOrEmpty(_defaultText))
        {
            _defaultText = _textBox.text;
        }
    }

    public virtual void UpdateText(string newText)
    {
        _textBox.text = newText;
    }

    public virtual void UpdateText(string newText, bool activeStatus)
    {
        if (newText != null)
        {
            _textBox.text = newText;
        }
        // Also shows or hides this component's own GameObject; a null newText keeps the current
        // text.
        this.gameObject.SetActive(activeStatus);
    }

    public virtual void ResetText()
    {
        // ResetText does nothing when auto is false.
        if (auto)
        {
            UpdateText(_defaultText);
        }
    }

    public string GetDefaultText()
    {
        return _defaultText;
    }

    void Update()
    {
        if (_toggleType)
        {
            if (objectToWatch != null)
            {
                // Without a watched object, targetActive can still be set from outside.
                targetActive = objectToWatch.activeInHierarchy;
            }

            if(lastActiveCheck!= targetActive)
            {
                StateUpdate();
            }
        }
    }

    string StateUpdate()
    {
        string final = string.Empty;
        // Falls back to the inactive text when the active text is empty, and clears the label if
        // both are empty; e.g. targetActive true with _activeText "" shows "Show ".
        if (targetActive && !string.IsNullOrEmpty(_activeText))
        {
            final = _activeText;
        }
        else if (!string.IsNullOrEmpty(_inactiveText))
        {
            final = _inactiveText;
        }
        UpdateText(final);
        lastActiveCheck = targetActive;
        return final;
    }
}
