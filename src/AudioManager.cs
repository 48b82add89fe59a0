/*
 * Loops background music, switching to a random clip whenever the current one has played for its
 * full length. Start takes the object's first two AudioSources as the music and effects sources.
 * Update adds frame time to timer and, once it reaches the clip's length, restarts with a new
 * clip.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] clips;

    [HideInInspector]
    public AudioSource soundEffect;

    [HideInInspector]
    public AudioSource backMusic;

    AudioSource[] sources;

    int clipIndex;

    float timer;

    bool isClipOver = false;

    void Start()
    {
        sources = GetComponents<AudioSource>();
        backMusic = sources[0];
        soundEffect = sources[1];
        backMusic.clip = clips[0];
        backMusic.Play();
        timer = 0;
        clipIndex = 0;
    }
    void Update()
    {
        if (backMusic != null && backMusic.clip != null&&backMusic.isPlaying)
        {
            timer += Time.deltaTime;
            if (timer >= clips[clipIndex].length)
            {
                timer = 0;
                isClipOver = true;
                backMusic.Stop();
            }
        }
        if (isClipOver)
        {
            // Index is 0 to 2; the upper bound is exclusive.
            clipIndex = Random.Range(0, 3);
            backMusic.clip = clips[clipIndex];
            backMusic.Play();
            isClipOver = false;
        }
    }
}
