// Stand-in for the Unity engine's particle effects, trails and gradients. Nothing is drawn:
// a particle system keeps its settings and knows whether it is still playing (a looping one until
// stopped, another for its duration plus its particles' lifetime).
using System;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] MainModule.Data mainData = new MainModule.Data();
        [SerializeField] VelocityOverLifetimeModule.Data velocityData = new VelocityOverLifetimeModule.Data();
        bool playing;
        float playStart;

        public MainModule main => new MainModule(mainData);

        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(velocityData);

        /// <summary>
        /// In Unity, a non-looping system counts as playing until its last live particle dies. Here
        /// nothing is emitted, so the end is computed: duration plus the constant maximum of
        /// startLifetime. Example: duration 1 and a start lifetime of 0.5 give false from 1.5
        /// seconds after Play. A looping system stays true until Stop.
        /// </summary>
        public bool isPlaying => playing && (mainData.loop || Time.time - playStart < mainData.duration + mainData.startLifetime.constantMax);

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            foreach (var system in Systems(withChildren))
            {
                system.playing = true;
                system.playStart = Time.time;
            }
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren)
        {
            foreach (var system in Systems(withChildren))
                system.playing = false;
        }

        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        [Serializable]
        public struct MinMaxCurve
        {
            public float constantMin, constantMax, curveMultiplier;

            public MinMaxCurve(float constant)
            {
                constantMin = constantMax = constant;
                curveMultiplier = 1f;
            }

            public float constant
            {
                get { return constantMax; }
                set { constantMin = constantMax = value; }
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MainModule
        {
            [Serializable]
            internal class Data
            {
                public float duration = 1f;
                public bool loop;
                public MinMaxCurve startLifetime = 1f, startSpeed = 1f, startSize = 1f, gravityModifier = 0f;
            }

            readonly Data data;

            internal MainModule(Data data) { this.data = data; }

            public float duration { get { return data.duration; } set { data.duration = value; } }
            public bool loop { get { return data.loop; } set { data.loop = value; } }
            public MinMaxCurve startLifetime { get { return data.startLifetime; } set { data.startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return data.startSpeed; } set { data.startSpeed = value; } }
            public MinMaxCurve startSize { get { return data.startSize; } set { data.startSize = value; } }
            public MinMaxCurve gravityModifier { get { return data.gravityModifier; } set { data.gravityModifier = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            [Serializable]
            internal class Data
            {
                public MinMaxCurve x, y, z;
            }

            readonly Data data;

            internal VelocityOverLifetimeModule(Data data) { this.data = data; }

            public MinMaxCurve x { get { return data.x; } set { data.x = value; } }
            public MinMaxCurve y { get { return data.y; } set { data.y = value; } }
            public MinMaxCurve z { get { return data.z; } set { data.z = value; } }
        }
    }

    public class TrailRenderer : Renderer
    {
        [field: SerializeField] public float startWidth { get; set; } = 1f;
        [field: SerializeField] public float endWidth { get; set; } = 1f;
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    /// <summary>Colour and alpha blended linearly between their keys; white with no keys.</summary>
    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];

        public Color Evaluate(float time)
        {
            var color = colorKeys.Length == 0 ? Color.white
                : Sample(colorKeys.Select(k => (k.time, k.color)).ToArray(), time, Color.Lerp);
            color.a = alphaKeys.Length == 0 ? 1f
                : Sample(alphaKeys.Select(k => (k.time, k.alpha)).ToArray(), time, Mathf.Lerp);
            return color;
        }

        static T Sample<T>((float time, T value)[] keys, float time, Func<T, T, float, T> lerp)
        {
            var sorted = keys.OrderBy(k => k.time).ToArray();
            if (time <= sorted[0].time)
                return sorted[0].value;
            for (int i = 1; i < sorted.Length; i++)
                if (time <= sorted[i].time)
                    return lerp(sorted[i - 1].value, sorted[i].value, Mathf.InverseLerp(sorted[i - 1].time, sorted[i].time, time));
            return sorted[sorted.Length - 1].value;
        }
    }
}
