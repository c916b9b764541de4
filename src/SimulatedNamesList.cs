using System;
using System.Collections.Generic;

/// <summary>
/// Names for simulated players, handed out in turn.
/// </summary>
[Serializable]
public class SimulatedNamesList
{
    public List<string> names = new List<string>();
    private int _next;

    /// <summary>
    /// The next name, starting over after the last; null without names.
    /// </summary>
    public string GetNextName()
    {
        return names.Count == 0 ? null : names[_next++ % names.Count];
    }
}
