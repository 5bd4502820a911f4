// Stand-in for the Unity engine (UnityEngine): components and assets that only keep state (Animator, audio, particles, Camera, Sprite, Texture2D); plain, only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, these classes only record what they are told: nothing animates, plays sound,
    /// renders or reads pixels.
    /// </summary>
    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string lastTrigger;
        public string currentState;
        List<string> trueBools = new List<string>();
        List<float> layerWeights = new List<float>();

        public void SetTrigger(string name) { lastTrigger = name; }

        public void SetBool(string name, bool value)
        {
            trueBools.Remove(name);
            if (value) trueBools.Add(name);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            while (layerWeights.Count <= layerIndex) layerWeights.Add(layerWeights.Count == 0 ? 1f : 0f);
            layerWeights[layerIndex] = weight;
        }

        /// <summary>Layer 0 weighs 1, the others 0 until set.</summary>
        public float GetLayerWeight(int layerIndex) => layerIndex < layerWeights.Count ? layerWeights[layerIndex] : layerIndex == 0 ? 1f : 0f;

        public void Play(string stateName) { currentState = stateName; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public AudioClip lastOneShot;
        bool playing, paused;

        public bool isPlaying => playing && !paused;

        public void Play() { playing = true; paused = false; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void PlayOneShot(AudioClip clip)
        {
            lastOneShot = clip;
            // Unity plays the clip; this stub only remembers and logs it, ignoring mute and pitch.
            Debug.Log("Sound: " + clip?.name + " (volume " + volume + ")");
        }
    }

    public class ParticleSystem : Component
    {
        bool playing;

        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    /// <summary>The one camera; screen and world coordinates are the same.</summary>
    public class Camera : Behaviour
    {
        static Camera mainCamera;

        /// <summary>
        /// Unity returns the enabled camera tagged MainCamera, or null if there is none; this stub
        /// makes one on first use and never gives null.
        /// </summary>
        public static Camera main => mainCamera ?? (mainCamera = new Camera());

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipChain arguments are ignored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>
        /// Both are empty here, where Unity copies screen pixels into the texture and uploads
        /// changes.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>A valid PNG of this size (all black).</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + width * 3];   // filter byte, then RGB
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;   // bit depth
            header[9] = 2;   // colour type RGB
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Reads the size back from a PNG header; false if the data is not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            BigEndian(len, 0, data.Length);
            s.Write(len, 0, 4);
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            var crc = new byte[4];
            BigEndian(crc, 0, (int)Crc32(body));
            s.Write(crc, 0, 4);
        }

        static uint Crc32(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }
    }
}
