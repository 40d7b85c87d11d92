/*
 * Emits five particles from the assigned emitter once, on wake.
 */
using UnityEngine;

public class SplashEffectBehaviour : MonoBehaviour
{
    public ParticleEmitter splashEmitter;
    public void Awake()
    {
        if (splashEmitter != null)
            splashEmitter.Emit(5);
    }
}
