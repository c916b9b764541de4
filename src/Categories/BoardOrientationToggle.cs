/*
 * Keeps a two-way orientation switch in step with JeoGameData.verticalBoard: false shows the left
 * sprite and group, true the right ones. OnEnable reads the stored value, and ChangeOrientation
 * stores the new value before updating the display, so the shown group matches the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Categories
{
    public class BoardOrientationToggle : MonoBehaviour
    {
        public Image background;
        public GameObject leftActiveGroup;
        public GameObject rightActiveGroup;
        public Sprite leftActiveSprite, rightActiveSprite;

        public void SetActiveGroup(bool vert)
        {
            if (!vert)
            {
                background.sprite = leftActiveSprite;
                leftActiveGroup.SetActive(true);
                rightActiveGroup.SetActive(false);
                return;
            }
            background.sprite = rightActiveSprite;
            leftActiveGroup.SetActive(false);
            rightActiveGroup.SetActive(true);
        }

        public void OnEnable()
        {
            SetActiveGroup(JeoGameData.Instance.verticalBoard);
        }

        public void ChangeOrientation(bool vert)
        {
            JeoGameData.Instance.verticalBoard = vert;
            SetActiveGroup(vert);
        }
    }
}
