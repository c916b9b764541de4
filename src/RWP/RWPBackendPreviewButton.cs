/*
 * Preview tile for this game type: it hides its highlight on every enable, opens the shared
 * question panel on Questions[pairedQuestionIndex] before the base behavior runs, and ignores
 * question label updates.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RWP
{
	public class RWPBackendPreviewButton : BackendPreviewButton
	{
		private void OnEnable()
		{
			highlight.gameObject.SetActive(false);
		}


		public override void ActivePreviewPanel()
		{
			Backend.BackendManager.Instance.updateQuestionPanel.SetupPanel(RWPGameData.Instance.Questions[pairedQuestionIndex], this);

			base.ActivePreviewPanel();
		}

		public override void SetQuestionLabel(int value)
		{
		}
	}
}
