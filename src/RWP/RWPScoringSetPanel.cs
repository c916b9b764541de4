/*
 * Lists the game's scoring presets as buttons and sets the chosen one as RWPGameManager's active
 * preset. Initialize runs once from Awake: it builds one button per score set and selects the
 * first one. From then on, Update locks selection behind a cover image once any team has reported
 * or while the timer runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace RWP
{
    public class RWPScoringSetPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject _presetPrefab;

        private List<RWPScorePresetButton> _presetButtons = new List<RWPScorePresetButton>();

        /// <summary>
        /// Guards Initialize so buttons are built only once.
        /// </summary>
        private bool _initialized;

        private bool _pauseSelect;


        [SerializeField]
        private GameObject _coverImage;



        /// <summary>
        /// Setting this also shows or hides the cover image that blocks the buttons.
        /// </summary>
        public bool PauseSelect
        {
            get
            {
                return _pauseSelect;
            }
            set
            {
                _pauseSelect = value;
                _coverImage.SetActive(value);
            }
        }
        public void Initialize()
        {
            if (!_initialized)
            {
                for (int i = 0; i < RWPGameData.Instance.ScoreSets.Count; i++)
                {
                    CreatePresetObject(i);

                }
                PauseSelect = false;



                //Highlight the default preset
                PresetSelected(_presetButtons[0]);

				_initialized = true;

                

            }
        }

		private void CreatePresetObject(int index)
		{
			GameObject newPresetPrefab = Instantiate(_presetPrefab, transform);
			RWPScorePresetButton newButton = newPresetPrefab.GetComponent<RWPScorePresetButton>();
			newButton.Setup(RWPGameData.Instance.ScoreSets[index]);

			newPresetPrefab.GetComponent<Button>().onClick.AddListener(() => { PresetSelected(newButton); });
			_presetButtons.Add(newButton);

            // Buttons past activeScoreSets are hidden; with activeScoreSets 2, indices 0 to 2 show
            // and 3 onward are hidden.
            if(index > RWPGameData.Instance.activeScoreSets)
            {
                newPresetPrefab.SetActive(false);
            }
        }

        private void Awake()
        {
            Initialize();
        }

        /// <summary>
        /// Ignored while paused. The chosen button is made non-interactable as the selection
        /// marker, and all the others are re-enabled.
        /// </summary>
        public void PresetSelected(RWPScorePresetButton thisPreset)
        {
            if (PauseSelect)
            {
                return;
            }

            foreach(RWPScorePresetButton iButton in _presetButtons)
            {
                iButton.GetComponent<Button>().interactable = true;
            }

            thisPreset.GetComponent<Button>().interactable = false;

            RWPGameManager.Instance.activeScoreSet = thisPreset.GetPreset();
        }

        /// <summary>
        /// Rechecked every frame, so selection unlocks again once no team has reported and the
        /// timer is inactive.
        /// </summary>
        public void Update()
        {
            if(RWPGameManager.Instance.ScoringStarted())
            {
                PauseSelect = true;
                return;
            }

            if (Play.StateManager.ContainsState(Play.State.TimerActive))
            {
                PauseSelect = true;
                return;
            }

            PauseSelect = false;

        }
    }
}
