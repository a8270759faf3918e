/*
 * A lazily found singleton that asks Unity to unload resource assets nothing references.
 */
using UnityEngine;

public class BatchAssetUnloader : Singleton<BatchAssetUnloader>
{
	public void UnloadUnusedAssets()
	{
		Resources.UnloadUnusedAssets();
	}
}
