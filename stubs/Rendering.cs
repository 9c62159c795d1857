// Stand-in for Unity's render volumes (UnityEngine.Rendering and its Universal pipeline): a profile
// holds overrides and their parameters; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class Volume : Behaviour
    {
        public VolumeProfile profile;
    }

    public class VolumeProfile
    {
        readonly List<VolumeComponent> _components = new();

        public T Add<T>() where T : VolumeComponent, new()
        {
            T component = new T();
            _components.Add(component);
            return component;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = _components.Find(c => c is T) as T;
            return component != null;
        }
    }

    public class VolumeComponent { }

    /// <summary>
    /// A float held within its min and max.
    /// </summary>
    public class ClampedFloatParameter
    {
        float _value;

        public float min { get; }
        public float max { get; }
        public float value { get { return _value; } set { _value = System.Math.Clamp(value, min, max); } }

        public ClampedFloatParameter(float value, float min, float max)
        {
            this.min = min;
            this.max = max;
            this.value = value;
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class ColorAdjustments : VolumeComponent
    {
        public ClampedFloatParameter hueShift = new ClampedFloatParameter(0f, -180f, 180f);
    }
}
