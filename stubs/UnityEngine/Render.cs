// Stand-in for the Unity engine's renderers, particles, audio, cameras and animator (UnityEngine).
// Nothing is drawn, heard or animated: each records what it would show, so the host can print it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
    }

    public class Texture : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        [NonSerialized] Material instance;

        /// <summary>Like Unity, each renderer makes its own material instance on the first read.</summary>
        public Material material => instance ??= new Material("Default-Material (Instance)");

        /// <summary>A unit mesh: the bounds are the object's scale around its position.</summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1;
        public float endWidth = 1;
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [NonSerialized] bool playing;
        /// <summary>Stand-in record: the names of the clips played, oldest first.</summary>
        [NonSerialized] public List<string> played = new List<string>();

        public bool isPlaying => playing;
        public void Play()
        {
            playing = true;
            played.Add(clip == null ? "(no clip)" : clip.name);
        }
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => played.Add(clip == null ? "(no clip)" : clip.name);
    }

    public class Camera : Behaviour
    {
        internal float fieldOfView = 60;
        internal float nearClipPlane = 0.3f;
        internal float farClipPlane = 1000;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => Engine.Objects.Where(g => g.IsLive && g.activeInHierarchy && g.tag == "MainCamera")
            .SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);

        internal float TanHalfHeight => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        internal float Aspect => (float)Screen.width / Screen.height;

        /// <summary>Pixels from the bottom left corner, and the depth in front of the camera as z.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x = local.x / (local.z * TanHalfHeight * Aspect), y = local.y / (local.z * TanHalfHeight);
            return new Vector3((x + 1) * 0.5f * Screen.width, (y + 1) * 0.5f * Screen.height, local.z);
        }
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near and far planes, their normals pointing inside.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            float tanV = camera.TanHalfHeight, tanH = tanV * camera.Aspect;
            Vector3 p = t.position, f = t.forward;
            return new[]
            {
                new Plane(t.rotation * new Vector3(1, 0, tanH), p),
                new Plane(t.rotation * new Vector3(-1, 0, tanH), p),
                new Plane(t.rotation * new Vector3(0, 1, tanV), p),
                new Plane(t.rotation * new Vector3(0, -1, tanV), p),
                new Plane(f, p + f * camera.nearClipPlane),
                new Plane(-f, p + f * camera.farClipPlane),
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 e = bounds.extents;
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal;
                Vector3 farthest = bounds.center + new Vector3(n.x >= 0 ? e.x : -e.x, n.y >= 0 ? e.y : -e.y, n.z >= 0 ? e.z : -e.z);
                if (plane.GetDistanceToPoint(farthest) < 0) return false;
            }
            return true;
        }
    }

    public class GUIStyle { }

    public static class GUI
    {
        /// <summary>Draws nothing: there is no renderer.</summary>
        public static void Label(Rect position, Texture image) { }
    }

    public enum HumanBodyBones { LeftUpperArm, RightUpperArm, LeftShoulder, RightShoulder, LeftHand, RightHand, LeftFoot, RightFoot }
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
    public enum AvatarIKHint { LeftKnee, RightKnee, LeftElbow, RightElbow }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public bool IsName(string name) => stateName == name;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>
    /// Stand-in for a state of an animator controller: entered while its bool parameter is true, or,
    /// with no parameter, once each time the animator starts; left when the parameter turns false or
    /// after length seconds. Its behaviour gets OnStateMove each frame after the one it was entered
    /// in, then OnStateExit.
    /// </summary>
    [Serializable]
    public class AnimatorState
    {
        public string name;
        public string parameter;
        public float length;
        public StateMachineBehaviour behaviour;
        [NonSerialized] internal bool active, done;
        [NonSerialized] internal float time;
    }

    public class Animator : Behaviour
    {
        /// <summary>The controller's layer names, by index.</summary>
        public string[] layers = { "Base Layer" };
        public AnimatorState[] states = new AnimatorState[0];
        [NonSerialized] int lastStep = -10;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
        readonly Dictionary<AvatarIKGoal, float> ikPositionWeights = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKGoal, float> ikRotationWeights = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKHint, Vector3> hintPositions = new Dictionary<AvatarIKHint, Vector3>();
        readonly Dictionary<AvatarIKHint, float> hintWeights = new Dictionary<AvatarIKHint, float>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        /// <summary>No clip is played, so curve parameters stay 0.</summary>
        public float GetFloat(string name) => 0;

        public int GetLayerIndex(string layerName) => Array.IndexOf(layers, layerName);
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => layerWeights.TryGetValue(layerIndex, out float v) ? v : 0;

        /// <summary>The avatar's bones are the descendants named after them.</summary>
        public Transform GetBoneTransform(HumanBodyBones bone) => Find(transform, bone.ToString());
        static Transform Find(Transform t, string name)
        {
            foreach (Transform child in t.children)
            {
                Transform found = child.name == name ? child : Find(child, name);
                if (found != null) return found;
            }
            return null;
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPositions[goal] = goalPosition;
        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPositions.TryGetValue(goal, out Vector3 v) ? v : Vector3.zero;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => ikRotations[goal] = goalRotation;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ikPositionWeights[goal] = value;
        public float GetIKPositionWeight(AvatarIKGoal goal) => ikPositionWeights.TryGetValue(goal, out float v) ? v : 0;
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => ikRotationWeights[goal] = value;
        public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) => hintPositions[hint] = hintPosition;
        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) => hintWeights[hint] = value;
        /// <summary>The head and body look-at is not recorded.</summary>
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { }
        public void SetLookAtPosition(Vector3 position) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { stateName = states.FirstOrDefault(s => s.active)?.name };

        // Runs the states once a frame while the animator is enabled; starting again after a
        // disabled frame begins every state afresh, as a re-enabled Unity animator does.
        internal void Step(float dt)
        {
            if (lastStep != Time.frameCount - 1)
            {
                foreach (AnimatorState s in states) s.active = s.done = false;
            }
            lastStep = Time.frameCount;
            foreach (AnimatorState s in states)
            {
                var info = new AnimatorStateInfo { stateName = s.name };
                if (s.active)
                {
                    s.behaviour?.OnStateMove(this, info, 0);
                    s.time += dt;
                    if ((s.parameter != null && !GetBool(s.parameter)) || (s.length > 0 && s.time >= s.length))
                    {
                        s.active = false;
                        s.done = true;
                        s.behaviour?.OnStateExit(this, info, 0);
                    }
                }
                else if (s.parameter != null ? GetBool(s.parameter) : !s.done)
                {
                    s.active = true;
                    s.time = 0;
                }
            }
        }
    }
}
