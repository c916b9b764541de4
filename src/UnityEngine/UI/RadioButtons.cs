/*
 * Toggle group that keeps an explicit list of toggles and selects one of them by index.
 */
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class RadioButtons : ToggleGroup
    {
	
	    public List<Toggle> Toggles = new List<Toggle>();
	    /// <summary>
	    /// Clears every toggle, then turns on the one at index. An index at or past the end of the
	    /// list leaves all of them off.
	    /// </summary>
	    public void SetActiveToggle(int index)
	    {
		    foreach (Toggle t in Toggles)
		    {
			    t.isOn = false;
		    }

		    if (Toggles.Count > index)
		    {
			    Toggles[index].isOn = true;
		    }
	    }

	    /// <summary>
	    /// Same as SetActiveToggle, but without firing onValueChanged.
	    /// </summary>
	    public void SetActiveToggleNoNotify(int index)
	    {
		    foreach (Toggle t in Toggles)
		    {
			    t.SetIsOnWithoutNotify(false);
		    }

		    if (Toggles.Count > index)
		    {
			    Toggles[index].SetIsOnWithoutNotify(true);
		    }
	    }
    }
}
