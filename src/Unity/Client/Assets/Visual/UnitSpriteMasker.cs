/*
 * A MonoBehaviour that declares no members, so it adds no behaviour.
 */
using UnityEngine;

namespace App.Vis
{
    public class UnitSpriteMasker : MonoBehaviour
    {
    }
}
