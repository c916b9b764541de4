/*
 * Moves and zooms an orthographic camera between its starting view and a point of interest with a
 * small state machine: zoomState 0 is idle, 1 zooms in, 2 holds, 3 zooms back. Zoom starts a move
 * from state 0 or 2, and Update reports the end of each move to GameplayManager, phase 2 after
 * zooming in and phase 6 after zooming out.
 */
using UnityEngine;

namespace Categories
{
    public class CameraZoom : MonoBehaviour
    {
        private Vector3 defaultPosition;
        private Vector3 targetPosition;

        public float moveTime = 1f;
        public float zoomTime = 1f;
        public int zoomState = 0;

        private float defaultZoom;
        public float targetZoom=1f;
        public float vertOffset;

        private float t;

        void Start()
        {
            defaultPosition = transform.position;
            defaultZoom = GetComponent<Camera>().orthographicSize;
        }

        void Update()
        {
            if (zoomState == 1)
            {
                t += Time.deltaTime / moveTime;
                transform.position = Vector3.Lerp(defaultPosition, targetPosition, t);
                GetComponent<Camera>().orthographicSize = Mathf.Lerp(defaultZoom, targetZoom, t);
                // Mathf.Lerp clamps t to 1, so once t reaches 1 the size equals targetZoom exactly
                // and this check passes; with moveTime 1 that takes about one second.
                if (GetComponent<Camera>().orthographicSize == targetZoom)
                {
                    zoomState = 2;
                    GameplayManager.Instance.AdvancePhase(2);
                }
            }
            else if(zoomState==3)
            {
                t += Time.deltaTime / moveTime;
                transform.position = Vector3.Lerp(targetPosition, defaultPosition, t);
                GetComponent<Camera>().orthographicSize = Mathf.Lerp(targetZoom, defaultZoom, t);
                if (GetComponent<Camera>().orthographicSize == defaultZoom)
                {
                    zoomState = 0;
                    GameplayManager.Instance.AdvancePhase(6);
                }
            }
        }

        public void Zoom(Vector3 pos)
        {
            // Resetting t here also restarts a move in progress if Zoom is called during state 1
            // or 3.
            t = 0;
            if (zoomState == 0)
            {
                zoomState = 1;
                targetPosition = pos;
                targetPosition.y += vertOffset;
                targetPosition.z = transform.position.z;
            }
            else if(zoomState==2)
            {
                zoomState = 3;
                // Zooming out starts from where the camera is now, so the lerp back toward
                // defaultPosition has no jump.
                targetPosition = transform.position;
            }
        }


    }
}
