/*
 * Marks one wave slot as boss or normal and as reached or not. Normal shows the normal container,
 * and any other FightType shows the boss container, so exactly one of the two is active.
 */
using UnityEngine;

namespace Idle.Ui
{
    public class WaveItem : Brivabex.MonoGod
    {
        [SerializeField] private GameObject bossWaveContainer;
        [SerializeField] private GameObject normalWaveContainer;
        [SerializeField] private GameObject selection;

        public void SetType(Data.FightType type, bool selected)
        {
            bossWaveContainer.gameObject.SetActive(type != Data.FightType.Normal);
            normalWaveContainer.gameObject.SetActive(type == Data.FightType.Normal);
            selection.SetActive(selected);
        }
    }
}
