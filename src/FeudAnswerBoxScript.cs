/*
 * Animates an answer box open with LeanTween. Reveal moves the blocker to the box's parent, snaps
 * the box to zero height and grows it back over time while shrinking the blocker. Reset reparents
 * the blocker and restores both to full height.
 */
using UnityEngine;

public class FeudAnswerBoxScript : MonoBehaviour
{
    public GameObject blocker;

    public void Reveal(float time)
    {
        // Reparenting first stops the blocker from being scaled along with the box.
        blocker.transform.SetParent(transform.parent);
        this.transform.LeanScaleY(0, 0);
        this.transform.LeanScaleY(1, time);

        blocker.transform.LeanScaleY(0, time);

    }

    public void Reset()
    {
        blocker.transform.parent = transform;
        this.transform.LeanScaleY(1, 0);
        blocker.transform.LeanScaleY(1, 0);
    }
}
