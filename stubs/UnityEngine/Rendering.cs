// Stand-in for the parts of Unity that draw or simulate physics: Camera, renderers, materials,
// canvases, colliders and Physics. They hold their settings; nothing is drawn and no ray hits.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public int targetDisplay { get; set; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public Color backgroundColor { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Returns a ray that starts at the screen point itself and points along world forward,
        /// whatever the camera's placement or projection, unlike Unity, which casts the ray from
        /// the camera through that pixel.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
        /// <summary>
        /// Returns the point unchanged, as WorldToScreenPoint below also does, unlike Unity, which
        /// converts between screen and world space through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public class Material : Object
    {
        internal Material() { }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public void SetColor(string propertyName, Color value) { color = value; }
        public void SetTexture(string propertyName, Texture value) { mainTexture = value; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material m_Material;
        public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
        /// <summary>
        /// The same object as material here; in Unity, reading material gives the renderer its own
        /// copy of the shared one.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public class Collider : Component { public bool enabled { get; set; } = true; }
    public class BoxCollider : Collider { }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector3 point { get; set; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Any non-empty list of names gives -1, a mask of all layers, unlike Unity, which sets
        /// only the bits of the named layers.
        /// </summary>
        public static int GetMask(params string[] layerNames) { return layerNames.Length == 0 ? 0 : -1; }
    }

    // No physics: no ray hits anything.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray, out hitInfo); }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int targetDisplay { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class RectTransformUtility
    {
        // Screen point to the rect's local space: the offset from the rect's stored position.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }
    }
}
