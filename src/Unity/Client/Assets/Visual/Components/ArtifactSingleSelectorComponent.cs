using System;

namespace Idle.Vis
{
    public class ArtifactSingleSelectorComponent : VisComponent
    {
        public void SetCircleActive(bool active)
        {
            throw new NotImplementedException("issue 6");
        }

        public void Deselect()
        {
            throw new NotImplementedException("issue 6");
        }

        public void SetActive(bool active)
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
