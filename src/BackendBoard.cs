/*
 * Keeps a static reference to the first BackendBoard to wake and fills a grid layout with preview
 * buttons, one per question.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BackendBoard : MonoBehaviour
{
    //ForwardDeclares
    [SerializeField]
    protected BackendPreviewButton _boardTilePrefab;

    protected static BackendBoard _instance;
    public GridLayoutGroup boardSquaresPreviewHolder;

    public virtual BackendPreviewButton[] boardSquaresPreviews { get; set; }

    #region Singleton
    public static BackendBoard Instance
    {
        get
        {
            return _instance;
        }

        set
        {
            _instance = value;
        }
    }

    private void Awake()
    {
        // Only the first instance to run Awake becomes Instance; later ones leave it unchanged.
        if (Instance == null)
            Instance = this;
    }
    #endregion

    public virtual void GenerateTiles(int amount)
    {
        // Each call allocates a new array of exactly amount entries.
        boardSquaresPreviews = new BackendPreviewButton[amount];
        for (int i = 0; i < amount; i++)
        {
            BackendPreviewButton newTile = Instantiate(_boardTilePrefab);
            // Passing false keeps the prefab's local values so the GridLayoutGroup can place the
            // tile.
            newTile.transform.SetParent(boardSquaresPreviewHolder.transform, false);
            // Tile i is paired with question index i.
            newTile.pairedQuestionIndex = i;
            boardSquaresPreviews[i] = newTile;
        }
    }



}
