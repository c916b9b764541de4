/// <summary>
/// Enumerations for tweenable properties, game formats, scoring modes and timer phases; all use
/// implicit values counting up from zero.
/// </summary>
public enum LeanProp
{
    position, localPosition, x, y, z, localX, localY, localZ, scale, color
}

public enum GameTypes
{
    Null,
    Jeopardy,
    Feud,
    AllPlay,
    RWP
}

/// <summary>
/// The game types' entries of Utility.fileAdditions, in the order of GameTypes.
/// </summary>
public enum ExtensionType
{
    None,
    Categories,
    Feud,
    AllPlay,
    RWP
}
public enum ScoringMode
{
    Default,
    Combo,
    Competitive,
    Speed
}

public enum TimerTypes
{
    Read,
    Ring,
    Answer,
    Bonus,
    Final
}
