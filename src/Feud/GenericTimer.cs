/*
 * The Feud answer timer: counts down from the time it is started with and, when it runs out, ends
 * the answer time through the game manager.
 */
using TMPro;
using UnityEngine;

public class GenericTimer : MonoBehaviour
{
    public GameObject display;
    public TextMeshProUGUI readout;
    public bool timerOn;
    private float _currentTimer;

    public float CurrentTimer
    {
        get { return _currentTimer; }
        set
        {
            _currentTimer = value;
            readout.text = Mathf.CeilToInt(_currentTimer).ToString();
        }
    }

    public void Initialize()
    {
        timerOn = false;
        CurrentTimer = 0;
        SetTimerDisplayStatus(false);
    }

    public void StartTimer(int time)
    {
        CurrentTimer = time;
        timerOn = true;
        SetTimerDisplayStatus(true);
    }

    public void CancelTimer()
    {
        timerOn = false;
        CurrentTimer = 0;
        SetTimerDisplayStatus(false);
    }

    public void SetTimerDisplayStatus(bool active)
    {
        display.SetActive(active);
    }

    void Update()
    {
        if (!timerOn)
        {
            return;
        }
        CurrentTimer = Mathf.Max(0, _currentTimer - Time.deltaTime);
        if (_currentTimer <= 0)
        {
            timerOn = false;
            GeneralGameplayManager.Instance.TimeOver();
        }
    }
}
