/*
 * Empty marker component, added to a body just before a requested transformation re-runs the
 * transceiver.
 */
using RoR2;
using UnityEngine;

namespace RespawnEquipment.Components
{
    public class CharacterPickerFlag : MonoBehaviour { }
}
