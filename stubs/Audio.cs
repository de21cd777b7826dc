// Stand-in for Unity's audio: AudioClip, AudioSource (prints what it plays) and Microphone (one
// device that hears the level that the host sets, as game time passes).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float[] data;
        internal int frequency;

        public int samples { get { return data.Length; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, data = new float[lengthSamples * channels], frequency = frequency };
        }

        /// <summary>
        /// Reads data.Length samples from the offset, wrapping round the clip.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = this.data[(offsetSamples + i) % this.data.Length];
            }
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!mute)
            {
                Console.WriteLine("Play " + clip.name + " at " + volumeScale);
            }
        }
    }

    public static class Microphone
    {
        /// <summary>
        /// The loudness that the host sets; the microphone hears samples of plus and minus it.
        /// </summary>
        public static float level;
        static AudioClip clip;
        static int position;
        static bool recording;

        public static string[] devices { get { return new[] { "Microphone" }; } }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            position = 0;
            recording = true;
            return clip;
        }

        public static void End(string deviceName) { recording = false; }
        public static bool IsRecording(string deviceName) { return recording; }
        public static int GetPosition(string deviceName) { return position; }

        internal static void Record(float seconds)
        {
            for (int i = 0; recording && i < clip.frequency * seconds; i++)
            {
                clip.data[position] = position % 2 == 0 ? level : -level;
                position = (position + 1) % clip.samples;
            }
        }
    }
}
