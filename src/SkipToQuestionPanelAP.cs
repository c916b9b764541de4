/*
 * Builds the skip-to grid with at most one thumbnail per question sequence, chosen by slide type.
 * It then sets the grid's cell size from whether the first question uses note slides.
 */
using AllPlay;
using UnityEngine;
using UnityEngine.UI;

public class SkipToQuestionPanelAP : SkipToQuestionPanel
{
    [SerializeField]
    private Vector2 _withoutNoteCellSize;

    [SerializeField]
    private Vector2 _withNoteCellSize;

    public override void Setup()
    {
        AllPlayGameData gameData = AllPlayGameData.Instance;

        if (gameData != null)
        {
            for(int sequenceIndex = 0; sequenceIndex < gameData.Questions.Count; ++sequenceIndex)
            {
                int? survey = null;

                // The first Reveal slide wins. In an Info or VideoInfo sequence the first
                // non-Survey slide is used. Otherwise the last Survey slide seen is used once the
                // final slide is reached, so slides [Survey, other, Survey] give one thumbnail for
                // slide 2. A sequence with none of these gets no thumbnail.
                for(int slideIndex = 0; slideIndex < gameData.Questions[sequenceIndex].SequencePages.Count; ++slideIndex)
                {
                    if(gameData.Questions[sequenceIndex].GetSlideTypeAt(slideIndex) == AllPlaySequenceType.Reveal)
                    {
                        GameObject newThumbnail = Instantiate(_thumbnailPrefab, _layoutGroup);
                        newThumbnail.GetComponent<SkipToQuestionButtonAP>().Setup(sequenceIndex, slideIndex, gameData);
                        break;
                    }

                    if(gameData.Questions[sequenceIndex].GetSlideTypeAt(slideIndex) == AllPlaySequenceType.Survey)
                    {
                        survey = slideIndex;
                    }
                    else if(gameData.Questions[sequenceIndex].SequenceType == AllPlaySequenceType.Info || gameData.Questions[sequenceIndex].SequenceType == AllPlaySequenceType.VideoInfo)
                    {
                        GameObject newThumbnail = Instantiate(_thumbnailPrefab, _layoutGroup);
                        newThumbnail.GetComponent<SkipToQuestionButtonAP>().Setup(sequenceIndex, slideIndex, gameData);
                        break;
                    }

                    if(slideIndex == (gameData.Questions[sequenceIndex].SequencePages.Count - 1) && survey.HasValue)
                    {
                        GameObject newThumbnail = Instantiate(_thumbnailPrefab, _layoutGroup);
                        newThumbnail.GetComponent<SkipToQuestionButtonAP>().Setup(sequenceIndex, survey.Value, gameData);
                    }
                }
            }

            // One cell size serves the whole grid and is taken from Questions[0], so at least one
            // question must exist.
            if(gameData.Questions[0].CurrentSlideNoteSlide())
            {
                _layoutGroup.GetComponent<GridLayoutGroup>().cellSize = _withNoteCellSize;
            }
            else
            {
                _layoutGroup.GetComponent<GridLayoutGroup>().cellSize = _withoutNoteCellSize;
            }
        }
    }   
}
