/// <summary>
/// Holds one scoring preset: points for right, wrong and pass answers, a time value and a wager
/// flag. The constructor defaults to 100, -100, 0, 10 and no wager.
/// </summary>
[System.Serializable]
public class RWPScoringPreset
{
	public string name { get; set; }

	public int rightPoints { get; set; }

	public int wrongPoints { get; set; }

	public int passPoints { get; set; }

	public int time { get; set; }

	public bool wager { get; set; }

	public RWPScoringPreset(string _name = "Scoring Set", int _rightPoints = 100, int _wrongPoints = -100, int _passPoints = 0, int _time = 10, bool _wager = false)
	{
		name = _name;
		rightPoints = _rightPoints;
		wrongPoints = _wrongPoints;
		passPoints = _passPoints;
		time = _time;
		wager = _wager;
	}
}
