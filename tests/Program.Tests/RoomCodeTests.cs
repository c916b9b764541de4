/*
 * Runs the persistent room-code buttons from creation to deletion, checked against the Pointers
 * held in the QuizServerHost Store. The store is emptied first so every button starts at 'CREATE
 * CODE'. testCode supplies the code text, and the QR sprite is decoded back to it. The AllPlay
 * scene then plays the code, and the stored pointer must name that game's room. Deletion goes
 * through the confirm panel and must empty the store.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class RoomCodeTests : EngineTest
    {

        [Fact]
        public void RoomCodesAreListedCreatedShownDeletedAndPlayed()
        {
            QuizServerHost.Store.Pointers.Clear();
            var codes = Load<PersistentCodeManager>(Utility.titleSceneName);
            Engine.Frame(3);
            Assert.All(codes.roomCodeButtons, b => Assert.Equal("CREATE CODE", b.label.text));

            // testCode is the name the next CreatePressed registers.
            codes.testCode = "MATHS";
            codes.roomCodeButtons[0].CreatePressed();
            Run(() => codes.roomCodeButtons[0].label.text == "MATHS");
            Assert.Equal("MATHS", Host.Program.Shown(GameObject.Find("RoomCode1")));
            Assert.True(codes.roomCodeButtons[0].deleteButton.activeSelf);
            Assert.Equal("CREATE CODE", codes.roomCodeButtons[1].label.text);

            codes.roomCodeButtons[0].ShowQRCode();
            Texture2D qr = codes.qrCodeScript.qrCodeImage.sprite.texture;
            var reader = new ZXing.BarcodeReader { Options = new ZXing.Common.DecodingOptions { PossibleFormats = new[] { ZXing.BarcodeFormat.QR_CODE } } };
            // The QR texture is decoded back to the code text with a QR-only reader.
            Assert.Equal("MATHS", reader.Decode(qr.GetPixels32(), qr.width, qr.height).Text);

            var game = Show<AllPlay.AllPlayGameManager>(Utility.allPlaySceneName, Path.Combine(Application.streamingAssetsPath, "ExampleGames", "AllPlay Tutorial Game-ap.gsp"), "Show-ap.gsp");
            codes = Object.FindObjectOfType<PersistentCodeManager>();
            Run(() => codes.roomCodeButtons[0].label.text == "MATHS");
            // In the play scene the first button shows the saved code, while the second button
            // stays inactive.
            Assert.False(codes.roomCodeButtons[1].gameObject.activeSelf);
            codes.roomCodeButtons[0].PlayPressed();
            Run(() => codes.webManager.connectedToRoom);
            Assert.Same(game.webMethods, codes.webManager);
            // After PlayPressed, the single stored pointer carries the game's room access code.
            Assert.Equal(game.gameRoom.access_code, (string)QuizServerHost.Store.Pointers.Single()["room_access_code"]);

            codes.roomCodeButtons[0].DeletePressed();
            Assert.True(codes.deletePanel.activeSelf);
            Assert.Equal("MATHS", codes.deleteCodeLabel.text);
            codes.ConfirmDelete();
            Run(() => codes.roomCodeButtons[0].label.text == "CREATE CODE");
            Assert.Empty(QuizServerHost.Store.Pointers);
        }
    }
}
