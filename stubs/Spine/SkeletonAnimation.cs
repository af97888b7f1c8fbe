// Stand-in for the Spine runtime's Unity component and data asset: SkeletonAnimation builds a skeleton
// and an animation state from its SkeletonDataAsset and plays them with the frame loop; the asset is
// a plain description (animations with durations and timed events, slots, skins) that JsonUtility
// fills from a data file. Nothing is drawn: the mesh holds one coloured quad per slot.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>
    /// What a skeleton holds. A list left empty means any name is known: with no animations listed
    /// each animation lasts one second and has no events; with no slots or skins listed any name is found.
    /// </summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        public List<AnimationInfo> animations = new List<AnimationInfo>();
        public List<string> slots = new List<string>();
        public List<string> skins = new List<string>();

        [NonSerialized] SkeletonData skeletonData;

        /// <summary>Built once, so every skeleton of this asset shares its animation and event objects.</summary>
        public SkeletonData GetSkeletonData(bool quiet) => skeletonData ??= new SkeletonData(this);

        [Serializable]
        public class AnimationInfo
        {
            public string name;
            public float duration = 1f;
            public List<EventKey> events = new List<EventKey>();
        }

        /// <summary>An event fired at a time (seconds) of the animation, with the values it carries.</summary>
        [Serializable]
        public class EventKey
        {
            public string name;
            public float time;
            public int @int;
            public float @float;
            public string @string;
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        /// <summary>The skeleton's data; null gives an open skeleton (see SkeletonDataAsset).</summary>
        public SkeletonDataAsset skeletonDataAsset;

        /// <summary>Plays on unscaled time, so it goes on while the game is paused.</summary>
        public bool unscaledTime;

        Skeleton skeleton;
        AnimationState state;
        MeshFilter meshFilter;
        MeshRenderer meshRenderer;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public AnimationState State
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        /// <summary>The name of the animation playing on track 0, null when none is.</summary>
        public string AnimationName => State.GetCurrent(0)?.Animation.Name;

        public MeshRenderer MeshRenderer
        {
            get
            {
                InitializeMesh();
                return meshRenderer;
            }
        }

        void Awake() => Initialize(false);

        /// <summary>Builds the skeleton and its animation state (again when overwrite is set).</summary>
        public void Initialize(bool overwrite)
        {
            if (skeleton != null && !overwrite)
                return;
            var data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData(null);
            skeleton = new Skeleton(data);
            state = new AnimationState(data);
            InitializeMesh();
        }

        /// <summary>Finds or adds the mesh filter and renderer the skeleton is drawn with.</summary>
        public void InitializeMesh()
        {
            if (meshFilter == null)
                meshFilter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
            if (meshRenderer == null)
                meshRenderer = GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>();
        }

        public void Update() => Update(unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);

        /// <summary>Advances the animations by deltaTime seconds and applies them to the skeleton.</summary>
        public void Update(float deltaTime)
        {
            State.Update(deltaTime);
            state.Apply(skeleton);
        }

        /// <summary>Rebuilds the mesh from the skeleton: a quad per slot in the slot's colour, mirrored by FlipX.</summary>
        public void LateUpdate()
        {
            var slots = Skeleton.Slots.ToArray();
            float x = skeleton.FlipX ? -1f : 1f;
            var vertices = new Vector3[slots.Length * 4];
            var colors = new Color[vertices.Length];
            for (int i = 0; i < slots.Length; i++)
            {
                vertices[i * 4 + 1] = new Vector3(x, 0f, 0f);
                vertices[i * 4 + 2] = new Vector3(x, 1f, 0f);
                vertices[i * 4 + 3] = new Vector3(0f, 1f, 0f);
                for (int j = 0; j < 4; j++)
                    colors[i * 4 + j] = new Color(slots[i].R, slots[i].G, slots[i].B, slots[i].A);
            }
            InitializeMesh();
            meshFilter.mesh.vertices = vertices;
            meshFilter.mesh.colors = colors;
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Slot slot, Color32 color)
        {
            slot.R = color.r / 255f;
            slot.G = color.g / 255f;
            slot.B = color.b / 255f;
            slot.A = color.a / 255f;
        }
    }
}

namespace Spine.Unity.AttachmentTools
{
    /// <summary>Nothing of Spine's attachment tools is called: this namespace only answers a using line.</summary>
    internal static class NamespaceMarker
    {
    }
}
