using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The alignment rectifier's effect on one machine: sized to the machine, it plays its
    /// particles, and when stopped goes back to the pool it came from.
    /// </summary>
    internal sealed class AlignmentRectifierEffectView : MonoBehaviour
    {
        private GameObjectPool _pool;

        public void SetSize(float size)
        {
            transform.localScale = Vector3.one * size;
        }

        public void Play(GameObjectPool pool, AlignmentRectifierData data)
        {
            _pool = pool;
            foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
            {
                particles.Play();
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
            {
                particles.Stop();
            }
            gameObject.SetActive(false);
            _pool.Recycle(gameObject, gameObject.name);
        }
    }
}
