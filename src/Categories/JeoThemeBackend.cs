/*
 * Loads every sprite in a theme folder under Resources and uses the second one as the thumbnail; a
 * thumbnail name containing "Vertical" also sets JeoGameData.verticalBoard.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

namespace Categories
{
    public class JeoThemeBackend : BackendThemeSetter
    {
        [SerializeField] public Sprite[] sprites;
        protected override Sprite GetThumbnail(int index)
        {
            var path = Path.Combine(parentThemeFolder,themeFolderNames[index]);
            sprites = Resources.LoadAll<Sprite>(path);
            var firstSprite = sprites[1];
            var isVert = firstSprite.name.Contains("Vertical");
            JeoGameData.Instance.verticalBoard=isVert;
            return sprites[1];
        }
    }
}
