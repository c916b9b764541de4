/*
 * Builds the skip-to grid: for each question, every slide that is not a Reveal slide gets a
 * thumbnail under the layout group, set up with that question and slide index. The panel also
 * holds the target that a thumbnail click selects.
 */
using UnityEngine;

public class SkipToQuestionPanel : MonoBehaviour
{
	[SerializeField]
	protected GameObject _thumbnailPrefab;
	[SerializeField]
	protected RectTransform _layoutGroup;
	
	public int targetQuestionSequence;
	public int targetSlide;
	
	/// <summary>
	/// Found in the scene on first access and cached afterwards.
	/// </summary>
	public static SkipToQuestionPanel Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<SkipToQuestionPanel>();
			}

			return _instance;
		}
	}
	
	private static SkipToQuestionPanel _instance;
	
	/// <summary>
	/// Each call adds a new set of thumbnails. Example: a question with slides [non-Reveal, Reveal,
	/// non-Reveal] gets thumbnails for slide indices 0 and 2.
	/// </summary>
	public virtual void Setup()
	{
		var thisGameData = GeneralGameData.Instance as IQuestionSequenceData;
	    if (thisGameData != null)
	    {
	        for (int i = 0; i < thisGameData.Questions.Count; i++)
	        {
	            for (int j = 0; j < thisGameData.Questions[i].SequencePages.Count; j++)
	            {
	                if (thisGameData.Questions[i].SequencePages[j].Type != SlideType.Reveal)
	                {
	                    var thumb = Instantiate(_thumbnailPrefab, _layoutGroup);
	                    thumb.GetComponent<SkipToQuestionButton>().Setup(i, j, thisGameData);
	                }
	            }
            }
        }
	}
}
