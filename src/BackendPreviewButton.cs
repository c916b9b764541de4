/*
 * Base for backend preview buttons that tie a question index to a highlight colour and an optional
 * disabled overlay. Subclasses supply SetQuestionLabel and may override Done or
 * ActivePreviewPanel. The Hidden setter drives Done, so the two flags together decide the
 * highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BackendPreviewButton : MonoBehaviour
{
    protected Color blank = new Color(0f, 0f, 0f, 0f);

    public Image highlight;
    public Image questionImage;
    protected bool done = false;
    public Image disabledOverlay;
    public int pairedQuestionIndex;
    protected bool hidden;
    public RectMask2D questionMask;

    /// <summary>
    /// Setting Done recolours the highlight, if one is assigned: red when not done, green when done
    /// and visible, and transparent (blank) when done and hidden. Because hidden is read here, it
    /// must be set before Done for the colour to match.
    /// </summary>
    public virtual bool Done
    {
        get
        {
            return done;
        }
        set
        {
            done = value;
            if (highlight != null)
            {
                if (done)
                {
                    if (!hidden)
                    {
                        highlight.color = Color.green;
                    }

                    if (hidden)
                    {
                        highlight.color = blank;
                    }
                }
                else
                {
                    highlight.color = Color.red;
                }
            }
        }
    }

    public bool Hidden
    {
        get
        {
            return hidden;
        }
        // Both branches set Done to true after updating the overlay, so changing Hidden always
        // recolours the highlight: hiding gives blank and unhiding gives green.
        set
        {
            hidden = value;

            if(hidden)
            {
                if (disabledOverlay != null)
                {
                    disabledOverlay.gameObject.SetActive(true);
                }

                Done = true;
            }
            else
            {
                if (disabledOverlay != null)
                {
                    disabledOverlay.gameObject.SetActive(false);
                }

                Done = true;
            }
        }
    }

    public virtual void ActivePreviewPanel()
    {
        // Pushes SlideDetailPanel onto the backend state stack.
        Backend.StateManager.PushState(Backend.State.SlideDetailPanel);
    }

    public abstract void SetQuestionLabel(int value);
}
