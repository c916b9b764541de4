/*
 * Drives one board tile: it stores its grid position, score and bonus flag, and when SelectPiece
 * runs during phase 1 it tells GameplayManager which tile was picked, snaps to its revealed pose
 * and advances the game to phase 2. Start records the starting rotation, position and scale as the
 * "from" pose, with the target rotation half a turn further about y. MoveOverSeconds is an
 * animated form of the same move and ends in the same ResolveMove step, which shows the mesh and
 * hides the box image and child sprite.
 */
using System.Collections;
using UnityEngine;

namespace Categories
{
    public class BoardButtonScript : MonoBehaviour
    {
        private Vector3 defaultRotation, targetRotation;

        public float moveTime = 1f;
        public bool visibleBox = true;
        public bool busy;
        private bool rotating=false;
        public bool pieceSelected;
        public Texture bonusTexture;
        
        

        private Vector3 defaultPosition;
        public Vector3 targetPosition;

        private Vector3 defaultScale;
        public Vector3 targetScale;


        public bool skipAnimation;
        private MeshRenderer thisMesh;
        public GameObject scoreObject;
        public GameObject boxImage;

        private void Start()
        {
            defaultRotation = transform.localRotation.eulerAngles;
            targetRotation = transform.localRotation.eulerAngles;
            // Half a turn about the local y axis shows the back of the tile once the move ends.
            targetRotation.y += 180;
            defaultPosition = transform.position;
            defaultScale = transform.localScale;
            thisMesh = GetComponent<MeshRenderer>();
            if (!visibleBox) thisMesh.enabled = false;
        }

        private int index, pageIndex;
        private bool bonusQuestion;
        private int score;

        public int Index { get=>index;set => index = value; }
        public int PageIndex { get=>pageIndex;set => pageIndex=value; }
        public bool BonusQuestion
        {
            get => bonusQuestion;
            set
            {
                bonusQuestion=value;
                // Only a true value swaps the texture; setting false later leaves the bonus
                // texture in place.
                if(value)GetComponent<Renderer>().material.mainTexture=bonusTexture;
            }
        }
        public int Score { get=>score;set => score=value; }

        public void SelectPiece()
        {
            // Ignores calls outside phase 1 and repeated picks of a tile already selected.
            if (GameplayManager.Instance.GamePhase != 1 || pieceSelected) return;
            
            pieceSelected = true;
            if(!visibleBox)scoreObject.SetActive(false);
            // Phase drops to 0 before SelectPiece, so the guard above rejects other tile picks
            // while this one is handled.
            GameplayManager.Instance.GamePhase = 0; 
            GameplayManager.Instance.SelectPiece(this, bonusQuestion);
            ResolveMove();
        }

        public IEnumerator MoveOverSeconds(GameObject objectToMove, float seconds)
        {
            float elapsedTime = 0;
            Vector3 startingPos = objectToMove.transform.position;
            while (elapsedTime < seconds)
            {
                // t runs from 0 toward 1 over the given seconds; the last frame may stop short of
                // 1, which ResolveMove covers by setting the exact target values.
                var t = elapsedTime / seconds;
                transform.position = Vector3.Lerp(startingPos, targetPosition, t);
                transform.localScale = Vector3.Lerp(defaultScale, targetScale, t);
                transform.rotation = Quaternion.Euler(Vector3.Lerp(defaultRotation,targetRotation,t));
                elapsedTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            ResolveMove();
        }


        private void ResolveMove()
        {
            if(boxImage!=null)boxImage.SetActive(false);
            thisMesh.enabled = true;

            transform.position = targetPosition;
            transform.rotation = Quaternion.Euler(targetRotation);
            transform.localScale = targetScale;
            GetComponentInChildren<SpriteRenderer>().enabled = false;
            rotating = false;

            GameplayManager.Instance.AdvancePhase(2);

        }
    }
}
