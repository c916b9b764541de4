/*
 * Drives the edit-scores panel. It shows one field per playing team and fills each with the team's
 * Score plus TempScore when enabled. On confirm it writes the edited totals back through
 * GeneralGameplayManager.ReplaceScore, then pops the EditScoresMenu state. Setup waits for the
 * gameplay manager's initialized flag, which is checked in both Awake and Update.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Play;

namespace Categories
{
    public class ScoreFieldScript : MonoBehaviour
    {
        private bool _init = false;

        public EditPointsTeam[] teamFields;

        void Update()
        {
            // _init stays false in this class, so Initialize runs again on every frame in which
            // the manager reports initialized.
            if (!_init)
            {
                if (GeneralGameplayManager.Instance.initialized)
                {
                    Initialize();
                }
            }
        }

        private void Awake()
        {
            if (!_init)
            {
                if (GeneralGameplayManager.Instance.initialized)
                {
                    Initialize();
                }
            }
        }

        public void Initialize()
        {
            for (int i = 0; i < GeneralGameData.Instance.numberOfTeams; i++)
            {
                teamFields[i].gameObject.SetActive(true);
                teamFields[i].teamName.text = GeneralGameData.Instance.teamNames[i];
            }

            // Fields from numberOfTeams up to maxTeams are hidden, so teamFields must hold at
            // least maxTeams entries.
            for (int i = GeneralGameData.Instance.numberOfTeams; i < GeneralGameData.Instance.maxTeams; i++)
            {
                teamFields[i].gameObject.SetActive(false);
            }
        }

        public void OnDisable()
        {

        }

        public void SetScoresOnPanel()
        {
            for (int i = 0; i < GeneralGameplayManager.Instance.teams.Count; i++)
            {
                TeamClass team = GeneralGameplayManager.Instance.teams[i];
                // TempScore is added so the panel shows the running total; for example, Score 800
                // with TempScore 200 displays as 1000.
                int amount = team.Score + team.TempScore;
                teamFields[i].scoreField.text = amount.ToString();
            }
        }

        public void OnEnable()
        {
            SetScoresOnPanel();
        }

        public void EditTeamPoints()
        {
            for (int i = 0; i < GeneralGameplayManager.Instance.teams.Count; i++)
            {
                TeamClass team = GeneralGameplayManager.Instance.teams[i];

                // A field whose text doesn't parse as an integer leaves that team's score
                // unchanged.
                if (!int.TryParse(teamFields[i].scoreField.text, out int shown))
                {
                    continue;
                }
                // TempScore is taken back out so that the typed number becomes the displayed
                // total: typing 1000 with TempScore 200 stores 800, which shows as 1000 again.
                int amount = shown - team.TempScore;

                GeneralGameplayManager.Instance.ReplaceScore(i, amount);
            }
        }

        public void ConfirmEditPoints()
        {
            EditTeamPoints();

            StateManager.PopState(State.EditScoresMenu);
        }

        public void CancelEditPoints()
        {
            // Leaves without writing anything; the next OnEnable refills the fields from the
            // current scores, discarding the typed values.
            StateManager.PopState(State.EditScoresMenu);
        }
    }
}
