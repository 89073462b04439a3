/*
 * Wraps a loaded AssetBundle with a reference count that starts at one. OnUnload unloads the
 * bundle while leaving assets already loaded from it alive, then raises the unload event for
 * subscribers.
 */
using System;
using UnityEngine;

namespace AssetBundles
{
    public class LoadedAssetBundle
    {
        public AssetBundle m_AssetBundle;
        public int m_ReferencedCount;

        internal event Action unload;

        public LoadedAssetBundle(AssetBundle assetBundle)
        {
            m_AssetBundle = assetBundle;
            m_ReferencedCount = 1;
        }

        internal void OnUnload()
        {
            m_AssetBundle.Unload(false);
            if (unload != null)
                unload();
        }
    }
}
