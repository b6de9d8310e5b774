/*
 * Plays a blood splat: a 0.2 s scale punch on the object and a one-second linear fade of its
 * material from opaque grey to fully transparent, whose completion callback, DissMiss, destroys
 * the object.
 */
using System;
using UnityEngine;

[Serializable]
public class bloodEffectController : MonoBehaviour
{
    public virtual void Start()
    {
        PunchScale.Do(gameObject,
            new Vector3(0.5f, 0.5f, 0),
            0.2f,
            0,
            null,
            null
        );
        
        FadeMaterial.Do(
            renderer.material,
            EZAnimation.ANIM_MODE.FromTo,
            new Color(0.5f, 0.5f, 0.5f, 1),
            new Color(0.5f, 0.5f, 0.5f, 0.0f),
            EZAnimation.linear,
            1,
            0,
            null,
            delegate { DissMiss(); }
        );
    }
    
    public virtual void DissMiss()
    {
        UnityEngine.Object.Destroy(gameObject);
    }
}
