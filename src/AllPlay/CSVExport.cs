/*
 * Writes the game's results to a comma-separated file, either at a path chosen in a save dialog
 * (ButtonClick) or in a fixed results folder under the games folder (AutoExport). Both build a
 * file name from the save file's name plus the room access code or OFFLINE, then call CreateCSV.
 * CreateCSV assembles the whole text in memory from AllPlayGameData's questions and
 * GeneralGameplayManager's players and teams, and CreateFile then replaces any existing file. The
 * answer columns rely on each player's answerString being indexed by the same positions as the
 * question list.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TMPro;
using System.IO;
using SFB;
using Play;

namespace AllPlay
{
    public class CSVExport : MonoBehaviour
    {
        public WebIntegration webMethods;

        /// <summary>
        /// Subfolder created under Utility.GSPGamesFolder() for automatic exports.
        /// </summary>
        string autoExportFolderName = "GSPResults";

        public void ButtonClick()
        {
            string initialPath = GeneralGameData.Instance.SavePath;  //load saveFile location
            string title = Path.GetFileNameWithoutExtension(initialPath);  //get the file name of the game
            string connectedToText = "OFFLINE";
            if (webMethods.connectedToRoom)
            {
                connectedToText = webMethods.access_code;
            }
            title = title + "-" + connectedToText;
            // The directory is taken only after the file name has been read, because initialPath
            // is overwritten here; the dialog then opens beside the save file with, for example,
            // "Quiz-OFFLINE" as the suggested name.
            initialPath = Path.GetDirectoryName(initialPath);

            Debug.Log(title);
            string path = StandaloneFileBrowser.SaveFilePanel("Export results to...", initialPath, title, "csv");

            // An empty or null path, as from a cancelled dialog, writes nothing.
            if (string.IsNullOrEmpty(path))
                return;

            CreateCSV(path);
        }
        public void AutoExport()
        {
            //Automatically save CSV to a specific location
            string path = Path.Combine(Utility.GSPGamesFolder(), autoExportFolderName);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Get game filename
            string title = Path.GetFileNameWithoutExtension(GeneralGameData.Instance.SavePath);
            string connectedToText = "OFFLINE";
            if (webMethods.connectedToRoom)
            {
                connectedToText = webMethods.access_code;
            }
            // The name carries no time stamp, so a second export of the same game and session
            // replaces the earlier file.
            title = title + "-" + connectedToText + ".csv";
            path = Path.Combine(path, title);

            CreateCSV(path);
        }

        public virtual void CreateCSV(string path)
        {
            List<PlayerClass> players = GeneralGameplayManager.Instance.players;
            // Rows are sorted by display name, although each row prints the actual name.
            players = players.OrderBy(x => x.GetDisplayName()).ToList();

            // Starts as null; appending to a null string treats it as empty, so the text begins
            // with the game line.
            string output = null;

            // Add game name
            string gameName = Path.GetFileNameWithoutExtension(PlayerPrefs.GetString("FileName"));
            output += string.Format("Game:{0}", gameName);
            output += System.Environment.NewLine;

            //add date and time
            output += string.Format("Date:{0}", System.DateTime.Now.ToString());
            output += System.Environment.NewLine;
            if (webMethods.connectedToRoom)
            {
                output += string.Format("Session number:{0}", webMethods.access_code);
            }
            else
            {
                output += string.Format("Session number:{0}", "OFFLINE");
            }
            output += System.Environment.NewLine;
            output += System.Environment.NewLine;

            //print headers;
            output += "Participants:,Team,Percent Correct,Final Score,";
            //print out heading names
            int quizCount = 0;
            int surveyCount = 0;

            // Quiz and survey items are numbered separately, so Question, Survey, Info, Question
            // gives the headers Q1, S1, Q2; other types get no column.
            for (int i = 0; i < AllPlayGameData.Instance.Questions.Count; i++)
            {
                AllPlayQuestionData data = AllPlayGameData.Instance.Questions[i];
                if (data.SequenceType == AllPlaySequenceType.Question)
                {
                    quizCount++;
                    output += "Q" + quizCount.ToString() + ",";
                }
                else if (data.SequenceType == AllPlaySequenceType.Survey) 
                {
                    surveyCount++;
                    output += "S" + surveyCount.ToString() + ",";
                }
            }
            output += System.Environment.NewLine;


            //print actual data
            for (int player = 0; player < players.Count; player++)
            {
                //player name
                output += players[player].GetActualName();

                //team name
                if (players[player].team != null)
                    output += string.Format("{0},", players[player].team.TeamName);
                else
                    output += string.Format("N/A,");

                //percent
                output += string.Format("{0},", (players[player].percentCorrect * 100).ToString("0.##\\%"));

                //player score
                output += string.Format("{0},", players[player].playerScore);

                //player answer according the the answers that were sent
                for (int i = 0; i < AllPlayGameData.Instance.Questions.Count; i++)
                {
                    AllPlayQuestionData data = AllPlayGameData.Instance.Questions[i];
                    // answerString is read by question position, so a player with fewer entries
                    // than questions stops early and the rest of that row stays empty.
                    if (i >= players[player].answerString.Count)
                        break;

                    // Only Question and Survey items write a cell, matching the header loop, while
                    // other items still use up their position in answerString.
                    if (data.SequenceType == AllPlaySequenceType.Question || data.SequenceType == AllPlaySequenceType.Survey)
                    {
                        string choice = "N/A";
                        if (!string.IsNullOrEmpty(players[player].answerString[i].choice))
                        {
                            choice = players[player].answerString[i].choice;
                            // A choice equal to the correct answer in Utility.IntToString form
                            // gets a trailing asterisk; an empty choice is written as N/A.
                            if (players[player].answerString[i].choice == Utility.IntToString(AllPlayGameData.Instance.Questions[i].CorrectAnswer))
                            {
                                choice += "*";
                            }
                        }
                        output += string.Format("{0},", choice);
                    }
                }
                output += System.Environment.NewLine;
            }
            output += System.Environment.NewLine;


            //Total results by Answer
            output += "TOTAL CORRECT BY QUESTION,,,,";

            // The four commas above skip the name, team, percent and score columns, so each figure
            // sits under its Q or S header.
            for (int q = 0; q < AllPlayGameData.Instance.Questions.Count; q++)
            {
                AllPlayQuestionData data = AllPlayGameData.Instance.Questions[q];
                if (data.SequenceType == AllPlaySequenceType.Question || data.SequenceType == AllPlaySequenceType.Survey)
                {
                    if (AllPlayGameData.Instance.Questions[q].percentCorrect < 0)
                    {
                        output += string.Format("{0},", "N/A");
                    }
                    else
                    {
                        // The ratio is multiplied by hand because the escaped percent sign in the
                        // format string is a literal rather than the format's own scaling, so
                        // 0.6667 is written as "66.67%"; a negative ratio is written as N/A
                        // instead.
                        output += string.Format("{0},", (AllPlayGameData.Instance.Questions[q].percentCorrect * 100).ToString("0.##\\%"));
                    }
                }
            }
            output += System.Environment.NewLine;
            output += System.Environment.NewLine;


            //Team View
            output += "Teams,Final Score";
            output += System.Environment.NewLine;
            // One row per team with its name and Score, in the manager's list order.
            for (int i = 0; i < GeneralGameplayManager.Instance.teams.Count; i++)
            {
                output += GeneralGameplayManager.Instance.teams[i].TeamName;
                output += ",";
                output += GeneralGameplayManager.Instance.teams[i].Score.ToString();
                output += System.Environment.NewLine;
            }

            CreateFile(path, output);
        }

        /// <summary>
        /// Removes an existing file first, then writes the text with WriteLine, which adds one more
        /// line break at the end.
        /// </summary>
        protected void CreateFile(string path, string output)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            using (StreamWriter file = File.CreateText(path))
            {
                file.WriteLine(output);
            }
        }
    }
}
