/*
 * Vuforia calls this factory to attach its concrete behaviours to game objects. Each Add method
 * calls AddComponent with the concrete subclass on the object it is given, and returns the result
 * typed as the matching abstract base, so callers keep working against the abstract types. No
 * state is kept between calls, and nothing checks for a component that is already there, so
 * calling the same method twice on one object adds two components. CreateVuforiaConfiguration
 * instead builds a new in-memory ScriptableObject instance of VuforiaConfiguration.
 */
namespace Vuforia
{
    /// <summary>
    /// This constructs MonoBehaviour components, which are added to the given game object.
    /// Many components can be added to one game object.
    /// </summary>
    public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory
    {
        #region PUBLIC_METHODS

        /// <summary>
        /// The returned component is the one just added, not any behaviour of the same kind that
        /// was already on the object.
        /// </summary>
        public MaskOutAbstractBehaviour AddMaskOutBehaviour(UnityEngine.GameObject gameObject)
        {
            return gameObject.AddComponent<MaskOutBehaviour>();
        }

        public VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(UnityEngine.GameObject gameObject)
        {
            return gameObject.AddComponent<VirtualButtonBehaviour>();
        }

        public TurnOffAbstractBehaviour AddTurnOffBehaviour(UnityEngine.GameObject gameObject)
        {
            return gameObject.AddComponent<TurnOffBehaviour>();
        }

        public ImageTargetAbstractBehaviour AddImageTargetBehaviour(UnityEngine.GameObject gameObject)
        {
            return gameObject.AddComponent<ImageTargetBehaviour>();
        }

        public MultiTargetAbstractBehaviour AddMultiTargetBehaviour(UnityEngine.GameObject gameObject)
        {
            return gameObject.AddComponent<MultiTargetBehaviour>();
        }

        public CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(UnityEngine.GameObject gameObject)
        {
            return gameObject.AddComponent<CylinderTargetBehaviour>();
        }

        public WordAbstractBehaviour AddWordBehaviour(UnityEngine.GameObject gameObject)
        {
            return gameObject.AddComponent<WordBehaviour>();
        }

        public TextRecoAbstractBehaviour AddTextRecoBehaviour(UnityEngine.GameObject gameObject)
        {
            return gameObject.AddComponent<TextRecoBehaviour>();
        }

        public ObjectTargetAbstractBehaviour AddObjectTargetBehaviour(UnityEngine.GameObject gameObject)
        {
            return gameObject.AddComponent<ObjectTargetBehaviour>();
        }

        public VuMarkAbstractBehaviour AddVuMarkBehaviour(UnityEngine.GameObject gameObject)
        {
            return gameObject.AddComponent<VuMarkBehaviour>();
        }

        /// <summary>
        /// Each call returns a new in-memory instance; the factory never looks up or reuses an
        /// existing configuration.
        /// </summary>
        public VuforiaAbstractConfiguration CreateVuforiaConfiguration()
        {
            return UnityEngine.ScriptableObject.CreateInstance<VuforiaConfiguration>();
        }
        #endregion // PUBLIC_METHODS
    }
}
