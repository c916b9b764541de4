// Feud: the editor (six question tiles, two team panels) and the show (answer tiles on both
// screens, score displays, strikes, the answer timer and the lights).
using System.Collections.Generic;
using System.Linq;
using Feud;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void FeudEditor()
        {
            // The callback makes six preview tiles under the backend's holder, each paired by
            // index, so Tile1 pairs with question 0 and Tile6 with question 5. It then adds two
            // team info panels.
            Editor<FeudBackendManager, FeudBackendReplacePanel>(GameTypes.Feud, "Feud Template.pdf", r => r.ChangeQuestionNumber, backend =>
            {
                for (int i = 0; i < 6; i++)
                {
                    GameObject tile = Go("Tile" + (i + 1), backend.boardSquaresPreviewHolder.gameObject);
                    tile.AddComponent<Button>();
                    Wire(tile.AddComponent<FeudBackendPreviewButton>()).pairedQuestionIndex = i;
                }
                backend.teamInfoPanels = TeamPanels(2, backend.gameObject);
            });
            // Feud passes 2 and false to the shared editor parts, with only the answer timer.
            EditorParts<BackendThemeSetter>("Feud", 2, false, TimerTypes.Answer);
        }

        // Answer tiles: a group of eight boxes, each with its cover, cropped by the bounds of its layout.
        static FeudAnswerGroupScript AnswerGroup(bool oneColumn, bool threeRows, GameObject dim)
        {
            var group = Add<FeudAnswerGroupScript>();
            group.gameObject.AddComponent<HorizontalLayoutGroup>();
            group.gameObject.AddComponent<Outline>();
            group.answerBoxes = Enumerable.Range(0, 8).Select(i =>
            {
                var box = Add<Image>(group.gameObject, "Answer" + (i + 1));
                // Each answer box has a Cover child that starts hidden and a Blocker child handed
                // to its answer box script.
                Go("Cover", box.gameObject).SetActive(false);
                box.gameObject.AddComponent<FeudAnswerBoxScript>().blocker = Go("Blocker", box.gameObject);
                return box;
            }).ToArray();
            group.oneColumn = oneColumn;
            group.threeRows = threeRows;
            // The bounds array holds columns times rows: two columns of four rows give 8, one
            // column of three rows gives 3.
            group.answerBounds = new ImageBounds[(oneColumn ? 1 : 2) * (threeRows ? 3 : 4)];
            // CalculateBounds is not public, so it is found and run through reflection. It runs
            // only after the layout flags and the bounds array are set, and the dim prefab is
            // attached afterwards.
            typeof(FeudAnswerGroupScript).GetMethod("CalculateBounds", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(group, null);
            group.dimPrefab = dim;
            return group;
        }

        static void FeudShow()
        {
            ErrorLog errors = ShowParts();
            GameObject dim = Prefab("Dim");
            dim.AddComponent<DimBoxScript>();
            // The four layouts cover every pairing of one column or two with three rows or four.
            var layouts = new[] { (true, true), (true, false), (false, true), (false, false) };
            var groups = layouts.Select(l =>
            {
                // Each layout makes a control-screen group and a matching group for the other
                // screen, so eight groups are built while the game holds the four control ones.
                var control = AnswerGroup(l.Item1, l.Item2, dim);
                control.controlGroup = true;
                control.otherScreenGroup = AnswerGroup(l.Item1, l.Item2, dim);
                return control;
            }).ToArray();
            var lights = Add<FeudLightControl>();
            foreach (string side in new[] { "left", "right" })
            {
                GameObject parent = Go(side, lights.gameObject);
                var holders = new List<Holder>();
                for (int i = 0; i < 3; i++)
                {
                    GameObject holder = Go("Holder", parent);
                    // Each side gets three holders, each with one fading bulb at fade rate 4 and a
                    // Holder entry with its own new grouping list.
                    Go("Bulb", holder).AddComponent<Image>().gameObject.AddComponent<FeudLightFade>().fadeRate = 4;
                    holders.Add(new Holder { grouping = new List<FeudLightFade>() });
                }
                if (side == "left") { lights.leftSideParent = parent; lights.leftLights = holders; }
                else { lights.rightSideParent = parent; lights.rightLights = holders; }
            }
            lights.pulseSpeed = 0.1f;
            GameObject gameObject = Go("Game");
            gameObject.SetActive(false);
            var game = gameObject.AddComponent<FeudGameManager>();
            game.lightControl = lights;
            game.questionBounds = new ImageBounds(0, 1024, 0, 150, 1024, 576);
            Set(game, "questionAnswerGroups", groups);
            // Each score display is wired before its overlay is read, and that overlay then gets
            // BothActive.
            Set(game, "scoreDisplays", Many<ScoreDisplayGeneralScript>(2, "Team").Select(d =>
            {
                Wire(d);
                d.overlay.gameObject.AddComponent<BothActive>();
                return d;
            }).ToArray());
            Set(game, "scoreRingInButtons", Many<Outline>(2, "RingIn"));
            Set(game, "defaultTeamImages", new[] { new Texture2D(4, 4), new Texture2D(4, 4) });
            game.webMethods = Web(errors);
            RoomCodes(game.webMethods, true);
            Wire(game);
            // The strike and game-over panels are read from the game once it is wired. The strike
            // panel gets three X objects, and the game-over panel is hidden before the game is
            // switched on.
            Field<FeudStrikesPanel>(game, "strikePanel").strikeImages = new[] { Go("X"), Go("X"), Go("X") };
            Field<GameObject>(game, "gameOverPanel").SetActive(false);
            gameObject.SetActive(true);
            Keypress(KeyCode.Return, Clicks(Field<ChangeButtonText>(game, "nextButton").gameObject, game.NextButton));
        }
    }
}
