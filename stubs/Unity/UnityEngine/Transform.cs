// Stand-in for Unity: position, scale and place in the hierarchy of a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentValue;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionValue;
        private Vector3 localScaleValue = Vector3.one;
        private Vector3 localEulerAnglesValue;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Vector3 position
        {
            get
            {
                if (parentValue == null)
                {
                    return localPositionValue;
                }

                return parentValue.TransformPoint(localPositionValue);
            }
            set
            {
                localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value);
            }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentValue == null)
                {
                    return localScaleValue;
                }

                return Multiply(parentValue.lossyScale, localScaleValue);
            }
        }

        public Vector3 localEulerAngles
        {
            get { return localEulerAnglesValue; }
            // The angles are kept as given, so reading them back does not wrap them into the 0 to
            // 360 range as Unity does.
            set { localEulerAnglesValue = value; }
        }

        public Vector3 eulerAngles
        {
            // World angles are the parent's angles plus the local ones, added per axis, whereas
            // Unity composes the two rotations as quaternions.
            get { return parentValue == null ? localEulerAnglesValue : parentValue.eulerAngles + localEulerAnglesValue; }
            set { localEulerAnglesValue = parentValue == null ? value : value - parentValue.eulerAngles; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            World.SetParent(this, parent, worldPositionStays);
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            }

            return children[index];
        }

        public Transform Find(string n)
        {
            var current = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }

                Transform next = null;
                foreach (var child in current.children)
                {
                    if (child.gameObjectValue.name == part)
                    {
                        next = child;
                        break;
                    }
                }

                if (next == null)
                {
                    return null;
                }

                current = next;
            }

            return current;
        }

        public int GetSiblingIndex()
        {
            return parentValue == null ? World.roots.IndexOf(gameObjectValue) : parentValue.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentValue == null)
            {
                MoveWithin(World.roots, gameObjectValue, index);
            }
            else
            {
                MoveWithin(parentValue.children, this, index);
            }
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>
        /// Only the parent's scale and offset are applied here, with no rotation, whereas Unity
        /// also rotates the point by the parent's rotation; position and InverseTransformPoint
        /// inherit this.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 local)
        {
            return position + Multiply(lossyScale, local);
        }

        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            return Divide(world - position, lossyScale);
        }

        internal static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        internal static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(Quotient(a.x, b.x), Quotient(a.y, b.y), Quotient(a.z, b.z));
        }

        private static float Quotient(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        private static void MoveWithin<T>(List<T> list, T item, int index)
        {
            if (!list.Remove(item))
            {
                return;
            }

            list.Insert(Math.Max(0, Math.Min(index, list.Count)), item);
        }
    }
}
