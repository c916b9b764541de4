/*
 * Exercises the project's own toggle group, press button and layout controls without loading a
 * scene. Each test adds components with the EngineTest helpers and calls Start to run their
 * startup. It then drives them through their public methods and checks the resulting state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    // The project's own controls in src/UnityEngine/UI.
    public class ControlTests : EngineTest
    {
        /// <summary>
        /// Builds three toggles on the group's object. Each gets an Image and its own selected and
        /// disabled sprites, so later assertions can tell by reference which sprite a toggle shows.
        /// </summary>
        Toggle[] Toggles(ToggleGroup group)
        {
            return Enumerable.Range(0, 3).Select(i =>
            {
                var toggle = Add<Toggle>(group.gameObject);
                toggle.image = toggle.gameObject.AddComponent<Image>();
                toggle.spriteState = new SpriteState { selectedSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero), disabledSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) };
                toggle.group = group;
                return toggle;
            }).ToArray();
        }

        [Fact]
        public void ToggleGroupsSelectOneAndSwapImages()
        {
            var radio = Add<RadioButtons>();
            radio.allowSwitchOff = true;
            var group = Add<ToggleGroupWithInactiveImages>();
            group.allowSwitchOff = true;
            // RadioButtons keeps its own Toggles list, filled here; the other group only receives
            // the toggles through each toggle's group reference.
            radio.Toggles = Toggles(radio).ToList();
            Toggle[] toggles = Toggles(group);
            Start();
            radio.SetActiveToggle(1);
            Assert.Equal(new[] { false, true, false }, radio.Toggles.Select(t => t.isOn));
            int changes = 0;
            radio.Toggles[2].onValueChanged.AddListener(v => changes++);
            // The NoNotify variant must move the selection to index 2 without firing
            // onValueChanged, so the listener on that toggle leaves changes at 0.
            radio.SetActiveToggleNoNotify(2);
            Assert.Equal(new[] { false, false, true }, radio.Toggles.Select(t => t.isOn));
            Assert.Equal(0, changes);

            // Turning toggle 0 on silently and then notifying the group leaves it with no sprite,
            // while toggle 1 shows its disabled sprite. SetAllTogglesOff then gives every toggle
            // its selected sprite and turns all of them off.
            toggles[0].SetIsOnWithoutNotify(true);
            group.NotifyToggleOn(toggles[0], false);
            Assert.Same(toggles[1].spriteState.disabledSprite, toggles[1].image.sprite);
            Assert.Null(toggles[0].image.sprite);
            group.SetAllTogglesOff(false);
            Assert.All(toggles, t => Assert.Same(t.spriteState.selectedSprite, t.image.sprite));
            Assert.All(toggles, t => Assert.False(t.isOn));
        }

        [Fact]
        public void ButtonOnDownRaisesOnDownWhenPressed()
        {
            var button = Add<ButtonOnDown>();
            int downs = 0, clicks = 0;
            button.onDown.AddListener(() => downs++);
            button.onClick.AddListener(() => clicks++);
            Start();
            // A pointer press counts as a down but not as a click; once interactable is false, a
            // second press adds nothing and downs stays at 1.
            button.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
            Assert.Equal((1, 0), (downs, clicks));
            button.interactable = false;
            button.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
            Assert.Equal(1, downs);
        }

        [Fact]
        public void HVLayoutGroupStacksAlongItsAxis()
        {
            var layout = Add<HVLayoutGroup>();
            RectTransform[] children = { (RectTransform)Go("A", layout.gameObject).transform, (RectTransform)Go("B", layout.gameObject).transform };
            foreach (RectTransform child in children) child.sizeDelta = new Vector2(100, 50);
            Start();
            // ForceRebuildLayoutImmediate applies the layout at once, so positions can be read
            // right after. Two 100x50 children stacked vertically put B at y -50 and give a
            // preferred height of 50 + 50 = 100.
            LayoutRebuilder.ForceRebuildLayoutImmediate(layout.rectTransform);
            Assert.Equal(new Vector2(0, -50), children[1].anchoredPosition);
            Assert.Equal(100f, layout.preferredHeight);
            // Switching to horizontal puts B at x 100 and gives a preferred width of 100 + 100 =
            // 200.
            layout.isVertical = false;
            LayoutRebuilder.ForceRebuildLayoutImmediate(layout.rectTransform);
            Assert.Equal(new Vector2(100, 0), children[1].anchoredPosition);
            Assert.Equal(200f, layout.preferredWidth);
        }
    }
}
