// Stand-in for UnityEngine's Renderer (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    // Nothing is drawn: a renderer counts as seen by a camera while it is enabled and its object is active.
    public class Renderer : Component
    {
        private Material materialValue;

        public Renderer()
        {
            enabled = true;
        }

        public bool enabled { get; set; }

        public bool isVisible
        {
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        // The renderer's own material (made on first use, as the art's material is not here).
        public Material material
        {
            get
            {
                if (materialValue == null)
                {
                    materialValue = new Material();
                    materialValue.name = name + " (Instance)";
                }
                return materialValue;
            }
            set { materialValue = value; }
        }

        public int sortingOrder { get; set; }
    }
}
