/*
 * Builds a CSV results sheet and hands it to the base class's CreateFile. It writes a header with
 * the save file's name and the current date, a row of team names, one row per question with each
 * team's Right or Wrong answer, and then a final row of scores.
 */
using AllPlay;

using Categories;

using System;
using System.IO;

using UnityEngine;

public class JeoResultsExport:CSVExport
{
    public override void CreateCSV(string path)
    {
        string toCsv = null;
        string fileName = Path.GetFileNameWithoutExtension(GeneralGameData.Instance.SavePath);

        toCsv += string.Format("Game:{0}", fileName);
        toCsv += Environment.NewLine;

        toCsv += string.Format("Date:{0}", DateTime.Now.ToString());
        toCsv += Environment.NewLine;
        toCsv += Environment.NewLine;

        // The question grid's first dimension is counted as categories and its second as questions
        // per category.
        int numOfCategories = JeoGameData.Instance.Questions.GetLength(0);
        int numOfQuestsPerCategory = JeoGameData.Instance.Questions.GetLength(1);

        toCsv += "Ques #,";

        for (int j = 0; j < JeoGameManager.Instance.teams.Count; j++)
        {
            toCsv += string.Format("{0},", JeoGameManager.Instance.teams[j].TeamName);
        }
        toCsv += Environment.NewLine;

        for (int i = 0; i < numOfCategories; i ++)
        {         
            for(int categoryNum = 0; categoryNum < numOfQuestsPerCategory; categoryNum++)
            {
                // Questions are numbered category by category; with 5 per category, category 1
                // question 2 is index 7 and is written as 8.
                int questionIndex = i * numOfQuestsPerCategory + categoryNum;

                toCsv += string.Format("{0},", questionIndex+1);

                for (int j = 0; j < JeoGameManager.Instance.teams.Count; j++)
                {
                    // Names and scores come from JeoGameManager's teams, answers from
                    // GeneralGameplayManager's teams at the same index j; only the first answer
                    // matching the question number is used.
                    RWPAnswerData thisAnswer = GeneralGameplayManager.Instance.teams[j].answers.Find(answerData => answerData.questionNumber == questionIndex);

                    if (thisAnswer != null)
                    {
                        // Any other result, like a missing answer, leaves an empty cell so the
                        // columns stay aligned.
                        switch (thisAnswer.answer)
                        {
                            case AnswerResult.Right:
                                toCsv += string.Format("Right,");
                                break;
                            case AnswerResult.Wrong:
                                toCsv += string.Format("Wrong,");
                                break;
                            default:
                                toCsv += string.Format(",");
                                break;
                        }
                    }
                    else
                    {
                        toCsv += string.Format(",");
                    }
                }

                toCsv += Environment.NewLine;
            }

        
        }

        toCsv += Environment.NewLine;

        toCsv += string.Format("Scores,");

        for (int j = 0; j < JeoGameManager.Instance.teams.Count; j++)
        {
            toCsv += string.Format("{0},", JeoGameManager.Instance.teams[j].Score);
        }

        CreateFile(path, toCsv);
    }
}
