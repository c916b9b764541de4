/*
 * Layout group whose stacking axis comes from m_IsVertical instead of from the subclass. It passes
 * that flag to the base class's CalcAlongAxis and SetChildrenAlongAxis for both axes.
 */
namespace UnityEngine.UI
{
	[AddComponentMenu("Layout/HV Layout Group", 153)]	
    public class HVLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
        [SerializeField] protected bool m_IsVertical = true;

        protected HVLayoutGroup()
        {
        }

        /// <summary>
        /// SetProperty marks the layout dirty only when the value actually changes.
        /// </summary>
        public bool isVertical { get { return m_IsVertical; } set { SetProperty(ref m_IsVertical, value); } }


        public override void CalculateLayoutInputHorizontal()
        {
            // The base horizontal pass collects the child list that the later vertical and set
            // passes use.
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0, m_IsVertical);
        }

        public override void CalculateLayoutInputVertical()
        {
            CalcAlongAxis(1, m_IsVertical);
        }

        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxis(0, m_IsVertical);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxis(1, m_IsVertical);
        }
    }
}
