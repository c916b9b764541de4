/*
 * Board tile that hides its highlight on wake; when opened, it fills the shared replace panel with
 * the question at its paired index before the base behaviour runs.
 */
using UnityEngine;

namespace AllPlay
{
    public class AllPlayBackendPreviewButton : BackendPreviewButton
    {
        public void Awake()
        {
            highlight.gameObject.SetActive(false);
        }

        public override void ActivePreviewPanel()
        {
            Backend.BackendManager.Instance.updateQuestionPanel.SetupPanel(AllPlayGameData.Instance.Questions[pairedQuestionIndex], this);
            
            base.ActivePreviewPanel();
        }

        public override void SetQuestionLabel(int value)
        {
        }
    }
}
