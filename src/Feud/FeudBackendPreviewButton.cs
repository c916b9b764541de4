/*
 * Preview tile for one survey question. It shows a 1-based number label and, when activated, opens
 * the replace panel for its paired question.
 */
using UnityEngine;
using Backend;
using TMPro;

namespace Feud
{
    public class FeudBackendPreviewButton : BackendPreviewButton
    {
        public TextMeshProUGUI questionNumberLabel;
	
	
        public override void ActivePreviewPanel()
        {
            FeudBackendManager.Instance.updateQuestionPanel.GetComponent<FeudBackendReplacePanel>()
                .SetupPanel(FeudGameData.Instance.Questions[pairedQuestionIndex]);
        }

        public override void SetQuestionLabel(int value)
        {
            value++;
            questionNumberLabel.text = value.ToString();
        }
    }
}
