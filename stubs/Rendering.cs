// Stand-in for Unity's rendering side: Camera, SpriteRenderer, Animator, Canvas and
// RectTransformUtility. Nothing is drawn; the scripts' values are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    internal interface IColored
    {
        Color color { get; set; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
    }

    public class SpriteRenderer : Component, IColored
    {
        public Color color { get; set; } = Color.white;
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Without a camera the point itself; with one, one unit a pixel and the camera at the
        /// screen's centre.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
            {
                return worldPoint;
            }
            Vector3 at = cam.transform.position;
            return new Vector2(worldPoint.x - at.x + Screen.width / 2f, worldPoint.y - at.y + Screen.height / 2f);
        }
    }
}
