/*
 * Adds itself to the resource manager's bundle manager list while enabled and removes itself when
 * disabled. Its loader returns null for every path.
 */
using UnityEngine;
using System.Collections.Generic;

namespace I2.Loc
{
    public class RegisterBundlesManager : MonoBehaviour, IResourceManager_Bundles
    {
        public void OnEnable()
        {
            // The Contains check keeps a second copy of this component out of the list if OnEnable
            // runs again.
            if (!ResourceManager.pInstance.mBundleManagers.Contains(this))
                ResourceManager.pInstance.mBundleManagers.Add(this);
        }

        public void OnDisable()
        {
            ResourceManager.pInstance.mBundleManagers.Remove(this);
        }

        public T LoadFromBundle<T>(string path) where T : Object
        {
            return null;
        }
    }
}
