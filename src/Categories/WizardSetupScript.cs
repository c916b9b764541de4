/*
 * Holds the settings a game-setup wizard collects: the game name, team and category names, point
 * values per question, timer lengths, theme and counts. Each Get method copies the current text of
 * its input fields into the matching public fields. The HandleFields methods hide the fourth and
 * fifth input rows when a smaller count is chosen. The step methods move through the team-naming
 * panels, then open the timers panel, and finally jump to the last panel with a full progress bar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
namespace Categories
{
    public class WizardSetupScript : MonoBehaviour
    {
        public int theme;
        public int numberOfTeams;
        public int numberOfCategories;
        public int numberOfQuestions;
        //game title field
        public string nameOfGame;
        //team name fields
        public string teamName1;
        public string teamName2;
        public string teamName3;
        public string teamName4;
        public string teamName5;
        //category fields
        public string categoryName1;
        public string categoryName2;
        public string categoryName3;
        public string categoryName4;
        public string categoryName5;
        //game title input field
        public InputField fileNameInputField;
        //category name fields
        public InputField cat1InputField;
        public InputField cat2InputField;
        public InputField cat3InputField;
        public InputField cat4InputField;
        public InputField cat5InputField;
        //question point fields
        public InputField q1PointsInputField;
        public InputField q2PointsInputField;
        public InputField q3PointsInputField;
        public InputField q4PointsInputField;
        public InputField q5PointsInputField;
        //team name fields
        public InputField teamNameField1;
        public InputField teamNameField2;
        public InputField teamNameField3;
        public InputField teamNameField4;
        public InputField teamNameField5;
        //timer input fields
        public InputField timerFieldRead;
        public InputField timerFieldRing;
        public InputField timerFieldAnswer;
        public InputField timerFieldWager;
        public InputField timerFieldFinal;
        //input fields we need to deactivate
        public GameObject teamNameField4GameObject;
        public GameObject teamNameField5GameObject;
        public GameObject categoryNameField4;
        public GameObject categoryNameField5;
        public GameObject questionPointsField4;
        public GameObject questionPointsField5;
        //question point values
        public int question1PointValue;
        public int question2PointValue;
        public int question3PointValue;
        public int question4PointValue;
        public int question5PointValue;
        //timers
        public int timerRead;
        public int timerRing;
        public int timerAnswer;
        public int timerWager;
        public int timerFinal;
        //game object to fill the progress bar
        public GameObject progressBar;
        //list of game objects to turn active/inactive in the name teams step
        public GameObject[] nameTeamPanels;
        //name teams script
        public TeamSetupScript teamSetupScript;
        //panels
        public GameObject setupTimersPanel;
        public GameObject[] allPanels;
        public GameObject finalPanel;

        void Start()
        {
            Debug.Log("being used");
        }

        #region GetValuesFromWizard

        public void NameGame()
        {
            nameOfGame = fileNameInputField.text;
        }
        //save category names
        public void NameCategories()
        {
            categoryName1 = cat1InputField.text;
            categoryName2 = cat2InputField.text;
            categoryName3 = cat3InputField.text;
            categoryName4 = cat4InputField.text;
            categoryName5 = cat5InputField.text;
        }
        public void SetPointValues()
        {
            // TryParse writes 0 into the point value when the text is empty or not a whole number,
            // so "abc" gives 0 without an exception.
            int.TryParse(q1PointsInputField.text, out question1PointValue);
            int.TryParse(q2PointsInputField.text, out question2PointValue);
            int.TryParse(q3PointsInputField.text, out question3PointValue);
            int.TryParse(q4PointsInputField.text, out question4PointValue);
            int.TryParse(q5PointsInputField.text, out question5PointValue);
        }

        public void SetTimerValues()
        {
            // int.Parse throws on empty or non-numeric text and stops the method there. Example:
            // if timerFieldAnswer is empty, timerRead and timerRing are updated, while
            // timerAnswer, timerWager and timerFinal keep their old values.
            timerRead = int.Parse(timerFieldRead.text);
            timerRing = int.Parse(timerFieldRing.text);
            timerAnswer = int.Parse(timerFieldAnswer.text);
            timerWager = int.Parse(timerFieldWager.text);
            timerFinal = int.Parse(timerFieldFinal.text);
        }

        public void NameTeams()
        {
            teamName1 = teamNameField1.text;
            teamName2 = teamNameField2.text;
            teamName3 = teamNameField3.text;
            teamName4 = teamNameField4.text;
            // All five fields are read whatever numberOfTeams is, so hidden rows still give up
            // whatever text they hold.
            teamName5 = teamNameField5.text;
        }

        public void ChooseATheme(int themeNumber)
        {
            theme = themeNumber;
        }

        #endregion

        #region HandleFields
        //if three or four categories need to turn off the empty fields
        public void SetNumberOfCategories(int catNumber)
        {
            // Both optional rows are switched back on first so that changing from 3 to 5 restores
            // them. Only 3 and 4 hide anything; any other value, such as 5 or 2, leaves both rows
            // visible.
            numberOfCategories = catNumber;
            categoryNameField4.SetActive(true);
            categoryNameField5.SetActive(true);
            if (numberOfCategories == 3)
            {
                categoryNameField4.SetActive(false);
                categoryNameField5.SetActive(false);
            }
            if(numberOfCategories == 4)
            {
                categoryNameField5.SetActive(false);
            }
        }

        //if three or four questions need to turn off empty fields
        public void SetNumberOfQuestions(int questionsNumber)
        {
            numberOfQuestions = questionsNumber;
            questionPointsField4.SetActive(true);
            questionPointsField5.SetActive(true);
            // Same pattern as categories: 3 hides rows four and five, 4 hides only row five, and
            // any other value shows both.
            if (numberOfQuestions == 3)
            {
                questionPointsField4.SetActive(false);
                questionPointsField5.SetActive(false);
            }
            if(numberOfQuestions == 4)
            {
                questionPointsField5.SetActive(false);
            }
        }

        //if four or five teams need to turn off empty fields
        public void SetNumberOfTeams(int teamNumber)
        {
            numberOfTeams = teamNumber;
            teamNameField4GameObject.SetActive(true);
            teamNameField5GameObject.SetActive(true);
            // Unlike the category and question counts, this uses less-than. Two or three teams
            // hide both rows, four hides row five, and five or more show both.
            if (teamNumber < 4)
            {
                teamNameField4GameObject.SetActive(false);
            }
            if(teamNumber < 5)
            {
                teamNameField5GameObject.SetActive(false);
            }
            
        }

        #endregion

        #region HandleSetupStep
        //done next btn for team setup step
        public void NameTeamMembersNext()
        {
            // The limit comes from GeneralGameData.Instance.numberOfTeams, not from this class's
            // numberOfTeams. Example with 3 teams: localActiveTeam 1 opens panel 2 and becomes 2,
            // then opens panel 3 and becomes 3, and the next call opens the timers panel.
            int increment = teamSetupScript.localActiveTeam;
            if(increment >= GeneralGameData.Instance.numberOfTeams)
            {
                setupTimersPanel.SetActive(true);
            }
            else
            {
                // Earlier team panels are not switched off here, and nameTeamPanels must hold an
                // entry at index numberOfTeams.
                nameTeamPanels[increment + 1].SetActive(true);
                teamSetupScript.localActiveTeam++;
            }
        }
        #endregion

        #region progressBarandWarnigns
        //after timers
        public void JumpToFinalStep()
        {
            //turn off all other panels
            foreach(GameObject thisPanel in allPanels)
            {
                // Every panel is hidden before finalPanel is switched on, so the final panel ends
                // up visible even if allPanels also lists it.
                thisPanel.SetActive(false);
            }
            finalPanel.SetActive(true);
            // A fillAmount of 1 draws the bar fully filled; progressBar must carry an Image
            // component.
            progressBar.GetComponent<Image>().fillAmount = 1;
        }
        #endregion
    }
}
