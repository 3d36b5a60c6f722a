// Stand-in for the Unity engine's transforms (UnityEngine.Transform, RectTransform): parent,
// children in sibling order, local and world positions and scale. Every transform is a
// RectTransform; there is no rotation and no layout, so anchoredPosition is the local position.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Vector3 TransformPoint(Vector3 point) => position + Vector3.Scale(lossyScale, point);
        public Vector3 InverseTransformPoint(Vector3 point) => Vector3.Divide(point - position, lossyScale);

        public void SetAsLastSibling()
        {
            List<Transform> siblings = parent == null ? roots : parent.children;
            siblings.Remove(this);
            siblings.Add(this);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position, scale = lossyScale;
            (parent == null ? roots : parent.children).Remove(this);
            parent = newParent;
            (parent == null ? roots : parent.children).Add(this);
            if (worldPositionStays)
            {
                position = world;
                localScale = parent == null ? scale : Vector3.Divide(scale, parent.lossyScale);
            }
            if (!wasActive && gameObject.activeInHierarchy) gameObject.Awaken();
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            // A null array, or one shorter than four, throws here; Unity's GetWorldCorners logs an
            // error and returns instead.
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
    }

    public static class RectTransformUtility
    {
        // Without a camera (an overlay canvas) a screen point is a world point.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint));
            // Always true in this stub; Unity's returns false when the ray from the screen point
            // cannot meet the rectangle's plane.
            return true;
        }
    }
}
