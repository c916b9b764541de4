using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    public class RoomCodeTests : EngineTest
    {
        public RoomCodeTests() { _ = QuizServerHost.Url; }

        [Fact]
        public void RoomCodesAreListedCreatedShownDeletedAndPlayed()
        {
            QuizServerHost.Store.Pointers.Clear();
            var game = Add<StubGameplayManager>();
            GeneralGameplayManager.Instance = game;
            Add<Backend.ObjectStateManagerBackend>();
            GameObject managerObject = Go();
            managerObject.SetActive(false);
            var codes = managerObject.AddComponent<PersistentCodeManager>();
            codes.deletePanel = Go(); codes.waitingImage = Go(); codes.deleteCodeLabel = Add<TextMeshProUGUI>();
            codes.webManager = Add<WebIntegration>();
            codes.qrCodeScript = Add<QRCodeTitleScreen>();
            codes.qrCodeScript.qrCodeImage = Add<Image>();
            codes.roomCodeButtons = Enumerable.Range(0, 2).Select(i =>
            {
                var button = Add<PersistentCodeButton>();
                button.buttonIndex = i;
                button.label = Add<TextMeshProUGUI>(button.gameObject);
                button.deleteButton = Go();
                return button;
            }).ToArray();
            Start();
            managerObject.SetActive(true);
            Engine.Frame(3);
            Assert.All(codes.roomCodeButtons, b => Assert.Equal("CREATE CODE", b.label.text));

            codes.testCode = "MATHS";
            codes.roomCodeButtons[0].CreatePressed();
            Run(() => codes.roomCodeButtons[0].label.text == "MATHS");
            Assert.True(codes.roomCodeButtons[0].deleteButton.activeSelf);
            Assert.Equal("CREATE CODE", codes.roomCodeButtons[1].label.text);

            codes.roomCodeButtons[0].ShowQRCode();
            Texture2D qr = codes.qrCodeScript.qrCodeImage.sprite.texture;
            var reader = new ZXing.BarcodeReader { Options = new ZXing.Common.DecodingOptions { PossibleFormats = new[] { ZXing.BarcodeFormat.QR_CODE } } };
            Assert.Equal("MATHS", reader.Decode(qr.GetPixels32(), qr.width, qr.height).Text);

            codes.roomCodeButtons[0].PlayPressed();
            Run(() => codes.webManager.connectedToRoom);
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
