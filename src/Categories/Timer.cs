/*
 * Scales the timer bar along x from the elapsed fraction of the timer, leaving y and z as they
 * are.
 */
using Play;
using UnityEngine;

namespace Categories
{
    public class Timer : PlayTimer
    {
        public override void TimerDisplayLogic()
        {
            // In the wager phase the bar shrinks: _currentTimer 3 of _maxTimer 10 gives an x scale
            // of 0.7.
            if (JeoGameManager.Instance.GamePhase == (int)JeoGameManager.Phase.wager)
            {
                timerBar.transform.localScale = new Vector3(Mathf.Lerp(1, 0, _currentTimer / _maxTimer), timerBar.transform.localScale.y, timerBar.transform.localScale.z);
            }
            else if (JeoGameManager.Instance.GamePhase == (int)JeoGameManager.Phase.ringIn)
            {
                // Ring-in uses the configured ring-in time as the length instead of _maxTimer, and
                // the bar grows. Mathf.Lerp clamps the fraction to the range 0 to 1.
                timerBar.transform.localScale = new Vector3(Mathf.Lerp(0, 1, _currentTimer / GeneralGameData.Instance.Timers[(int)JeoTimers.ringIn]), timerBar.transform.localScale.y, timerBar.transform.localScale.z);
            }
            else
            {
                timerBar.transform.localScale = new Vector3(Mathf.Lerp(0, 1, _currentTimer / _maxTimer), timerBar.transform.localScale.y, timerBar.transform.localScale.z);
            }
        }
    }
}
