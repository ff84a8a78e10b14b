/*
 * A crushable box: when hit it stops moving, turns off its colliders and renderers, spawns a break
 * effect and sound, and destroys itself two seconds later.
 */
using UnityEngine;

public class ObstacleBox : ObstacleBase
{
    private Collider[] m_colliders;
    private Renderer[] m_renderers;
    void Awake()
    {
        m_IsCanCrushed = true;
        m_colliders = gameObject.GetComponentsInChildren<Collider>();
        m_renderers = gameObject.GetComponentsInChildren<Renderer>();
	}
    public override void OnCollisionRegister(Collision collision)
    {
        Pause();

        // Disabling colliders keeps later contacts from reaching it during the two-second delay;
        // the effect is parented so it is destroyed with the box.
        SetCollidersEnabled(false);
        SetRenderersEnabled(false);

        GameObject effectObj = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/Effect/Effect_box001"));
        effectObj.transform.position = gameObject.transform.position + new Vector3(0, 0, -1);
        effectObj.transform.parent = gameObject.transform;
		AudioPlayer.Builder().PlayAudio("Pack/Music/muxiangsui2", 0.3f);

        DestroyLocal(2);
    }
    public void SetCollidersEnabled(bool enabled)
    {
        for (int i=0; i< m_colliders.Length; i++)
        {
            m_colliders[i].enabled = enabled;
        }
    }
    public void SetRenderersEnabled(bool enabled)
    {
        for (int i = 0; i < m_renderers.Length; i++)
        {
            m_renderers[i].enabled = enabled;
        }
    }
} 
