// Stand-ins for the plain Unity components the game uses: Camera (a 480x800 screen onto the UI's coordinates), CanvasGroup, CanvasRenderer, BoxCollider, WWW.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; }
        public bool interactable { get; set; }
        public bool blocksRaycasts { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
    }

    public sealed class BoxCollider : Component
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }

    // No network here: a request completes at once, without error and with an empty body.
    public sealed class WWW : IDisposable
    {
        public WWW(string url)
        {
        }

        public string error
        {
            get { return null; }
        }

        internal bool isDone
        {
            get { return true; }
        }

        public void Dispose()
        {
        }
    }
}
