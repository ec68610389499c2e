using UnityEngine;

namespace ElroLin
{
    /// <summary>
    /// The controller at the root of a scene. SceneManager hands it the scene's data through OnSet
    /// when the scene opens, and through OnReset when a cached scene is shown again.
    /// </summary>
    public class SSceneController : MonoBehaviour
    {
        /// <summary>
        /// A cached scene is hidden, not destroyed, when another scene replaces it.
        /// </summary>
        public bool isCache;

        public virtual void Awake()
        {
        }

        public virtual void Start()
        {
        }

        public virtual void OnSet(object data)
        {
        }

        public virtual void OnReset(object data)
        {
        }

        /// <summary>
        /// Closes this scene.
        /// </summary>
        public void OnClickClose()
        {
            SceneManager.Instance.Close(this, null);
        }
    }
}
