/*
 * Builds small objects by hand with Add, Go and Set, then pushes and pops states through
 * Play.StateManager and Backend.StateManager and steps frames. Each check looks at which objects
 * turn on or off, dim, resize or change their text. Set and Field take private field names as
 * strings, so those names must match the components. The last test loads play scenes under
 * different registered and license_type prefs and checks the online button, the online text and
 * the watermark.
 */
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Play;
using Xunit;

namespace Program.Tests
{
    // The parts that make every screen follow the show's states and timings, and the licence gates.
    public class ScreenTests : EngineTest
    {
        /// <summary>
        /// Adds an Image object with an ObjectStateHandler and fills the named state list with the
        /// given states.
        /// </summary>
        ObjectStateHandler Handler(string list, params State[] states)
        {
            var handler = Add<Image>().gameObject.AddComponent<ObjectStateHandler>();
            Set(handler, list, new List<State>(states));
            return handler;
        }

        [Fact]
        public void PanelsFollowTheStates()
        {
            // Both managers are reset first, so only states pushed in this test count.
            StateManager.Reset();
            Backend.StateManager.Reset();
            var manager = Add<ObjectStateManager>();
            // All three handlers turn on for Question. panel also turns off on Paused, delayed
            // enables its Image after 0.2 s, and forced carries a StateChangeAction counted by
            // actions.
            ObjectStateHandler panel = Handler("activeStates", State.Question), delayed = Handler("activeStates", State.Question), forced = Handler("activeStates", State.Question);
            Set(panel, "inactiveStates", new List<State> { State.Paused });
            panel.gameObject.SetActive(false);
            delayed.gameObject.SetActive(false);
            Set(delayed, "_delayedActivate", true);
            Set(delayed, "_delayTime", 0.2f);
            Set(forced, "checkForce", true);
            int actions = 0;
            forced.gameObject.AddComponent<StateChangeAction>().actions.AddListener(() => actions++);
            // dim sits on a Button and only dims it outside Question, without hiding it. both
            // needs Raffle and Scoreboard at the same time.
            var dim = Add<Button>().gameObject.AddComponent<ObjectStateHandler>();
            Set(dim, "onlyActiveStates", new List<State> { State.Question });
            Set(dim, "_dimOnInactive", true);
            ObjectStateHandler both = Handler("onlyActiveStates", State.Raffle, State.Scoreboard);
            Set(both, "_requireAllActiveStates", true);
            manager.objects = new[] { panel, delayed, forced, dim, both };
            var backendPanel = Add<Backend.ObjectStateHandlerBackend>();
            Set(backendPanel, "onlyInactiveStates", new List<Backend.State> { Backend.State.ConfirmExit });
            Add<Backend.ObjectStateManagerBackend>().objects = new[] { backendPanel };
            var raffleOnly = Add<DisableObjectOnState>();
            raffleOnly.stateToDisableOn = State.Raffle;
            var sized = Add<StateChangesSize>();
            Set(sized, "_changeX", true);
            Set(sized, "_newSizeX", 300f);
            Set(sized, "_watchedStates", new List<State> { State.Scoreboard });
            var pair = Add<BothActive>();
            pair.other = Go("Other");
            var toggle = Add<ButtonStateToggle>();
            toggle.watchedState = State.Scoreboard;
            toggle.watchedBackendState = Backend.State.ConfirmExit;
            Start();
            Assert.False(dim.GetComponent<Button>().interactable);
            Assert.Equal(0, actions);

            // ForceActions runs the actions once and is gone again after a single frame.
            StateManager.PushState(State.ForceActions);
            Engine.Frame();
            Assert.Equal(1, actions);
            Assert.False(StateManager.ContainsState(State.ForceActions));
            StateManager.PushState(State.Question);
            Engine.Frame();
            Assert.True(panel.gameObject.activeSelf && delayed.gameObject.activeSelf && dim.GetComponent<Button>().interactable);
            // delayed becomes active at once, but its Image stays off until the delay passes; five
            // frames are enough here.
            Assert.False(delayed.GetComponent<Image>().enabled);
            Engine.Frame(5);
            Assert.True(delayed.GetComponent<Image>().enabled);
            // Further state changes keep adding to actions.
            Assert.True(actions > 2);
            StateManager.PushState(State.Paused);
            Engine.Frame();
            Assert.False(panel.gameObject.activeSelf);
            StateManager.PopState(State.Paused);
            Engine.Frame();
            Assert.True(panel.gameObject.activeSelf);

            // In play mode Toggle turns on the Scoreboard width of 300, and Disable brings it back
            // to 100.
            toggle.Toggle();
            Engine.Frame();
            Assert.Equal(300f, sized.GetComponent<RectTransform>().sizeDelta.x);
            toggle.Disable();
            Engine.Frame();
            Assert.Equal(100f, sized.GetComponent<RectTransform>().sizeDelta.x);
            // With playScene false the toggle works on Backend.State.ConfirmExit instead.
            // backendPanel, shown only outside ConfirmExit, goes off on Enable and back on with
            // the next Toggle.
            toggle.playScene = false;
            toggle.Enable();
            Engine.Frame();
            Assert.False(backendPanel.gameObject.activeSelf);
            toggle.Toggle();
            Engine.Frame();
            Assert.True(backendPanel.gameObject.activeSelf);

            // Raffle alone hides raffleOnly but is not enough for both. Adding Scoreboard
            // completes the pair.
            StateManager.PushState(State.Raffle);
            Engine.Frame();
            Assert.False(raffleOnly.gameObject.activeSelf);
            Assert.False(both.gameObject.activeSelf);
            StateManager.PushState(State.Scoreboard);
            Engine.Frame();
            Assert.True(both.gameObject.activeSelf);
            // BothActive copies the active state to Other at once, without a frame.
            pair.gameObject.SetActive(false);
            Assert.False(pair.other.activeSelf);
            pair.gameObject.SetActive(true);
            Assert.True(pair.other.activeSelf);
        }

        [Fact]
        public void ButtonsAndTextsFollowTheStates()
        {
            StateManager.Reset();
            // reveal shows on Question and hides on Paused. When it hides, its text goes back to
            // 'Reveal', undoing UpdateText.
            var reveal = Add<Button>().gameObject.AddComponent<ButtonStateHandler>();
            var revealText = Add<TextMeshProUGUI>(reveal.gameObject);
            revealText.text = "Reveal";
            reveal.gameObject.AddComponent<ChangeButtonText>();
            Set(reveal, "activeStates", new List<State> { State.Question });
            Set(reveal, "inactiveStates", new List<State> { State.Paused });
            var hide = Add<Button>().gameObject.AddComponent<ButtonStateHandler>();
            Add<TextMeshProUGUI>(hide.gameObject);
            // hide uses toggle text: 'Show ' while its state is absent and 'Hide ' on Question.
            // _alwaysActive keeps it visible in both cases.
            Set(hide.gameObject.AddComponent<ChangeButtonText>(), "_toggleType", true);
            Set(hide, "activeStates", new List<State> { State.Question });
            Set(hide, "_alwaysActive", true);
            var field = Add<TextMeshProUGUI>();
            // DefaultTextOnEnable puts 'Team name' back each time the field is enabled again.
            field.gameObject.AddComponent<DefaultTextOnEnable>().text = "Team name";
            Start();
            Assert.Equal("Show ", hide.GetComponentInChildren<TextMeshProUGUI>().text);

            StateManager.PushState(State.Question);
            Engine.Frame(2);
            Assert.Equal("Hide ", hide.GetComponentInChildren<TextMeshProUGUI>().text);
            reveal.GetComponent<ChangeButtonText>().UpdateText("Show answer");
            StateManager.PushState(State.Paused);
            Engine.Frame();
            Assert.False(reveal.gameObject.activeSelf);
            Assert.Equal("Reveal", revealText.text);

            field.text = "Blue";
            field.gameObject.SetActive(false);
            field.gameObject.SetActive(true);
            Assert.Equal("Team name", field.text);
        }

        [Fact]
        public void TransitionsRunForTheirTime()
        {
            // A 0.5 s fade-in shows partial alpha after one frame and full alpha after ten more,
            // by which time the click blocker is off.
            var fade = Add<Image>().gameObject.AddComponent<FadeActivate>();
            Set(fade, "_fadeIn", true);
            Set(fade, "_fadeInTime", 0.5f);
            fade.gameObject.SetActive(false);
            var slide = Wire(Add<PanelSlide>());
            Set(slide, "closePosition", new Vector3(-300, 0, 0));
            Field<GameObject>(slide, "closeImage").SetActive(false);
            var button = Add<Button>();
            Go("ClickBlocker").AddComponent<ClickBlocker>();
            Start();
            fade.gameObject.SetActive(true);
            Engine.Frame();
            Assert.InRange(fade.GetComponent<Image>().color.a, 0.05f, 0.5f);
            Engine.Frame(10);
            Assert.Equal(1f, fade.GetComponent<Image>().color.a);
            Assert.False(Root.transform.Find("ClickBlocker").gameObject.activeSelf);

            GameObject openImage = Field<GameObject>(slide, "openImage"), hidden = Field<GameObject>(slide, "_hideObjectOnClose");
            // TogglePosisition moves target to closePosition at once and disables the button for
            // about eleven frames. On close, openImage and the hidden object go off and closeImage
            // comes on. Toggling again returns to x 0 and shows the hidden object.
            slide.TogglePosisition(button);
            Assert.Equal(-300f, Field<RectTransform>(slide, "target").localPosition.x);
            Assert.False(button.interactable);
            Engine.Frame(11);
            Assert.True(button.interactable);
            Assert.False(openImage.activeSelf || hidden.activeSelf);
            Assert.True(Field<GameObject>(slide, "closeImage").activeSelf);
            slide.TogglePosisition(button);
            Assert.True(hidden.activeSelf);
            Assert.Equal(0f, Field<RectTransform>(slide, "target").localPosition.x);
        }

        [Fact]
        public void LicenceGatesStayClosedUnregisteredOrLite()
        {
            // Each case gives the registered flag, license_type, the package, the scene, and
            // whether the online text and the watermark should show. Lite with Categories is the
            // only case where both are hidden.
            var cases = new[] { (0, "", "Feud Tutorial Game-cf.gsp", Utility.feudPlaySceneName, true, true), (0, "", "Categories Tutorial Game-cat.gsp", Utility.categoriesPlaySceneName, true, true),
                (1, "lite", "AllPlay Tutorial Game-ap.gsp", Utility.allPlaySceneName, true, true), (1, "lite", "Categories Tutorial Game-cat.gsp", Utility.categoriesPlaySceneName, false, false) };
            foreach (var (registered, licence, package, scene, text, watermark) in cases)
            {
                PlayerPrefs.SetInt("registered", registered);
                PlayerPrefs.SetString("license_type", licence);
                var mark = Show<WatermarkScript>(scene, Path.Combine(Application.streamingAssetsPath, "ExampleGames", package), package);
                Engine.Frame();
                var online = GameObject.Find("PlayOnline").GetComponent<Button>();
                // In every case, clicking PlayOnline leaves the game unconnected, the button grey,
                // and the line checked below in Log.
                online.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
                Engine.Frame(5);
                Assert.False(Object.FindObjectOfType<WebIntegration>().connectedToRoom);
                Assert.Equal(Color.grey, online.image.color);
                Assert.Contains("Add disabled button function here", Log);
                Assert.Equal(text, Object.FindObjectOfType<OnlinePlayText>().textObject.gameObject.activeSelf);
                Assert.Equal(watermark, mark.watermark.gameObject.activeSelf);
            }
        }
    }
}
