using UnityEngine;

public class ParticleSystemTool
{
    /// <summary>
    /// Shows the object and plays every particle system under it.
    /// </summary>
    public static void Play(GameObject obj)
    {
        obj.SetActive(true);
        foreach (ParticleSystem particle in obj.GetComponentsInChildren<ParticleSystem>(true))
        {
            particle.Play();
        }
    }
}
