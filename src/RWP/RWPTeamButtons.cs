/*
 * Drives one team's right, wrong and pass toggles on the host screen. Update watches the shared
 * StateManager: entering GetAnswers shows, resets and unlocks the panel, and leaving it locks,
 * resets and hides it. Each answer handler copies the matching points from the active scoring
 * preset into the team's TempScore, records the result, reports the team to RWPGameManager and
 * dims the other toggles. Nothing is scored while Pregame is set or before a team is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Play;

namespace RWP
{
    public class RWPTeamButtons : ControlScreenTeam
    {
        [SerializeField] private GameObject _answerButtonsPanel;
        [SerializeField] private ToggleGroupWithInactiveImages _toggleGroup;

        private Toggle[] _toggles;
        private bool _locked;

        /// <summary>
        /// Resets first, then caches the toggles. GetComponentsInChildren without includeInactive
        /// finds only the toggles that are active at this moment, and LockButtons works on this
        /// cached array alone.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            ResetButtons();
            _toggles = _answerButtonsPanel.transform.GetComponentsInChildren<Toggle>();
        }

        public void RightButton(Toggle thisToggle)
        {
            if (_thisTeam == null)
            {
                return;
            }

            if (StateManager.ContainsState(State.Pregame))
            {
                return;
            }

            // Pressing the result the team already has does nothing, so the points are not
            // rewritten, the team is not reported again and the sound does not replay.
            if (_thisTeam._answer != AnswerResult.Right)
            {
                // With the default presets this sets TempScore to 100, while wrong gives -100 and
                // pass gives 0.
                _thisTeam.TempScore = RWPGameManager.Instance.activeScoreSet.rightPoints;
                _thisTeam._answer = AnswerResult.Right;
                RWPGameManager.Instance.ReportTeam(_thisTeam, true);
                // After the sound, the group is cast to ToggleGroupWithInactiveImages so that its
                // own NotifyToggleOn runs. Passing sendCallback false turns the other toggles off
                // without invoking their handlers and swaps their images to the disabled sprite.
                AudioManagerScript.Instance.PlayClip(AudioManagerScript.Instance.correctAnswerClip);
                ((ToggleGroupWithInactiveImages) thisToggle.group).NotifyToggleOn(thisToggle, false);
            }
        }

        public void WrongButton(Toggle thisToggle)
        {
            if (_thisTeam == null)
            {
                return;
            }

            if (StateManager.ContainsState(State.Pregame))
            {
                return;
            }

            if (_thisTeam._answer != AnswerResult.Wrong)
            {
                _thisTeam.TempScore = RWPGameManager.Instance.activeScoreSet.wrongPoints;                
                _thisTeam._answer = AnswerResult.Wrong;
                RWPGameManager.Instance.ReportTeam(_thisTeam, true);
                AudioManagerScript.Instance.PlayClip(AudioManagerScript.Instance.incorrectAnswerClip);
                ((ToggleGroupWithInactiveImages) thisToggle.group).NotifyToggleOn(thisToggle, false);
            }
        }

        public void PassButton(Toggle thisToggle)
        {
            if (_thisTeam == null)
            {
                return;
            }

            if (StateManager.ContainsState(State.Pregame))
            {
                return;
            }

            if (_thisTeam._answer != AnswerResult.Pass)
            {
                // Pass takes passPoints and, unlike right and wrong, plays no clip.
                _thisTeam.TempScore = RWPGameManager.Instance.activeScoreSet.passPoints;                
               _thisTeam._answer = AnswerResult.Pass;
                RWPGameManager.Instance.ReportTeam(_thisTeam, true);
                ((ToggleGroupWithInactiveImages) thisToggle.group).NotifyToggleOn(thisToggle, false);
            }
        }

        public void ResetButtons()
        {
            // While LockIn is set, the current answer and toggle states are kept, so a reset
            // request leaves a locked-in result untouched.
            if (!StateManager.ContainsState(State.LockIn))
            {
                _toggleGroup.SetAllTogglesOff(false);

                if (_thisTeam != null)
                {
                    _thisTeam._answer = AnswerResult.None;
                    // After clearing, the team is reported with false, whereas the scoring
                    // handlers report with true.
                    RWPGameManager.Instance.ReportTeam(_thisTeam, false);
                }
            }
        }

        public void ActivateButtonPanel()
        {
            _answerButtonsPanel.SetActive(true);
            ResetButtons();
            LockButtons(false);
        }

        /// <summary>
        /// Acts only on transitions. The panel's active state records whether GetAnswers was set on
        /// the previous frame, so the show branch and the hide branch each run once per change.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (!_answerButtonsPanel.activeInHierarchy)
            {
                if (StateManager.ContainsState(State.GetAnswers))
                {
                    ActivateButtonPanel();
                }
            }
            else
            {
                if (!StateManager.ContainsState(State.GetAnswers))
                {
                    // Locking first keeps the toggles non-interactable until ActivateButtonPanel
                    // unlocks them at the next GetAnswers.
                    LockButtons(true);
                    ResetButtons();
                    _answerButtonsPanel.SetActive(false);
                }
            }
        }

        public void LockButtons(bool doLock)
        {
            if (doLock)
            {
                // _locked turns repeated lock or unlock calls into no-ops.
                if (_locked) return;

                foreach (var t in _toggles)
                {
                    // The sprite state is read before interactable is cleared and written back
                    // afterwards, which leaves the toggle's sprites as they were.
                    var spriteState = t.spriteState;
                    t.interactable = false;
                    t.spriteState = spriteState;
                }

                _locked = true;
            }
            else
            {
                if (!_locked) return;

                foreach (var t in _toggles)
                {
                    t.interactable = true;
                }

                _locked = false;
            }
        }
    }
}
