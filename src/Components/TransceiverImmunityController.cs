/*
 * Gives its body the immunity buff when added, removes the buff once age reaches the duration
 * setting, and removes itself once age reaches the period setting; the buffed flag makes
 * RemoveBuff, which can also be called early, remove the buff at most once.
 */
using RoR2;
using UnityEngine;

namespace RespawnEquipment.Components
{
    public class TransceiverImmunityController : MonoBehaviour
    {
        private CharacterBody characterBody;
        private bool buffed;
        private float age;

        private void Awake()
        {
            characterBody = GetComponent<CharacterBody>();
            characterBody.AddBuff(Assets.immunityBd);
            buffed = true;
        }

        private void Update()
        {
            age += Time.deltaTime;
            if (age >= Options.immunityDuration.Value)
                RemoveBuff();
            if (age >= Options.immunityPeriod.Value)
                Destroy(this);
        }

        public void RemoveBuff()
        {
            if (buffed)
                characterBody.RemoveBuff(Assets.immunityBd);
            buffed = false;
        }
    }
}
