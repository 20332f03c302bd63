// Stand-ins for the engine's parts that the scripts only set or read: animation, sound, cameras,
// renderers and the art assets (blank placeholders here). Nothing is drawn or heard; what an
// Animator was told and what an AudioSource played is kept. Nothing plays, so each Animator layer
// stays in the state that the scene's controller gives it (layerStates).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Material : Object { }
    public class Mesh : Object { }
    public class Sprite : Object { }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public bool applyRootMotion;
        [NonSerialized] internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>
        /// The state, by full path, that the animator controller sets for each layer.
        /// </summary>
        internal string[] layerStates = new string[0];

        public static int StringToHash(string name)
        {
            int hash = unchecked((int)2166136261);
            foreach (char c in name)
                hash = unchecked((hash ^ c) * 16777619);
            return hash;
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }

        /// <summary>
        /// A layer stays in the state that it is given; one with none keeps hash 0.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (layerIndex < layerStates.Length && layerStates[layerIndex] != null)
                info.fullPathHash = StringToHash(layerStates[layerIndex]);
            return info;
        }
    }

    public class Animation : Behaviour
    {
        [NonSerialized] internal int plays;

        public bool Play()
        {
            plays++;
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        [NonSerialized] internal readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            played.Add(clip);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Material[] materials;
    }
}
