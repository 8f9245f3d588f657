/*
 * When spawned, the beam casts a ray downward, places a ring effect on the ground where the ray
 * hits and starts the beam particles. One second later it starts the rings' upward particles, with
 * Start running as a coroutine. Destroying the beam also removes the rings.
 */
using System;

[Serializable]
public class UFOBeamScript : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject origRings;
    public UnityEngine.GameObject newRings;

    public UnityEngine.ParticleSystem upRingsParticles;
    public UnityEngine.ParticleSystem beamVolumeParticles;

    public virtual System.Collections.IEnumerator Start()
    {
        UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
        UnityEngine.Vector3 down = -transform.up;

        // If the ray hits nothing, no rings are spawned and no particles start.
        if (UnityEngine.Physics.Raycast(transform.position, down, out hit))
        {
            //Instantiate rings on the ground
            newRings = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(origRings, hit.point, UnityEngine.Quaternion.identity);

            //Find the particle system
            upRingsParticles = (UnityEngine.ParticleSystem)newRings.transform.FindChild("ParticleEffect_BeamRings").GetComponent(typeof(UnityEngine.ParticleSystem));

            //beam starts
            beamVolumeParticles.enableEmission = true;
            // The ring particle system is looked up by child name, so the rings prefab must
            // contain "ParticleEffect_BeamRings".
            beamVolumeParticles.Play();


            //wait a bit
            yield return new UnityEngine.WaitForSeconds(1);

            //Start the particle effect upwards
            upRingsParticles.enableEmission = true;
            upRingsParticles.Play();
        }
    }

    public virtual void Update()
    {
    }

    public virtual void OnDestroy()
    {
        // The rings are not children of the beam, so they are removed explicitly when the beam
        // goes.
        UnityEngine.Object.Destroy(newRings);
    }
}
