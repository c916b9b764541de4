// RWP (right / wrong / pass): the editor (tiles from the tile prefab, scoring presets) and the
// show (question panels on both screens, the preset panel, a row of right / wrong / pass buttons
// per team, score boxes, timer, next-question and skip panels, results export).
using System.Linq;
using RWP;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void RWPEditor()
        {
            // As in the other editors, the callback hands the backend a tile prefab with a Button
            // and its preview component, and a tile count of six.
            Editor<RWPBackendManager, RWPBackendReplacePanel>(GameTypes.RWP, "RWP Template.pdf", r => r.ChangeQuestionNumber, backend =>
            {
                GameObject tile = Prefab("Tile");
                tile.AddComponent<Button>();
                Set(backend, "_boardTilePrefab", Wire(tile.AddComponent<RWPBackendPreviewButton>()));
                Set(backend, "_tileCount", 6);
            });
            var panel = Add<RWPBackendScorePanel>();
            // Five score sets are made and told their index from 0, so ScoreSet1 has index 0; the
            // panel is wired only after it holds them.
            Set(panel, "_scoreSetObjects", Enumerable.Range(0, 5).Select(i =>
            {
                var set = Wire(Add<RWPBackendScoreSetObject>(panel.gameObject, "ScoreSet" + (i + 1)));
                Set(set, "index", i);
                return set;
            }).ToArray());
            Wire(panel);
            // No timer kinds are passed for RWP.
            EditorParts<BackendThemeSetter>("RWP", 5, true);
        }

        static void RWPShow()
        {
            ErrorLog errors = ShowParts();
            Wire(Add<NextQuestionPanel>());
            var skip = Wire(Add<SkipToQuestionPanel>());
            GameObject thumb = Prefab("Thumb");
            Wire(thumb.AddComponent<SkipToQuestionButton>());
            Set(skip, "_thumbnailPrefab", thumb);
            SkipParts(skip);
            // The play timer's readout text is made on a Readout child.
            var timer = Add<Play.PlayTimer>();
            timer.timerReadOut = Add<TMPro.TextMeshProUGUI>(Go("Readout", timer.gameObject));
            Wire(timer);
            GameObject gameObject = Go("Game");
            gameObject.SetActive(false);
            var game = gameObject.AddComponent<RWPGameManager>();
            game.webMethods = Web(errors);
            RoomCodes(game.webMethods, true);
            Wire(game);
            var theme = Add<RWPThemeSetter>();
            theme.themeFolderNames = new[] { "Classic" };
            theme.thisGameType = GameTypes.RWP;
            // Five score boxes are wired and then given _index 0 to 4, in that order.
            theme.scoreBoxes = Enumerable.Range(0, 5).Select(i => { var box = Wire(Add<RWPPlayScreenScoreBox>()); Set(box, "_index", i); return box; }).ToArray();
            Wire(theme);
            gameObject.SetActive(true);
            GameObject presets = Go("Presets");
            // The presets object is inactive while its panel is added and given the preset prefab,
            // then switched on, so the panel wakes with that prefab already set.
            presets.SetActive(false);
            GameObject preset = Prefab("Preset");
            preset.AddComponent<Button>();
            Wire(preset.AddComponent<RWPScorePresetButton>());
            Set(presets.AddComponent<RWPScoringSetPanel>(), "_presetPrefab", preset);
            Wire(presets.GetComponent<RWPScoringSetPanel>());
            presets.SetActive(true);
            for (int i = 0; i < 5; i++)
            {
                var row = Add<RWPTeamButtons>(null, "Team" + (i + 1));
                row.index = i;
                GameObject buttons = Go("Buttons", row.gameObject);
                var group = buttons.AddComponent<ToggleGroupWithInactiveImages>();
                // Each row's Right, Wrong and Pass toggles, named like Team1Right, share the row's
                // toggle group, so at most one of them is on at a time.
                foreach (string answer in new[] { "Right", "Wrong", "Pass" }) { var toggle = Add<Toggle>(buttons, row.name + answer); toggle.image = toggle.gameObject.AddComponent<Image>(); toggle.group = group; }
                Set(row, "_answerButtonsPanel", buttons);
                Set(row, "_toggleGroup", group);
                Wire(row);
            }
            foreach (bool control in new[] { false, true })
            {
                // Two question panels are made, one per screen, each told by _controlScreen which
                // one it is.
                var panel = Add<Play.QuestionPanel>(null, control ? "ControlScreenSlide" : "PlayScreenSlide");
                panel.gameObject.AddComponent<Image>();
                Set(panel, "_controlScreen", control);
            }
            Wire(Add<QuestionInfoPanelScript>());
            // Shown while the show waits for the next question.
            Keypress(KeyCode.Return, Clicks(Follows(Go("NextQuestion"), Play.State.NextQuestion, true), game.NextQuestionButton));
            var results = Add<RWPResults>();
            // The results share the game's web methods.
            results.webMethods = game.webMethods;
            Wire(results);
        }
    }
}
