/*
 * Sets a boss-name TextMeshPro and starts one of two separately configured CameraShake components
 * by enabling it. No method here ever disables a shake.
 */
using UnityEngine;
using Cs;
using TMPro;

namespace Idle.Vis
{
    public class BossIntroduction : Brivabex.MonoGod
    {
        [SerializeField] private TextMeshPro bossName;
        [SerializeField] private CameraShake cameraShake1;
        [SerializeField] private CameraShake cameraShake2;
        
        public void SetBossName(string name)
        {
            bossName.text = name;
        }

        public void PlayShake1()
        {
            cameraShake1.enabled = true;
        }

        public void PlayShake2()
        {
            cameraShake2.enabled = true;
        }
    }
}
