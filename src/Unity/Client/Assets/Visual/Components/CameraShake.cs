using System;
using UnityEngine;

namespace Cs
{
    public class CameraShake : MonoBehaviour
    {
        private void OnEnable()
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
