/*
 * Backs the team setup and review screens, reading and writing team count, names, colors, icons,
 * title image and buzzer keys in JeoGameData. Dropdown indices map to team counts by adding
 * minimumTeamAmounts. The UI arrays are indexed by team number, so they need as many entries as
 * the largest team count used. Three different team indices are in play: localActiveTeam for
 * names, colors and player names, activeTeamNumber for team buzzers, and activeTeamDrop's value
 * for player buzzers. Buzzer entries are upper-cased and rejected when blank or already taken.
 */
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Categories
{
    public class TeamSetupScript : MonoBehaviour
    {
        public Dropdown numberOfTeamsDropdown, activeTeamDrop;

        /// <summary>
        /// This text is shown in a buzzer field when the typed key is rejected.
        /// </summary>
        public string invalidRingInString = "?";

        public InputField[] playerNameFields, playerBuzzerFields, teamBuzzerFields;

        int activeTeamNumber = 0;

        public int minimumTeamAmounts = 1;
        public int maximumNumberOfTeams = 5;

        public ColorPicker colorPanel;

        /// <summary>
        /// Holds the picker's chosen color until ChangeTeamColor commits it. It stays red until
        /// SelectTeamColor first runs.
        /// </summary>
        private Color tempColor = Color.red;

        int activeEditPlayer;

        public InputField[] teamNames;
        public TextMeshProUGUI[] teamNamesReview;
        public Button[] teamColorButtons;

        public int localActiveTeam;

        public GameObject[] ringInTeamArrows;

        public Button[] teamIconButtons;

        public Button titleIconButton;
        public Sprite previewSprite;
        public Texture2D tex;

        public GameObject[] playerTeamPanels, teamRingInPanels, teamPanels;

        public int numberOfTeams;

        public TextMeshProUGUI[] teamRingInNames, teamBuzzerLabel;

        public PlayerTeamRingInPanelScript[] playerTeamRingInPanels;

        public Button playerRingInButton, teamRingInButton;

        // Start is called before the first frame update
        void Start()
        {
            // Loads team 0's color into the picker before the picker panel is hidden.
            SetupPicker(0);

            colorPanel.gameObject.SetActive(false);

            for (int i = 0; i < playerTeamRingInPanels.Length; i++)
            {
                playerTeamRingInPanels[i].InitializePlayerPanels(i);
            }
        }

        public void ChangeNumerOfTeamsFromWizard(int value)
        {
            // Converts a dropdown index to a team count: index 2 with minimumTeamAmounts 1 gives 3
            // teams.
            JeoGameData.Instance.numberOfTeams = value + minimumTeamAmounts;
        }

        public void ReviewScreenUpdateTeamNumber()
        {
            numberOfTeams = JeoGameData.Instance.numberOfTeams;

            if(numberOfTeamsDropdown != null)
            {
                // This is the reverse mapping, so 3 teams selects dropdown index 2. The dropdown
                // may be absent on this screen, hence the null check.
                numberOfTeamsDropdown.value = numberOfTeams - minimumTeamAmounts;
            }

            // Every panel is hidden first so that only the first numberOfTeams are visible
            // afterwards.
            foreach (GameObject obj in teamPanels)
            {
                obj.SetActive(false);
            }

            for (int i = 0; i < numberOfTeams; i++)
            {
                teamPanels[i].gameObject.SetActive(true);
                teamColorButtons[i].image.color = JeoGameData.Instance.TeamColors[i];

                // A team with no stored image path keeps whatever icon it currently shows.
                if(JeoGameData.Instance.teamImages[i] != null)
                {
                    ChangeTeamIcon(i, JeoGameData.Instance.teamImages[i]);
                }
                if (JeoGameData.Instance.teamRingInActive)
                {
                    teamBuzzerFields[i].text = JeoGameData.Instance.teamBuzzers[i];

                    teamBuzzerLabel[i].text = JeoGameData.Instance.teamNames[i];
                }
            }

            if (!JeoGameData.Instance.teamRingInActive)
            {
                for (int i = 0; i < playerTeamRingInPanels.Length; i++)
                {
                    playerTeamRingInPanels[i].InitializePlayerPanels(i);
                }
            }
        }

        public void ReviewScreenUpdateTeamNames()
        {
            for(int i = 0; i < JeoGameData.Instance.numberOfTeams; i++)
            {
                teamNames[i].text = JeoGameData.Instance.teamNames[i];
            }
        }

        public void ChangeNumberOfTeams(int value)
        {
            JeoGameData.Instance.numberOfTeams = value + minimumTeamAmounts;

            // Hides all maximumNumberOfTeams slots before reloading and showing the chosen count,
            // so teamPanels and teamRingInPanels need that many entries.
            for(int i = 0; i < maximumNumberOfTeams; i++)
            {
                teamPanels[i].SetActive(false);
                teamRingInPanels[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < JeoGameData.Instance.numberOfTeams; i++)
            {
                LoadTeamInfo(i);
                teamPanels[i].gameObject.SetActive(true);

                teamRingInPanels[i].gameObject.SetActive(true);

                teamRingInNames[i].SetText(JeoGameData.Instance.teamNames[i]);
            }
        }

        public void ChangeActiveTeam(int index)
        {
            activeTeamNumber = index;

            JeoGameData.Instance.activeTeam = index;

            foreach(GameObject arrow in ringInTeamArrows)
            {
                arrow.SetActive(false);
            }

            // Fills the player fields from row index of the name and buzzer tables; the length of
            // playerNameFields sets how many columns are read.
            for (int i = 0; i < playerNameFields.Length; i++)
            {
                playerNameFields[i].text = JeoGameData.Instance.playerNames[index, i];
                playerBuzzerFields[i].text = JeoGameData.Instance.playerBuzzers[index, i];
            }

            // Afterwards only the chosen team's player panel and arrow remain visible.
            foreach (GameObject panel in playerTeamPanels)
            {
                if (panel.activeSelf)
                {
                    panel.SetActive(false);
                }
            }

            playerTeamPanels[index].SetActive(true);
            ringInTeamArrows[index].SetActive(true);
        }

        public void SetupPicker(int value)
        {
            localActiveTeam = value;

            colorPanel.CurrentColor = JeoGameData.Instance.TeamColors[value];
        }

        public void SelectTeamColor(Color teamColor)
        {
            // Alpha is forced to 1, so a committed team color is always opaque.
            teamColor.a = 1;

            tempColor = teamColor;
        }

        public void ChangeTeamColor()
        {
            JeoGameData.Instance.TeamColors[localActiveTeam] = tempColor;

            teamColorButtons[localActiveTeam].image.color = tempColor;
        }

        public void ChangeActivePlayer(int value)
        {
            activeEditPlayer = value;
        }

        public void ChangePlayerName(string value)
        {
            // Writes into localActiveTeam's row at the player chosen by ChangeActivePlayer, so
            // both must be set before this is called.
            JeoGameData.Instance.playerNames[localActiveTeam, activeEditPlayer] = value;
        }

        public void ChangePlayerBuzz(string value)
        {
            value = value.ToUpper();

            // Returns early when the key is unchanged. Otherwise ValidatePlayerRingIn would find
            // the stored key as a duplicate of itself and mark the field invalid.
            if(JeoGameData.Instance.playerBuzzers[activeTeamDrop.value, activeEditPlayer] == value)
            {
                return;
            }

            // Valid means non-blank and not held by any player of any team. For example, typing
            // "a" is rejected when another player already has "A".
            if (ValidatePlayerRingIn(value))
            {
                playerBuzzerFields[activeEditPlayer].text = value;
                JeoGameData.Instance.playerBuzzers[activeTeamDrop.value, activeEditPlayer] = value;

                if (char.IsLower(playerBuzzerFields[activeEditPlayer].text[0]))
                {
                    playerBuzzerFields[activeEditPlayer].text = playerBuzzerFields[activeEditPlayer].text.ToUpper();
                }
            }
            else if (playerBuzzerFields[activeEditPlayer].text == "-" || playerBuzzerFields[activeEditPlayer].text == null)
            {
                // A rejected entry is stored as "-" for this player when the field already shows
                // "-" or is null.
                playerBuzzerFields[activeEditPlayer].text = "-";
                JeoGameData.Instance.playerBuzzers[activeTeamDrop.value, activeEditPlayer] = "-";
            }
            else if(playerBuzzerFields[activeEditPlayer].text != invalidRingInString)
            {
                // Any other rejection shows invalidRingInString and leaves the stored key as it
                // was.
                playerBuzzerFields[activeEditPlayer].text = invalidRingInString;
            }
        }

        public void ChangeTeamBuzz(string value)
        {
            value = value.ToUpper();

            // This is the same early return as for players, since the unchanged key would
            // otherwise fail ValidateTeamRingIn as its own duplicate.
            if (JeoGameData.Instance.teamBuzzers[activeTeamNumber] == value)
            {
                return;
            }

            // Team keys are checked only against other team keys, never against player keys.
            if (ValidateTeamRingIn(value))
            {
                teamBuzzerFields[activeTeamNumber].text = value;
                JeoGameData.Instance.teamBuzzers[activeTeamNumber] = value;

                if (char.IsLower(teamBuzzerFields[activeTeamNumber].text[0]))
                {
                    teamBuzzerFields[activeTeamNumber].text = teamBuzzerFields[activeTeamNumber].text.ToUpper();
                }
            }
            else if (teamBuzzerFields[activeTeamNumber].text != invalidRingInString)
            {
                teamBuzzerFields[activeTeamNumber].text = invalidRingInString;
            }
        }

        public void SetTeamRingIn(bool value)
        {
            JeoGameData.Instance.teamRingInActive = value;
        }

        public void LoadInfo()
        {
            ChangeTitleImage(JeoGameData.Instance.titleImage);

            numberOfTeamsDropdown.value = JeoGameData.Instance.numberOfTeams - minimumTeamAmounts;

            if (!JeoGameData.Instance.teamRingInActive)
            {
                // Invoking the mode button's onClick runs its handlers, switching the UI to the
                // stored ring-in mode as a real click would.
                playerRingInButton.onClick.Invoke();
            }
            else
            {
                teamRingInButton.onClick.Invoke();
            }

            for (int i = 0; i < JeoGameData.Instance.numberOfTeams; i++)
            {
                LoadTeamInfo(i);
            }
        }

        public void LoadTeamInfo(int teamNumber)
        {
            teamNames[teamNumber].text = JeoGameData.Instance.teamNames[teamNumber];

            teamBuzzerFields[teamNumber].text = JeoGameData.Instance.teamBuzzers[teamNumber];

            // ChangeTeamIcon logs and returns without changes when the stored path is null.
            ChangeTeamIcon(teamNumber, JeoGameData.Instance.teamImages[teamNumber]);

            teamColorButtons[teamNumber].image.color = JeoGameData.Instance.TeamColors[teamNumber];

            teamRingInNames[teamNumber].SetText(JeoGameData.Instance.teamNames[teamNumber]);
        }

        public void ChangeTeamName(string value)
        {
            JeoGameData.Instance.teamNames[localActiveTeam] = value;
        }

        public void ChangeLocalActiveTeam(int value)
        {
            localActiveTeam = value;
        }

        public void ChangeTeamIcon(int value)
        {
            string title = "Select Image";

            string directory = SavedPathsHandler.GetImagePath();

            ExtensionFilter[] extensions = Utility.ImageFileFilter();

            string path = "";
            // Opens a single-file dialog. Cancelling gives an empty array or an empty path, and
            // either one ends the method before anything is stored.
            var paths = StandaloneFileBrowser.OpenFilePanel(title, directory, extensions, false);
            if (paths.Length > 0)
            {
                path = paths[0];
            }

            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            // The chosen file's folder is saved so the next image dialog opens there.
            string updateImagePath = System.IO.Path.GetDirectoryName(path);

            SavedPathsHandler.SetImagePath(updateImagePath);

            ChangeTeamIcon(value, path);
        }

        void ChangeTeamIcon(int value, string path)
        {
            if (path == null)
            {
                Debug.Log("Team icon path is null");
                return;
            }

            string loadPath = "file://" + path;

            WWW loader = new WWW(loadPath);

            // The path is recorded in teamImages before the texture is read from the loader.
            JeoGameData.Instance.teamImages[value] = path;

            Texture2D tex = loader.texture;

            // The sprite covers the whole loaded texture, with a centered pivot and 100 pixels per
            // unit.
            previewSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(.5f, .5f), 100f);

            teamIconButtons[value].GetComponent<Image>().sprite = previewSprite;
        }

        public void ChangeTitleImage()
        {
            string title = "Select Image";

            string directory = SavedPathsHandler.GetImagePath();

            ExtensionFilter[] extensions = Utility.ImageFileFilter();

            string path = "";
            var paths = StandaloneFileBrowser.OpenFilePanel(title, directory, extensions, false);
            if (paths.Length > 0)
            {
                path = paths[0];
            }

            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            string updateImagePath = System.IO.Path.GetDirectoryName(path);

            SavedPathsHandler.SetImagePath(updateImagePath);

            ChangeTitleImage(path);
        }

        public void ChangeTitleImage(string path)
        {
            if (path == null)
            {
                Debug.Log("Title image path is null");
                return;
            }

            string loadPath = "file://" + path;

            JeoGameData.Instance.titleImage = path;

            Utility.AssignTextureFromPathToObject(loadPath, titleIconButton.GetComponent<Image>());
        }

        string[] SetFilters()
        {
            string[] filters = { "png", "jpg" };

            return filters;
        }

        public bool ValidateTeamRingIn(string testRing)
        {
            if(string.IsNullOrWhiteSpace(testRing))
            {
                Debug.Log("Field empty or null");
                return false;
            }

            // Array.Exists compares with ==, so the check is case-sensitive; both buzzer setters
            // upper-case input before calling this.
            if (System.Array.Exists(JeoGameData.Instance.teamBuzzers, element => element == testRing))
            {
                Debug.Log("Field value already exists");
                return false;
            }

            return true;
        }

        public bool ValidatePlayerRingIn(string testRing)
        {
            if (string.IsNullOrWhiteSpace(testRing))
            {
                return false;
            }

            // Checks every slot of the player buzzer table, including the slot of the player being
            // edited.
            for(int i = 0; i < JeoGameData.Instance.playerBuzzers.GetLength(0); i++)
            {
                for(int j = 0; j < JeoGameData.Instance.playerBuzzers.GetLength(1); j++)
                {
                    if(JeoGameData.Instance.playerBuzzers[i,j] == testRing)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
