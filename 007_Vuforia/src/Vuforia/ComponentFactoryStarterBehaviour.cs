using System;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
    public class ComponentFactoryStarterBehaviour : MonoBehaviour
    {
        /// <summary>
        /// This method uses reflection to invoke all methods declared on this type
        /// that are marked with the FactorySetter attribute.
        /// This is intended to be called in the Awake method as we cannot guarantee
        /// that the executation order in Awake will always be the same on a build device.
        /// </summary>
        private void Awake()
        {
            var methods = GetType().GetMethods(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly).ToList();
            methods.AddRange(GetType().GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly));
            foreach (var method in methods)
            {
                foreach (var setterAttribute in method.GetCustomAttributes(true))
                {
                    if (setterAttribute is FactorySetter)
                    {
                        var action = Delegate.CreateDelegate(typeof(System.Action), this, method) as System.Action;
                        if (action != null)
                        {
                            action();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// FactorySetter for the BehaviourComponentFactory
        /// </summary>
        [FactorySetter]
        private void SetBehaviourComponentFactory()
        {
            Debug.Log("Setting BehaviourComponentFactory");
            BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
        }
    }
}
