/*
 * Provides a debug panel whose dropdowns and toggle change scoreboard style, slide build mode,
 * score rise time and answer timer display. Awake hides the panel, and each time it is shown
 * OnEnable calls SetValues to load the current settings into the controls. Each setter writes its
 * setting to the game data, scoreboard or timer, and the timer setters call SetValues again so the
 * numeric toggle stays in step.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace AllPlay
{
    public class AllPlayDebug : MonoBehaviour
    {
        public TMP_Dropdown scoreBoardDropdown;
        public TMP_Dropdown slideBuildDropdown;
        public TMP_Dropdown scoreRiseDropdown;
        public BackendTimerScript timerDropdown;
        public Toggle numericToggle;
        public Button debugToggle;
        public SimpleTimer timerObject;

        [SerializeField] private DynamicScoreboard scoreBoard;

        private void Awake()
        {
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            SetValues();
        }

        public void SetValues() //call these on open.
        {
            slideBuildDropdown.value = (int)AllPlayGameData.Instance.questionBuildOption;
            scoreBoardDropdown.value = (int)AllPlayGameData.Instance.scoreBoardOption;
            // Dropdown index is rise time minus one, the inverse of SetScoreBoardRiseTime, so
            // index 0 means a time of 1.
            scoreRiseDropdown.value = (int)scoreBoard.animationTime - 1;
            // A negative answer timer turns the numeric readout off, and zero or more turns it on.
            if (GeneralGameData.Instance.Timers[(int)TimerTypes.Answer]<0)
            {
                timerObject.numericReadout = false;
            }
            else
            {
                timerObject.numericReadout = true;
            }
            if (numericToggle != null)
                numericToggle.isOn = timerObject.numericReadout;
        }

        public void SetScoreMode(int value)
        {
            // The same dropdown index serves as both the scoreboard enum value and the animation
            // option.
            AllPlayGameData.Instance.scoreBoardOption = (AllPlayScoreBoard)value;
            scoreBoard.animationOption = value;
        }

        public void SetSlidesMode(int value)
        {
            AllPlayGameData.Instance.questionBuildOption = (AllPlayBuildOption)value;
        }

        public void SetScoreBoardRiseTime(int value)
        {
            scoreBoard.animationTime = value + 1;
        }

        public void SetNumericMode(bool value)
        {
            timerObject.NumericMode(value);
            SetValues();
        }

        public void SetPollTimer(int value)
        {
            timerDropdown.TimeChanged(value);
            // The new default is read from AllPlayGameData, while SetValues checks GeneralGameData
            // when choosing the readout.
            timerObject._defaultTime = AllPlayGameData.Instance.Timers[(int)TimerTypes.Answer];
            // Null is passed here rather than a bool, unlike SetNumericMode.
            timerObject.NumericMode(null);
            SetValues();
        }
    }
}
