/*
 * Shows one scoring preset's name, right, wrong and pass points and timer value in its labels, and
 * returns that preset through GetPreset.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


namespace RWP
{
    public class RWPScorePresetButton : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _nameLabel;
        [SerializeField]
        private TextMeshProUGUI _rightPointLabel;
        [SerializeField]
        private TextMeshProUGUI _wrongPointLabel;
        [SerializeField]
        private TextMeshProUGUI _passPointLabel;
        [SerializeField]
        private TextMeshProUGUI _timerLabel;

        [SerializeField]
        private global::RWPScoringPreset _scorePreset;

        /// <summary>
        /// Labels are written only here, so later changes to the preset do not show until Setup
        /// runs again.
        /// </summary>
        public void Setup(global::RWPScoringPreset _newPreset)
        {
            _scorePreset = _newPreset;

            _nameLabel.text = _scorePreset.name;
            _rightPointLabel.text = _scorePreset.rightPoints.ToString();
            _wrongPointLabel.text = _scorePreset.wrongPoints.ToString();
            _passPointLabel.text = _scorePreset.passPoints.ToString();
            _timerLabel.text = _scorePreset.time.ToString();

        }

        public global::RWPScoringPreset GetPreset()
        {
            return _scorePreset;
        }
    }
}
