/*
 * Button variant of ObjectStateHandler that normally defers to the base Activate and Deactivate
 * and resets the button text on deactivate. When _alwaysActive is set, it bypasses the base and
 * only switches targetActive on the ChangeButtonText. Update runs the inherited Check every frame.
 */
using UnityEngine;

public class ButtonStateHandler : ObjectStateHandler
{
    [SerializeField] ChangeButtonText _thisButtonText;
    [SerializeField] bool _alwaysActive;

    /// <summary>
    /// Falls back to a ChangeButtonText on the same object when none is assigned in the Inspector.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        if(_thisButtonText == null)
        {
            _thisButtonText = GetComponent<ChangeButtonText>();
        }
    }

    public override void Deactivate()
    {
        if (!_alwaysActive)
        {
            base.Deactivate();
            if (_thisButtonText != null)
            {
                _thisButtonText.ResetText();
            }
        }
        else
        {
            if (_thisButtonText != null)
            {
                _thisButtonText.targetActive = false;
            }
        }
    }

    public override void Activate()
    {
        if (!_alwaysActive)
        {
            base.Activate();
        }
        else
        {
            if (_thisButtonText != null)
            {
                _thisButtonText.targetActive = true;
            }
        }
    }
    void Update()
    {
        Check();
    }
}
