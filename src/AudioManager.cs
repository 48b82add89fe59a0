using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] clips;

    [HideInInspector]
    public AudioSource audio;

    [HideInInspector]
    public AudioSource m_audio;

    AudioSource[] m_audios;

    int num;

    float timer;

    bool one = false;

    void Start()
    {
        m_audios = GetComponents<AudioSource>();
        m_audio = m_audios[0];
        audio = m_audios[1];
        m_audio.clip = clips[0];
        m_audio.Play();
        timer = 0;
        num = 0;
    }
    void Update()
    {
        if (m_audio != null && m_audio.clip != null&&m_audio.isPlaying)
        {
            timer += Time.deltaTime;
            if (timer >= clips[num].length)
            {
                timer = 0;
                one = true;
                m_audio.Stop();
            }
        }
        if (one)
        {
            num = Random.Range(0, 3);
            m_audio.clip = clips[num];
            m_audio.Play();
            one = false;
        }
    }
}
