/*
 * Writes a CSV report of the finished game. It starts with a header holding the save file name and
 * the current time, then adds one row per asked question with each team's result and that row's
 * totals. Per-team rows for score, right, wrong and pass counts and percent right follow.
 * Everything is built into one string and handed to the inherited CreateFile at the given path.
 */
using AllPlay;
using RWP;
using System;
using System.IO;
using System.Linq;

public class RWPResults : CSVExport
{
	public override void CreateCSV(string path)
	{
		// Starts as null; C# concatenation treats null as empty, so the first append needs no
		// special case.
		string fileContents = null;

		string filename = Path.GetFileNameWithoutExtension(GeneralGameData.Instance.SavePath);
		fileContents += string.Format("Game:{0}", filename);
		fileContents += Environment.NewLine;
		fileContents += string.Format("Date:{0}", DateTime.Now.ToString());
		fileContents += Environment.NewLine + Environment.NewLine;
		//------------------------------------

		//write column headings
		fileContents += "Ques #,";
		// Each team name is followed by a comma, so the team columns line up with the result cells
		// written below.
		for (int i = 0; i < GeneralGameplayManager.Instance.teams.Count; i++)
		{
			fileContents += GeneralGameplayManager.Instance.teams[i].TeamName;
			fileContents += ",";
		}
		fileContents += "Total Right, Total Wrong, Total Pass, Score Set Name";

		fileContents += Environment.NewLine;
		//---------------

		//write actual scores
		var questionNumber = 0;
		// Only used slides of type Question get a row. The printed number counts those rows from
		// 1, while answers are matched by slide index, so used questions at slides 1 and 3 print
		// as 1 and 2.
		for (int gameQuestionNumber = 0; gameQuestionNumber < RWPGameData.Instance.Questions.Count; gameQuestionNumber++)
		{
			if (RWPGameData.Instance.Questions[gameQuestionNumber].hasBeenUsed && RWPGameData.Instance.Questions[gameQuestionNumber].SequenceType == SlideType.Question)
			{
				questionNumber++;
				fileContents += string.Format("{0},", questionNumber);
				var totalRights = 0;
				var totalWrongs = 0;
				var totalPasses = 0;
				for (int teamNumber = 0; teamNumber < GeneralGameplayManager.Instance.teams.Count; teamNumber++)
				{
					// Find takes the first answer recorded for this slide; a team with none gets
					// an empty cell.
					RWPAnswerData data = GeneralGameplayManager.Instance.teams[teamNumber].answers.Find
						(
							answerData => answerData.questionNumber == gameQuestionNumber
						);
					if (data != null)
					{
						switch (data.answer)
						{
							case AnswerResult.Right:
								fileContents += "Right,";
								totalRights++;
								break;
							case AnswerResult.Wrong:
								fileContents += "Wrong,";
								totalWrongs++;
								break;
							case AnswerResult.Pass:
								fileContents += "Pass,";
								totalPasses++;
								break;
							default:
								fileContents += ",";
								break;
						}
					}
					else
					{
						fileContents += ",";
					}
				}
				fileContents += string.Format("{0},{1},{2},", totalRights, totalWrongs, totalPasses);
				fileContents += RWPGameData.Instance.Questions[gameQuestionNumber].scoreSetName;
				fileContents += Environment.NewLine;
			}
		}

		//total row
		fileContents += "Score,";
		for (int i = 0; i < GeneralGameplayManager.Instance.teams.Count; i++)
		{
			fileContents += string.Format("{0},", GeneralGameplayManager.Instance.teams[i].Score);
		}
		fileContents += Environment.NewLine;
		fileContents += Environment.NewLine; //this row is empty in the file
		//-------------

		//correct row
		fileContents += "Right,";
		for (int i = 0; i < GeneralGameplayManager.Instance.teams.Count; i++)
		{
			// These counts cover every answer the team recorded, not only the rows printed above.
			var result = GeneralGameplayManager.Instance.teams[i].answers.Where(x => x.answer == AnswerResult.Right).Count();
			fileContents += result.ToString();
			fileContents += ",";
		}
		fileContents += Environment.NewLine;
		//-------------

		//incorrect row
		fileContents += "Wrong,";
		for (int i = 0; i < GeneralGameplayManager.Instance.teams.Count; i++)
		{
			var result = GeneralGameplayManager.Instance.teams[i].answers.Where(x => x.answer == AnswerResult.Wrong).Count();
			fileContents += result.ToString();
			fileContents += ",";
		}
		fileContents += Environment.NewLine;

		//pass row
		fileContents += "Pass,";
		for (int i = 0; i < GeneralGameplayManager.Instance.teams.Count; i++)
		{
			var result = GeneralGameplayManager.Instance.teams[i].answers.Where(x => x.answer == AnswerResult.Pass).Count();
			fileContents += result.ToString();
			fileContents += ",";
		}
		fileContents += Environment.NewLine;
		//-------------

		//percentages
		fileContents += "% Right,";
		for (int i = 0; i < GeneralGameplayManager.Instance.teams.Count; i++)
		{
			var percentCorrect = GeneralGameplayManager.Instance.teams[i].PercentCorrect * 100;
			// The format 0.\% rounds to a whole number and appends a literal percent sign. The
			// backslash stops % from multiplying by 100 again, so 0.756 becomes 75.6 and prints as
			// 76%.
			fileContents += string.Format("{0},", percentCorrect.ToString("0.\\%"));
		}
		//-------------

		CreateFile(path, fileContents);
	}
}
