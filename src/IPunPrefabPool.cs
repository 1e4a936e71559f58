using UnityEngine;

/// <summary>
/// Defines the methods that PUN uses when it needs "prefabs" for PhotonNetwork.Instantiate and when these "prefabs" should be destroyed.
/// </summary>
/// <remarks>
/// Implement this interface and assign an instance to PhotonNetwork.PrefabPool.
/// </remarks>
public interface IPunPrefabPool
{
    /// <summary>Called to get an instance of a prefab. Must return valid GameObject with PhotonView.</summary>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    /// <summary>Called to destroy (pool) a GameObject. Must be an instance of a prefab.</summary>
    void Destroy(GameObject gameObject);
}
