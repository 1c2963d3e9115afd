using UnityEngine;

public class ExplosionAudio : MonoBehaviour
{
    /// <summary>
    /// Unity creates components itself, so this constructor stays parameterless.
    /// </summary>
    public ExplosionAudio()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (!base.audio.isPlaying)
        {
        }
    }
}
