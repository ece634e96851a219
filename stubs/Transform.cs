// Stand-in for the engine's Transform and RectTransform (UnityEngine): a parent chain whose world
// values apply the parent's position, rotation and scale to the local ones.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        [NonSerialized] Transform _Parent;
        [NonSerialized] internal List<Transform> _Children = new List<Transform>();

        internal Vector3 lossyScale => _Parent == null ? localScale : Vector3.Scale(_Parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _Parent == null ? localPosition : _Parent.position + _Parent.rotation * Vector3.Scale(_Parent.lossyScale, localPosition);
            set
            {
                if (_Parent == null) { localPosition = value; return; }
                Vector3 v = Quaternion.Inverse(_Parent.rotation) * (value - _Parent.position), s = _Parent.lossyScale;
                localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
            }
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Quaternion rotation
        {
            get => _Parent == null ? localRotation : _Parent.rotation * localRotation;
            set => localRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent => _Parent;

        /// Keeps the world position and rotation.
        public void SetParent(Transform p)
        {
            // Only world position and rotation are restored after reparenting and localScale is
            // left as it was, whereas Unity's SetParent also adjusts the local scale to keep the
            // world scale.
            Vector3 pos = position;
            Quaternion rot = rotation;
            _Reparent(p);
            position = pos;
            rotation = rot;
        }

        internal void _Reparent(Transform p)
        {
            _Parent?._Children.Remove(this);
            _Parent = p;
            p?._Children.Add(this);
        }

        /// Rotates by Euler angles about the local axes.
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        /// Moves along the local axes.
        public void Translate(Vector3 translation) { position = position + rotation * translation; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            // Here the anchored position is just the x and y of localPosition; in Unity it is
            // measured from the anchors and pivot.
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }
}
