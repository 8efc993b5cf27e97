/*
 * Makes a trail object follow each live particle of the assigned particle system. Every frame,
 * Update copies the current particles into a fixed buffer. On the first frame that has any
 * particles, InitTrails creates one crateTrail copy for each buffer slot and parents it here.
 * After that, each live particle's position is written to the trail with the same index.
 */
using UnityEngine;
using Svelto.DataStructures;

class CrateExplosionParticleTrail : MonoBehaviour
{
    public ParticleSystem particleSystem;
    public GameObject crateTrail;
    
    /// <summary>
    /// The buffer length of ten caps how many particles GetParticles reads. It also sets how many
    /// trails InitTrails creates.
    /// </summary>
    private ParticleSystem.Particle[] _particles = new ParticleSystem.Particle[10];
    private int _numParticles;
    
    private FasterList< TrailRenderer > _trailRenderers;
    private bool _initilised;
    
    void Start()
    {
       
    }
    
    void Update() 
    {
        _numParticles = particleSystem.GetParticles(_particles);
        
        // Trails are built once, on the first frame with live particles, one per slot of the
        // particle buffer.
        if (_numParticles > 0 && !_initilised)
        {
            InitTrails();
        }
        
        for (int i = 0; i < _numParticles; i++)
        {
            // Index i pairs particle slot i with trail i. Trails whose slot is beyond
            // _numParticles are not updated and stay where they were last placed.
            _trailRenderers[i].transform.position = _particles[i].position;
        }
    }
    
    private void InitTrails()
    {
        _trailRenderers = new FasterList<TrailRenderer>(_particles.Length);
        
        for (int i = 0; i < _particles.Length; i++)
        {
            var crateTrailGO = (GameObject) GameObject.Instantiate(crateTrail);
            var crateTrailGOTrail = crateTrailGO.GetComponent<TrailRenderer>();
            crateTrailGO.transform.parent = transform;

            // A trail time of 100 seconds keeps each trail's path visible long after the particle
            // has moved on.
            crateTrailGOTrail.time = 100;
            
            _trailRenderers.Add(crateTrailGOTrail);   
        }
        
        _initilised = true;
    }    
}
