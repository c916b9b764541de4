/*
 * Runs one shared countdown, reached through the static Instance that Start assigns. SetTimer
 * loads a duration and StartTimer switches the timer on, pushes State.TimerActive and clears
 * State.TimerOver. Update then counts down while the timer is on and not paused. Reaching zero, or
 * finding TimerOver already on the stack, calls TimerEnd. TimerEnd swaps the states, tells
 * GeneralGameplayManager that time is over, and hides the display after a delay. Update also
 * drains every team's penalty each frame, whether or not the timer runs.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public class PlayTimer : MonoBehaviour
    {
        /// <summary>
        /// Set only in Start, so any caller before then sees null.
        /// </summary>
        private static PlayTimer _instance;
        /// <summary>
        /// Single timer pool for the whole game so that everything can access the same timer
        /// </summary>
        public float _answerTimerDelay = 3f;
        public bool timerPaused;
        protected bool _timerOn;
        protected float _maxTimer;
        protected float _currentTimer;
        protected IEnumerator _delayHide;
        /// <summary>
        /// Entry 0 is shown while paused and entry 1 while running.
        /// </summary>
        public string[] states = new[] { "Click to Resume", "Click to Pause" };
        public string[] labels = new[] { "Ring-In", "Read", "Answer" };


        /// <summary>
        /// Editor references and serialize fields
        /// </summary>
        public GameObject timerBar;
        public TextMeshProUGUI timerReadOut;
        [SerializeField] protected TextMeshProUGUI _thisText;
        [SerializeField] protected TextMeshProUGUI _labelText;
        [SerializeField] protected TextMeshProUGUI _stateText;
        [SerializeField] protected GameObject _hostTimerObject;
        [SerializeField] protected GameObject _image;
        [SerializeField] protected Button _pauseButton;
        [SerializeField] protected Button _playButton;


        public static PlayTimer Instance
        {
            get => _instance;
            set => _instance = value;
        }

        public bool TimerOn
        {
            get => _timerOn;
            set => _timerOn = value;
        }

        public float CurrentTimer
        {
            get => _currentTimer;
            // Setting the value also sets the maximum, so the bar's ratio starts over from the new
            // full duration. SetTimer(30) makes both 30.
            set { _maxTimer = value; _currentTimer = value; }  
        }


        private void Start()
        {
            Instance = this;
            ChangeStateText("");
            SetTimerDisplayStatus(false, false, false);
        }
        void Update()
        {
            if (TimerOn)
            {
                // If other code pushes TimerOver while the timer is on, the countdown ends at once
                // through the else branch.
                if (StateManager.ContainsState(State.TimerOver) == false)
                {
                    SetButtons();
                    if (timerPaused == false)
                    {
                        _currentTimer -= Time.deltaTime;
                        // After TimerEnd, _currentTimer is 0, so the lines below display 0 for
                        // this final frame.
                        if (_currentTimer <= 0)
                        {
                            TimerEnd();
                        }
                        // "N0" rounds to a whole number, for example 14.6 shows as 15.
                        _thisText.text = _currentTimer.ToString("N0");

                        TimerDisplayLogic();


                        if (timerReadOut.isActiveAndEnabled)
                            timerReadOut.text = _currentTimer.ToString("0");
                    }
                }
                else
                {
                    TimerEnd();
                }
            }
            else if (TimerOn == false)
            {
                _thisText.text = "0";
                ChangeStateText("");

            }

            // Penalties keep counting down even while the timer is off or paused. Overlays are
            // refreshed only when ReducePenalty reports true.
            foreach (var thisTeam in GeneralGameplayManager.Instance.teams)
            {
                if (thisTeam.ReducePenalty(Time.deltaTime))
                {
                    GeneralGameplayManager.Instance.SetOverlays();
                }
            }
        }

        public void TimerEnd()
        {
            _currentTimer = 0;
            DelayHide();
            // The timer is switched off before the state swap, so the Update branch that reads
            // TimerOver does not run TimerEnd a second time.
            GeneralGameplayManager.Instance.TimerOn = false;
            TimerOn = false;
            StateManager.PopState(State.TimerActive);
            StateManager.PushState(State.TimerOver);
            GeneralGameplayManager.Instance.TimeOver();
        }

        public void SetButtons()
        {
            _playButton.gameObject.SetActive(timerPaused);
            _pauseButton.gameObject.SetActive(!timerPaused);
        }
        //change state text for play/pause
        public void ChangeStateText(string value)
        {
            if (_stateText != null)
            {
                _stateText.text = value;
            }
        }

        //function to allow many combinations of timer things to be toggled on and off
        public void SetTimerDisplayStatus(bool numericalTimer, bool barTimer)
        {
            // A call with exactly two bools binds to this overload rather than the one with
            // defaults, so the host timer is switched on, not off.
            SetTimerDisplayStatus(numericalTimer, barTimer, true);
        }
        public void SetTimerDisplayStatus(bool numericalTimer = false, bool barTimer = false, bool hostTimer = false, string timerLabelText = null)
        {
            // Cancels a pending DelayHideTimer so an earlier hide cannot blank a display that has
            // just been set up.
            if (_delayHide != null)
            {
                StopCoroutine(_delayHide);
            }
            timerBar.gameObject.SetActive(barTimer);
            timerReadOut.transform.parent.gameObject.SetActive(numericalTimer);
            _hostTimerObject.SetActive(hostTimer);
            _labelText.text = timerLabelText;

            if (_image != null)
            {
                _image.SetActive(_thisText.enabled);
            }
        }


        //play button triggers these
        public void ToggleTimer()
        {
            // Pausing only works while the numeric text component is enabled.
            if (_thisText.enabled)
            {
                if (timerPaused)
                {
                    UnpauseTimer();
                }
                else
                {
                    PauseTimer();
                }
            }
        }
        public void PauseTimer()
        {
            timerPaused = true;
            _thisText.text = "-";
            if (timerReadOut.isActiveAndEnabled)
                timerReadOut.text = "-";
            ChangeStateText(states[0]);
            // Pausing the timer also pauses the audio player, and unpausing resumes it.
            AudioManagerScript.Instance.player.Pause();
        }
        
        public void UnpauseTimer()
        {
            timerPaused = false;
            ChangeStateText(states[1]);
            AudioManagerScript.Instance.player.UnPause();
        }

        public void SetTimer(int timerValue)
        {
            CurrentTimer = timerValue;
        }
        /// <summary>
        /// By default this shows the bar and host timer but not the numeric readout. It does not
        /// set a duration, so SetTimer comes first.
        /// </summary>
        public void StartTimer(bool numericalTimer = false, bool barTimer = true, bool hostTimer = true, string timerLabelText = null)
        {
            TimerOn = true;
            StateManager.PushState(State.TimerActive);
            StateManager.PopState(State.TimerOver);
            SetTimerDisplayStatus(numericalTimer, barTimer, hostTimer, timerLabelText);
        }

        public void WaitForRingDelay(TeamClass thisTeam)
        {
            var currentTime = 0f;
            StartCoroutine(RingDelay(currentTime, thisTeam));
        }
        IEnumerator RingDelay(float currentTime, TeamClass thisTeam)
        {
            var waiting = true;
            while (waiting)
            {
                // Time builds up one frame at a time and the loop yields once more after reaching
                // the delay. With 3 seconds at 60 fps this is about 180 frames.
                currentTime += Time.deltaTime;
                if (currentTime >= _answerTimerDelay)
                {
                    waiting = false;
                }
                yield return new WaitForEndOfFrame();
            }
            GeneralGameplayManager.Instance.RingInTeamAfterWait(thisTeam);
        }


        public void DelayHide()
        {
            // The host timer hides at once; the bar and readout stay for three more seconds.
            _hostTimerObject.SetActive(false);
            if (timerReadOut.isActiveAndEnabled)
                timerReadOut.text = _currentTimer.ToString("0");
            _delayHide = DelayHideTimer();
            StartCoroutine(_delayHide);
        }
        public IEnumerator DelayHideTimer()
        {
            yield return new WaitForSeconds(3f);
            // A paused timer is resumed before hiding so that the paused audio resumes too.
            if (timerPaused)
            {
                UnpauseTimer();
            }
            SetTimerDisplayStatus(false, false, false, null);
        }
        public virtual void TimerDisplayLogic()
        {
            // The bar grows as time runs out: Lerp(1, 0, current/max) gives scale 0 at full time,
            // 0.5 at half (15 of 30) and 1 at zero.
            timerBar.transform.localScale = new Vector3(Mathf.Lerp(1, 0, _currentTimer / _maxTimer), timerBar.transform.localScale.y, timerBar.transform.localScale.z);
        }
        public void ForceTick()
        {
            // Only in the Windows editor does this take one second off the countdown; elsewhere it
            // does nothing.
            if(Application.platform == RuntimePlatform.WindowsEditor)
            {
                _currentTimer -= 1;
            }
        }
    }
}
