/*
 * Draws one team on the play screen and keeps it in step with that team's TeamClass data.
 * Initialize picks the team from GeneralGameplayManager.Instance.teams by the inspector index, and
 * deactivates this object when there is no such team. Update then polls the team every frame.
 * One-shot flags (TestRing, ResetRing, ringInStart) are handled and then set back to false. The
 * control dot and score overlay are redrawn only when RingInState differs from the last state
 * drawn.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;
using System.Linq;

namespace Play
{
    public class PlayScreenTeam : MonoBehaviour
    {
        //Editable Fields
        [SerializeField]
        private Color _inactiveColor = Color.white;
        [SerializeField]
        private Color _activeColor = new Color(1f, .47f, 0f);
        //integer opacity values of overlay for different states
        private int _currentTeamState;
        private Color _neutralColor = new Color32(255, 255, 255, 50);
        private Color _ringInColor = new Color32(255, 255, 255, 0);
        private Color _wrongColor = new Color32(255, 255, 255, 178);
        private Color _penaltyColor = new Color32(255, 255, 255, 204);
        private Color _standbyColor = new Color32(255, 255, 255, 150);
        private string _teamDisplayName;
        protected TeamClass _thisTeam;
        /// <summary>
        /// After Initialize this is overwritten with the team's TeamNumber.
        /// </summary>
        public int index; //the team class referenced by this script will be whatever team the GeneralGameplayManager pulls from the list
        public TextMeshProUGUI teamName; //text reference
        public TextMeshProUGUI teamScore;//score reference
        public Image playerNamePlate;
        public Image teamNamePlate;
        public Image scoreOverlay;
        public Image scoreInsert;
        public Image border;
        public ScoreGlowScript glow;
        public Image controlDot;



        protected virtual void Start()
        {
            Initialize();
        }
        /// <summary>
        /// Sets up team class variables
        /// </summary>
        private void Initialize()
        {
            // Same as index >= Count. Example: with 3 teams, index 3 hides this object, and a
            // deactivated object no longer runs Update on an unassigned team.
            if(GeneralGameplayManager.Instance.teams.Count -1 < index)
            {
                gameObject.SetActive(false);
                return;
            }
            _thisTeam = GeneralGameplayManager.Instance.teams[index];//assign team based on index from list
            index = _thisTeam.TeamNumber;
            _teamDisplayName = _thisTeam.TeamName;
            teamName.text = _teamDisplayName;
            // Orders this entry among its siblings by team number, whichever slot it was placed
            // in.
            transform.SetSiblingIndex(_thisTeam.TeamNumber);
            border.color = _thisTeam.teamColor;
            gameObject.SetActive(true);
            glow.Assign(_thisTeam.TeamNumber);
            // The control dot is optional; SetControlDot checks for null in the same way.
            if (controlDot != null)
            {
                controlDot.gameObject.SetActive(false);
            }
        }
        public void SetScoreTextPosition(Vector2 position)
        {
            // anchoredPosition is measured from the RectTransform's anchors, not in world space.
            teamScore.transform.GetComponent<RectTransform>().anchoredPosition = position;
        }
        public void SetNameTextPosition(Vector2 position)
        {
            teamName.transform.GetComponent<RectTransform>().anchoredPosition = position;
        }
        private void SetControlDot(int state)
        {
            if (controlDot == null)
            {
                return;
            }
            // State 0 hides the dot, 1 shows it in the inactive colour and 2 in the active colour.
            // Any other value leaves it shown with its previous colour, but DoRingInState only
            // ever passes 0, 1 or 2.
            if (state == 0)
            {
                controlDot.gameObject.SetActive(false);
                return;
            }
            controlDot.gameObject.SetActive(true);
            if (state == 1)
            {
                controlDot.color = _inactiveColor;
            }
            else if (state == 2)
            {
                controlDot.color = _activeColor;
            }
        }
        public virtual void Update()
        {
            // The test blink runs once, and the flag is cleared so it does not restart on the next
            // frame.
            if (_thisTeam.TestRing)
            {
                glow.StartBlink();
                _thisTeam.TestRing = false;
            }
            if(_currentTeamState != _thisTeam.RingInState)//don't call everytime
            {
                DoRingInState();
            }
            if (_thisTeam.ResetRing) //called only if reset
            {
                ResetRingIn();
            }
        }
        public void DoRingInState()
        {
            if (_thisTeam.RingInState == 1)
            {
                SetControlDot(1);
            } else if (_thisTeam.RingInState == 2)
            {
                SetControlDot(2);
            } else
            {
                SetControlDot(0);
            }
            // ringInStart is only looked at when RingInState has just changed, because this method
            // runs only then.
            if (_thisTeam.ringInStart) //called only when ringin starts
            {
                glow.StartBlink();
                _thisTeam.ringInStart = false;//flip switch again
            }
            SetOverlays();
            // The state is recorded last, so the next Update skips this method until RingInState
            // changes again.
            _currentTeamState = _thisTeam.RingInState;
        }
        public void CheckPlayerRing()
        {
            if (playerNamePlate == null)
            {
                return;
            }
            // The plate is shown if any player on the team has test-rung. It is never hidden here;
            // ResetRingIn hides it.
            var thisPlayer = _thisTeam.players.FirstOrDefault(p => p.testRing);
            if (thisPlayer != null)
            {
                playerNamePlate.gameObject.SetActive(true);

            }
        }
        public void ResetRingIn()
        {
            if (playerNamePlate != null)
            {
                playerNamePlate.gameObject.SetActive(false);
            }
            // Restores the team name in case other code replaced the label text while the team was
            // ringing in.
            if(teamName.text != _teamDisplayName)
            {
                teamName.text = _teamDisplayName;
            }
            _thisTeam.ResetRing = false;
        }

        public void SetOverlays()
        {
            // States 1 and 2 make the overlay fully transparent, 3 and 4 use heavier alphas, and 0
            // or any unknown state gets the faint neutral tint.
            switch (_thisTeam.RingInState)
            {
                default:
                    scoreOverlay.color = _neutralColor;
                    break;
                case 0:
                    scoreOverlay.color = _neutralColor;
                    break;
                case 1:
                    scoreOverlay.color = _ringInColor;
                    break;
                case 2:
                    scoreOverlay.color = _ringInColor;
                    break;
                case 3:
                    scoreOverlay.color = _wrongColor;
                    break;
                case 4:
                    scoreOverlay.color = _penaltyColor;
                    break;
            }
        }
    }
}
