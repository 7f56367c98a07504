// Stand-in for Unity: the name and progress of an animator's current state.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string stateName;
        private readonly float stateLength;
        private readonly float stateTime;

        internal AnimatorStateInfo(string stateName, float stateLength, float stateTime)
        {
            this.stateName = stateName;
            this.stateLength = stateLength;
            this.stateTime = stateTime;
        }

        public float length
        {
            get { return stateLength; }
        }

        public float normalizedTime
        {
            get { return stateLength > 0f ? stateTime / stateLength : 0f; }
        }

        public bool IsName(string name)
        {
            // Unity also matches the full path on any layer; this stub knows only the "Base
            // Layer." prefix.
            return stateName != null && (name == stateName || name == "Base Layer." + stateName);
        }
    }
}
