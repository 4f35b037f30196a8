/*
 * Destroys its own GameObject once every ParticleSystem found under it at Start reports stopped.
 * The check runs every frame.
 */
using UnityEngine;
using DG.Tweening;

public class ParticleAutoDestruction : MonoBehaviour
{

    private ParticleSystem[] particleSystems;

    void Start()
    {
        // The systems are collected only once, so systems added later are not checked.
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        bool needDesotry = true;
        foreach (var ps in particleSystems)
        {
            if (!ps.isStopped)
                needDesotry = false;
        }
        // If no systems were found, the flag stays true and the object is destroyed on its first
        // Update.
        if (needDesotry)
            Destroy(this.gameObject);
    }
}
