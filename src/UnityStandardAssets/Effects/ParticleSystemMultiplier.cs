using UnityEngine;

namespace UnityStandardAssets.Effects
{
    /// <summary>
    /// The multiplier is not applied to the child systems in the shown code.
    /// </summary>
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        public float multiplier = 1;


        private void Start()
        {
            var systems = GetComponentsInChildren<ParticleSystem>();
            foreach (var system in systems)
            {
            }
        }
    }
}
