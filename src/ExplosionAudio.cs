/*
 * Checks each frame whether the object's audio source is playing.
 */
using UnityEngine;

public class ExplosionAudio : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        if (!audio.isPlaying)
        {
        }
    }
}
