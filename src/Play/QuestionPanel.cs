/*
 * Shows the slide of ActiveQuestionSequence.CurrentSequence as a tiled sprite on this object's
 * Image, and builds a new sprite only when the slide changes. On the control screen, a question
 * slide is replaced by its answer slide.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public class QuestionPanel : MonoBehaviour
    {
        /// <summary>
        /// Sprite border in pixels as left, bottom, right, top, passed to Sprite.Create below.
        /// </summary>
        [SerializeField] private Vector4 _border = new Vector4(0f, 0f, 0f, 760f);
        private Image _questionImage;
        private SlideData _currentSlide;
        [SerializeField] private bool _controlScreen;


        private void Awake()
        {
            _questionImage = GetComponent<Image>();
        }
        public void ChangeQuestionImage(Texture2D tex)
        {
            // The sprite covers the whole texture, pivots at its centre and uses 100 pixels per
            // unit.
            _questionImage.sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f, 0, SpriteMeshType.FullRect, _border);
            _questionImage.type = Image.Type.Tiled;
        }
        // Update is called once per frame
        void Update()
        {
            //if we get a display
            var thisSequence = ActiveQuestionSequence.CurrentSequence;
            if(thisSequence == null)
            {
                return;
            }
            var display = thisSequence.SequencePages[thisSequence.currentSlide];
            //if we're on the control screen we need to get the answer slide
            if(_controlScreen && display.Type == SlideType.Question)
            {
                display = thisSequence.GetAnswerSlide();
            }
            //if the current slide is different
            if(_currentSlide != display)
            {
                _currentSlide = display;
                // A null slide is recorded as the current one but leaves the old image in place.
                if(_currentSlide != null)
                {
                    ChangeQuestionImage(_currentSlide.GetTexture());
                    gameObject.SetActive(true);
                }
            }
        }
    }
}
