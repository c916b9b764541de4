/*
 * Draws one team's score tile on the play screen, bound to the team at the index set in the
 * inspector. Start binds the tile and hides it if that team does not exist. Update then polls the
 * team each frame: it restyles the tile when the answer result changes, and rewrites the score
 * text when score plus temporary score differs from what is shown. SetTheme swaps sprites and base
 * colors, and SetAnswerState later changes only the alpha of those colors.
 */
using RWP;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RWPPlayScreenScoreBox : MonoBehaviour
{
	[SerializeField]
	int _index;


	[SerializeField]
	GameObject _06scoreShadow;
	[SerializeField]
	Image _07scoreRect;
	[SerializeField]
	GameObject _08scoreHighlight;
	[SerializeField]
	GameObject _09scoreInsert;
	[SerializeField]
	TextMeshProUGUI _10scoreText;

	[SerializeField]
	Image _11darkScoreOverlay;

	[SerializeField]
	Image _12teamNamePlate;
	[SerializeField]
	TextMeshProUGUI _13teamName;


	[SerializeField]
	GameObject _15rightStamp;
	[SerializeField]
	GameObject _16wrongStamp;
	[SerializeField]
	GameObject _17passStamp;

	protected TeamClass _thisTeam;

	[SerializeField]
	AnswerResult _currentResult;

	protected virtual void Start()
	{
		Initialize();
	}

	private void Initialize()
	{
		// With three teams, indices 0 to 2 are shown, while index 3 fails because 3 - 1 < 3. That
		// tile is deactivated and never binds a team, so its Update never runs.
		if (GeneralGameplayManager.Instance.teams.Count - 1 < _index)
		{
			this.gameObject.SetActive(false);
			return;
		}

		_thisTeam = GeneralGameplayManager.Instance.teams[_index];

		// Orders the tile among its siblings by the team's number.
		this.transform.SetSiblingIndex(_thisTeam.TeamNumber);

		_07scoreRect.color = _thisTeam.teamColor;
		_13teamName.text = _thisTeam.TeamName;
		SetAnswerState();

		this.gameObject.SetActive(true);
	}

	public void SetTheme(Sprite scoreShadow06, Sprite scoreRect07, Sprite scoreHighlight08, Sprite scoreInsert09,
		Color scoreColor10, Sprite darkScoreOverlay11,
		Sprite teamNamePlate12, Color teamNameColor13,
		Sprite rightStamp15, Sprite wrongStamp16, Sprite passStamp17)
	{
		_06scoreShadow.GetComponent<Image>().sprite = scoreShadow06;
		_07scoreRect.sprite = scoreRect07;
		_08scoreHighlight.GetComponent<Image>().sprite = scoreHighlight08;
		_09scoreInsert.GetComponent<Image>().sprite = scoreInsert09;
		_10scoreText.color = scoreColor10;

		_11darkScoreOverlay.sprite = darkScoreOverlay11;

		_12teamNamePlate.sprite = teamNamePlate12;
		_13teamName.color = teamNameColor13;

		_15rightStamp.GetComponent<Image>().sprite = rightStamp15;
		_16wrongStamp.GetComponent<Image>().sprite = wrongStamp16;
		_17passStamp.GetComponent<Image>().sprite = passStamp17;
	}

	public void Update()
	{
		// Caches the last applied result so the restyle runs only when the result changes.
		if (_currentResult != _thisTeam._answer)
		{
			SetAnswerState();
			_currentResult = _thisTeam._answer;
		}

		var teamScore = _thisTeam.Score + _thisTeam.TempScore;

		// Compares the text first so the label is not reassigned every frame.
		if (teamScore.ToString() != _10scoreText.text)
		{
			_10scoreText.text = teamScore.ToString();
		}
	}

	private void SetAnswerState()
	{
		// Colors are value types, so each one is copied, its alpha is edited, and it is written
		// back after the switch.
		var scoreRectColor = _07scoreRect.color;
		var scoreTextColor = _10scoreText.color;
		var darkScoreOverlayColor = _11darkScoreOverlay.color;
		var teamNamePlateColor = _12teamNamePlate.color;
		var teamNameColor = _13teamName.color;
		switch (_thisTeam._answer)
		{
			// Any result other than Right, Wrong or Pass shows the plain tile with all stamps
			// hidden.
			default:
				_06scoreShadow.SetActive(true);
				scoreRectColor.a = 1;
				_08scoreHighlight.SetActive(false);
				scoreTextColor.a = 1;
				darkScoreOverlayColor.a = 0;
				teamNamePlateColor.a = 1;
				teamNameColor.a = 1;
				_15rightStamp.SetActive(false);
				_16wrongStamp.SetActive(false);
				_17passStamp.SetActive(false);
				break;
			case AnswerResult.Right:
				_06scoreShadow.SetActive(true);
				scoreRectColor.a = 1;
				_08scoreHighlight.SetActive(true);
				scoreTextColor.a = 1;
				darkScoreOverlayColor.a = 0;
				teamNamePlateColor.a = 1;
				teamNameColor.a = 1;
				_15rightStamp.SetActive(true);
				_16wrongStamp.SetActive(false);
				_17passStamp.SetActive(false);
				break;
			case AnswerResult.Wrong:
				_06scoreShadow.SetActive(false);
				scoreRectColor.a = 1;
				_08scoreHighlight.SetActive(false);
				scoreTextColor.a = 1;
				// A wrong answer darkens the tile with a 0.7 alpha overlay and drops its shadow.
				darkScoreOverlayColor.a = 0.7f;
				teamNamePlateColor.a = 1;
				teamNameColor.a = 1;
				_15rightStamp.SetActive(false);
				_16wrongStamp.SetActive(true);
				_17passStamp.SetActive(false);
				break;
			case AnswerResult.Pass:
				_06scoreShadow.SetActive(false);
				// A pass fades the whole tile to half alpha.
				scoreRectColor.a = 0.5f;
				_08scoreHighlight.SetActive(false);
				scoreTextColor.a = 0.5f;
				darkScoreOverlayColor.a = 0.5f;
				teamNamePlateColor.a = 0.5f;
				teamNameColor.a = 0.5f;
				_15rightStamp.SetActive(false);
				_16wrongStamp.SetActive(false);
				_17passStamp.SetActive(true);
				break;
		}
		_07scoreRect.color = scoreRectColor;
		_10scoreText.color = scoreTextColor;
		_11darkScoreOverlay.color = darkScoreOverlayColor;
		_12teamNamePlate.color = teamNamePlateColor;
		_13teamName.color = teamNameColor;
	}
}
