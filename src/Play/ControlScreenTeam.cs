using UnityEngine;
using UnityEngine.UI;
using TMPro;
namespace Play
{
    public class ControlScreenTeam : MonoBehaviour
    {
        [SerializeField]
        private Color _inactiveColor = Color.white;
        [SerializeField]
        private Color _activeColor = new Color(1f, .47f, 0f);
        private Color _neutralColor = new Color32(255, 255, 255, 50);
        private Color _ringInColor = new Color32(255, 255, 255, 0);
        private Color _wrongColor = new Color32(255, 255, 255, 178);
        private Color _penaltyColor = new Color32(255, 255, 255, 204);
        private Color _standbyColor = new Color32(255, 255, 255, 150);
        //private stuff
        protected TeamClass _thisTeam;
        private bool _initialized;
        private int _currentTeamState;
        //editor variables
        public int index;//index of team to be referenced from list
        //references
        public TextMeshProUGUI teamName;//team name
        public TextMeshProUGUI teamScore;//team score
        public Image controlDot; //team indicator
        public GameObject checkMark; //checkmark symbol to go behind the team name
        public Image scoreOverlay; //overlay over the score
        public GameObject activeIndicator;//reveal of team name score that signals team is up



        private void Start()
        {
            Initialize();
        }
        protected virtual void Initialize()
        {
            if (GeneralGameplayManager.Instance.teams.Count - 1 < index)
            {
                gameObject.SetActive(false);
                return;
            }
            _thisTeam = GeneralGameplayManager.Instance.teams[index];//assign team based on index from list
            index = _thisTeam.TeamNumber;
            teamName.text = _thisTeam.TeamName;
            //correct transform order
            transform.SetSiblingIndex(_thisTeam.TeamNumber);
            checkMark.SetActive(false);
            scoreOverlay.gameObject.SetActive(false);
            activeIndicator.SetActive(false);
            gameObject.SetActive(true);
            _initialized = true;
        }
        //Player control screen ring in
        public void Buzz()
        {
            RingInManager.ControlScreenRing(_thisTeam);
        }
        //Handles different states to show the control dot
        //2 is for showing the currently orange control dot to represent that it's active
        //blank if state is 0 or not ringin penalty or safe point because team shouldn't be able to ring in anyway
        private void SetControlDot(int state)
        {
            if(state == 0)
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
            if (checkMark.activeSelf != _thisTeam.Done)
            {
                checkMark.SetActive(_thisTeam.Done);
            }
            //small cleanup
            var newScore = _thisTeam.Score + _thisTeam.TempScore;
            if (newScore.ToString() != teamScore.text)
            {
                teamScore.text = newScore.ToString();
            }
        }

        public void SetOverlays()
        {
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
