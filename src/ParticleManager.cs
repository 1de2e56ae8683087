using UnityEngine;
using System.Collections;

/// <summary>
/// Plays one-shot particle effects: a copy of the type's prefab at a position, removed after its duration.
/// </summary>
public class ParticleManager : MonoBehaviourSingleton<ParticleManager>
{
    public enum TYPE
    {
        Boss_Dust = 0,
    }

    // Indexed by TYPE.
    public GameObject[] particlePrefabs;

    public void PlayParticle(TYPE type, Vector3 pos, float duration)
    {
        GameObject particle = Instantiate(particlePrefabs[(int)type]) as GameObject;
        particle.transform.position = pos;
        particle.SetActive(true);

        ParticleSystem ps = particle.GetComponent<ParticleSystem>();
        if (ps)
            ps.Play(true);

        StartCoroutine(Do_Remove(particle, duration));
    }

    private IEnumerator Do_Remove(GameObject particle, float duration)
    {
        yield return new WaitForSeconds(duration);
        Destroy(particle);
    }
}
