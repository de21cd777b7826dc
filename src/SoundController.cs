/*
 * Turns microphone loudness into the player's move and jump flags. While enabled, it records the
 * default device into a looping clip. Each frame it averages the absolute values of the latest
 * sampleSize samples behind the write position and compares the result with two thresholds.
 * Recording stops on disable, destroy or loss of focus.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public float moveThreshold = 0.2f;
    public float jumpThreshold = 0.4f;
    public int sampleRate = 44100;
    public int sampleTime = 10;
    public int sampleSize = 128;
    Player player;
    AudioClip clip;
    float[] samples;
    bool initialized;

    float volume
    {
        get
        {
            if (Microphone.IsRecording(null))
            {
                int offset = Microphone.GetPosition(null);
                // Near the clip's start, the read window wraps to its end: position 50 with
                // sampleSize 128 in a 441000-sample clip gives 440922. This branch is negative
                // only when the clip holds fewer than sampleSize samples.
                if (offset <= sampleSize)
                {
                    offset = offset + clip.samples - sampleSize;
                }
                else
                {
                    offset = offset - sampleSize - 1;
                }
                if (offset >= 0)
                {
                    if (clip.GetData(samples, offset))
                    {
                        float sum = 0;
                        for (int i = 0; i < sampleSize; i++)
                        {
                            sum += Mathf.Abs(samples[i]);
                        }
                        return sum / sampleSize;
                    }
                }
                else
                {
                    Debug.LogWarning("offset: " + offset);
                }
            }
            return 0;
        }
    }

    void Start()
    {
        player = GetComponent<Player>();
        samples = new float[sampleSize];
    }

    void Update()
    {
        // Skipped during the revive blink, so the flags cleared by Die stay false.
        if (player.reviveFadeCount == 0)
        {
            float vol = volume;
            // Volume 0.3 moves without jumping; 0.5 does both.
            player.move = vol > moveThreshold;
            player.jump = vol > jumpThreshold;
        }
    }

    void StartRecord()
    {
        // Any running recording is ended first; null selects the default device.
        Microphone.End(null);
        if (Microphone.devices.Length > 0)
        {
            clip = Microphone.Start(null, true, sampleTime, sampleRate);
        }
    }

    void StopRecord()
    {
        Microphone.End(null);
    }

    void OnDestroy()
    {
        StopRecord();
    }

    void OnEnable()
    {
        StartRecord();
        initialized = true;
    }

    void OnDisable()
    {
        StopRecord();
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // The initialized flag prevents a second start when OnEnable has already begun
            // recording.
            if (!initialized)
            {
                StartRecord();
                initialized = true;
            }
        }
        else
        {
            StopRecord();
            initialized = false;
        }
    }
}
