/*
 * Wraps a loaded AssetBundle with a reference count that starts at one; OnUnload unloads the
 * bundle while keeping its loaded objects, then raises unload.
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

		internal void OnUnload()
		{
			m_AssetBundle.Unload(false);

			if (unload != null) unload();
		}

		public LoadedAssetBundle(AssetBundle assetBundle)
		{
			m_AssetBundle = assetBundle;
			m_ReferencedCount = 1;
		}
	}
}
