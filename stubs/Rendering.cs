// Stands in for the rendering side, kept as state only: Camera (Camera.main), Material and
// ReflectionProbe (RenderProbe counts its renders).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first active camera tagged MainCamera, else the first active camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                    first = first ?? (c.enabled ? c : null);
                }
                return first;
            }
        }
    }

    public class ReflectionProbe : Behaviour
    {
        public int renderCount { get; private set; }

        public int RenderProbe() => ++renderCount;
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public void SetColor(string property, Color value) => colors[property] = value;

        internal override Object CloneRaw()
        {
            Material m = (Material)base.CloneRaw();
            m.colors = new Dictionary<string, Color>(colors);
            return m;
        }
    }
}
