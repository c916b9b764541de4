/*
 * Counts down answer time while the shared play state contains Answer and not Paused, and asks the
 * gameplay manager for AnswerRecieved once the count reaches zero. It shows the time either as a
 * whole-number readout or, in non-numeric mode, as vote and stop sprites. A time of -1 is a
 * sentinel: the count is not decremented, numeric mode is forced off and no auto-hide is
 * scheduled. Showing and hiding switch this whole GameObject on and off, so Update and its
 * coroutines only run while it is shown.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SimpleTimer : MonoBehaviour
{
    private float _currentTimer = 0;

    public float currentTimer
    {
        get => _currentTimer;
        set { _currentTimer = value; }
    }

    public float _defaultTime = 1;
    public float answerTimerDelay = 3;
    public float hideTimerWait = 1;

    [SerializeField]
    private bool _numericReadout = true;

    /// <summary>
    /// Reading this property has side effects: it shows or hides the readout text and, in numeric
    /// mode, resets the image to the backplate. UpdateReadout and NumericMode read it, so those
    /// effects are reapplied whenever they run.
    /// </summary>
    public bool numericReadout
    {
        get {
            if (_numericReadout)
            {
                _timerReadOut.gameObject.SetActive(true);
                timerImage.sprite = backplateSprite;
            }
            else
            {
                _timerReadOut.gameObject.SetActive(false);
            }   
            return _numericReadout;
        }
        set {
            if (value)
            {
                _timerReadOut.gameObject.SetActive(true);
            }
            else
            {
                _timerReadOut.gameObject.SetActive(false);
            }
            _numericReadout = value;
        }
    }

    public Sprite waitSprite;
    public Sprite voteSprite;
    public Sprite stopSprite;
    public Sprite backplateSprite;
    public Image timerImage;

    public TextMeshProUGUI _timerReadOut;

    private bool _initialized;
    private bool cancelling;
    private bool _autoHide;
    private IEnumerator delayHide;

    /// <summary>
    /// Each texture becomes a full-size sprite with a centred pivot at 100 pixels per unit.
    /// </summary>
    public void CreateSprites(Texture2D waitImage, Texture2D voteImage, Texture2D stopImage, Texture2D backPlate)
    {
        voteSprite = Sprite.Create(voteImage, new Rect(0, 0, voteImage.width, voteImage.height), new Vector2(0.5f, 0.5f), 100);
        waitSprite = Sprite.Create(waitImage, new Rect(0, 0, waitImage.width, waitImage.height), new Vector2(0.5f, 0.5f), 100);
        stopSprite = Sprite.Create(stopImage, new Rect(0, 0, stopImage.width, stopImage.height), new Vector2(0.5f, 0.5f), 100);
        backplateSprite = Sprite.Create(backPlate, new Rect(0, 0, backPlate.width, backPlate.height), new Vector2(0.5f, 0.5f), 100);
    }

    /// <summary>
    /// The setup runs only on the first call; later calls leave _defaultTime unchanged.
    /// </summary>
    public void Initialize(float baseTime)
    {
        if (!_initialized)
        {
            if (_timerReadOut == null)
            {
                _timerReadOut = GetComponentInChildren<TextMeshProUGUI>();
            }

            // NumericMode runs before _defaultTime takes baseTime, so it checks the previous value
            // (1 on a fresh component), not the new one.
            NumericMode(GeneralGameData.Instance.numericTimer);

            _defaultTime = baseTime;

            SetTimerDisplayStatus(false);

            _autoHide = false;

            _initialized = true;
        }
    }

    /// <summary>
    /// Clears the cancel and auto-hide flags and stops a pending auto-hide before showing the
    /// timer, so a new countdown is not hidden by the previous one.
    /// </summary>
    public void StartTimer(int time)
    {
        cancelling = false;
        currentTimer = time;
        _autoHide = false;

        if (delayHide != null)
        {
            StopCoroutine(delayHide);
        }

        SetTimerDisplayStatus(true);
    }

    public void CancelTimer()
    {
        cancelling = true;
        currentTimer = 0;
        UpdateReadout(currentTimer);
        StartCoroutine(DelayedHide(hideTimerWait));
    }

    public void CheckActive()
    {
        if (!numericReadout)
        {
            SetTimerDisplayStatus(true);
        }
    }

    /// <summary>
    /// A null argument keeps the current mode; while _defaultTime is -1 the mode is always forced
    /// to non-numeric.
    /// </summary>
    public bool NumericMode(bool? set = null)
    {
        if (!set.HasValue)
        {
            set = numericReadout;
        }

        if (_defaultTime != -1)
        {
            numericReadout = set.Value;
        }
        else
        {
            numericReadout = false;
        }

        return numericReadout; 
    }

    /// <summary>
    /// Sets both the running and default time; -1 also switches numeric display off.
    /// </summary>
    public void SetTime(float time = 0)
    {
        currentTimer = time;
        _defaultTime = time;

        if (time == -1)
        {
            NumericMode(false);
        }

        UpdateReadout(currentTimer);
    }

    void Update()
    {
        // In QuestionLast with sprite display, shows the wait sprite and makes the timer visible.
        if (Play.StateManager.Peek() == Play.State.QuestionLast && !numericReadout)
        {
            timerImage.sprite = waitSprite;
            SetTimerDisplayStatus(true);
        }
        
        // The cancelling flag makes LockIn cancel only once instead of every frame, until
        // StartTimer clears it.
        if (Play.StateManager.Peek() == Play.State.LockIn && !(cancelling))
        {
            CancelTimer();
        }        
        else if (Play.StateManager.ContainsState(Play.State.Answer) && !Play.StateManager.ContainsState(Play.State.Paused))
        {
            if (currentTimer != -1)
            {
                currentTimer -= Time.deltaTime;
            }

            UpdateReadout(currentTimer);

            // Fires on the frame the count crosses zero; for example, 0.3 s left minus a 0.5 s
            // frame gives -0.2 and requests AnswerRecieved.
            if (currentTimer <= 0 && currentTimer != -1)
            {
                GeneralGameplayManager.Instance.ChangeState(Play.State.AnswerRecieved);
            }
        }
        else if(Play.StateManager.ContainsState(Play.State.Paused))
        {
            _timerReadOut.text = "Paused";
        }
    }

    public IEnumerator DelayedHide(float delay)
    {
        yield return new WaitForSeconds(delay);
        SetTimerDisplayStatus(false);
    }

    /// <summary>
    /// Deactivating the GameObject also stops Update and any coroutines running on this component.
    /// </summary>
    public void SetTimerDisplayStatus(bool active) => gameObject.SetActive(active);

    /// <summary>
    /// "N0" rounds to a whole number, so 4.6 shows "5". In sprite mode, any positive time or -1
    /// shows the vote sprite and anything else shows the stop sprite.
    /// </summary>
    public void UpdateReadout(float time)
    {
        if (numericReadout)
        {
            _timerReadOut.text = time.ToString("N0");
        }
        else
        {
            if (time > 0 || time == -1)
            {
                timerImage.sprite = voteSprite;
            }
            
            else
            {
                timerImage.sprite = stopSprite;
            }
        }

        // _autoHide limits each countdown to one delayed hide; the coroutine is stored so
        // StartTimer can stop it.
        if (time <= 0 && time != -1 && !_autoHide)
        {
            _autoHide = true;
            delayHide = DelayedHide(3f);
            StartCoroutine(delayHide);
        }
    }
}
