/*
 * Each time the object is enabled, asks the active question sequence for the type of its next
 * slide and passes it to CheckNextSlideType. SwitchSprites replaces the button's highlighted and
 * pressed sprite set.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextSlideQuestionImageSwap : MonoBehaviour
{
	[SerializeField]
    private Sprite _defaultSlideImage;
	[SerializeField]
	private SpriteState _nextSlideSprites;
	[SerializeField]
    private Sprite _defaultQuestionImage;
	[SerializeField]
	private SpriteState _nextQuestionSprites;

	private Button _thisButton;
    private Image _thisImage;
	
	void Start ()
    {
        // Unity calls OnEnable before Start on the first enable, so these components are still
        // null during that first OnEnable.
        _thisImage = GetComponent<Image>();
	    _thisButton = GetComponent<Button>();
	}

    private void OnEnable()
    {
        // With no sequence running there is no next slide to inspect, so the button is left
        // unchanged.
        if(ActiveQuestionSequence.CurrentSequence == null){return;}

        var nextSlide = ActiveQuestionSequence.CurrentSequence.GetNextSlideType();
        CheckNextSlideType(nextSlide);
    }

    private void CheckNextSlideType(SlideType nextSlide){
    }

    private void SwitchSprites(SpriteState newSprites){
		_thisButton.spriteState = newSprites;
	}
}
