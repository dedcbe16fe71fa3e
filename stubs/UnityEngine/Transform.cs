// A plain stand-in for the Unity engine (UnityEngine): a 2D transform hierarchy of position,
// rotation about z and scale. It is not Unity.
using System;

namespace UnityEngine
{
    public enum Space { World }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        // z is applied; x and y are only kept.
        Vector3 euler;

        public Transform parent => gameObject.parent?.transform;
        public int childCount => gameObject.children.Count;
        public Transform GetChild(int index) => gameObject.children[index].transform;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }
        public Vector3 localEulerAngles
        {
            // Only z is wrapped into 0 to 360 here; Unity also wraps x and y.
            get => new Vector3(euler.x, euler.y, Wrap(euler.z));
            set => euler = value;
        }
        public Vector3 eulerAngles
        {
            get => new Vector3(euler.x, euler.y, Wrap(WorldZ));
            set => euler = new Vector3(value.x, value.y, value.z - ParentZ);
        }
        public Quaternion rotation
        {
            get => new Quaternion { euler = eulerAngles };
            set => eulerAngles = value.euler;
        }
        public Vector3 up => Rotate(Vector3.up, WorldZ);
        public Vector3 right => Rotate(Vector3.right, WorldZ);
        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(localScale, parent.lossyScale);

        public void SetParent(Transform newParent)
        {
            Vector3 pos = position;
            float z = WorldZ;
            Vector3 scale = lossyScale;
            gameObject.SetParent(newParent?.gameObject);
            position = pos;
            euler.z = z - ParentZ;
            Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
            localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
        }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += translation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            // Turns about the z axis; axis.z gives the sense (Vector3.forward is counter-clockwise).
            angle *= axis.z;
            position = point + Rotate(position - point, angle);
            euler.z += angle;
        }

        internal float WorldZ => euler.z + ParentZ;
        float ParentZ => parent == null ? 0 : parent.WorldZ;
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 p2 = localPosition + Rotate(Vector3.Scale(localScale, p), euler.z);
            return parent == null ? p2 : parent.TransformPoint(p2);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parent != null)
            {
                p = parent.InverseTransformPoint(p);
            }
            Vector3 r = Rotate(p - localPosition, -euler.z);
            return new Vector3(r.x / localScale.x, r.y / localScale.y, r.z / localScale.z);
        }
        internal static Vector3 Rotate(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
        static float Wrap(float degrees) => ((degrees % 360) + 360) % 360;
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These fields are only stored: setting anchors, pivot, size or anchoredPosition moves
        /// nothing here, whereas Unity lays the rect out from them.
        /// </summary>
        public Vector2 sizeDelta;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 pivot;
        public Vector2 anchoredPosition;
    }
}
