using UnityEngine;

/// <summary>
/// Defines an interface for pooling of instances that PUN instantiates with PhotonNetwork.Instantiate and .InstantiateSceneObject.
/// </summary>
/// <remarks>
/// This is an advanced feature.
///
/// A pool that implements this interface and gets assigned to PhotonNetwork.PrefabPool will be responsible to instantiate
/// and destroy those network objects. The pool needs to be aware of enabling and disabling of the resulting GameObjects,
/// which is done by the game code as well as PUN internally.
///
/// The original Instantiate and Destroy behaviour instantiates all network instances by loading the required resources.
/// Any destroy call will destroy a GameObject and its PhotonView.
///
/// The IPunPrefabPool implementation should also make sure to be a fast replacement for the instantiation and destroyal of
/// networked objects.
/// </remarks>
/// \ingroup publicApi
public interface IPunPrefabPool
{
    /// <summary>A pool needs to provide an instance that is inactive but similar to a prefab.</summary>
    /// <param name="prefabId">The id of the requested prefab (e.g. name of an asset or Resources path).</param>
    /// <param name="position">Position to use for the instance.</param>
    /// <param name="rotation">Rotation to use for the instance.</param>
    /// <returns>An inactive instance, similar to the requested prefab (usually including any PhotonViews).</returns>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    /// <summary>Called to destroy</summary>
    /// <param name="gameObject">The instance to destroy.</param>
    void Destroy(GameObject gameObject);
}
