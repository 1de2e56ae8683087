#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>Options for optimized writing of rigidbody values via PhotonStream.SendNext() (which is usually done in OnPhotonSerializeView()).</summary>
public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All
}

/// <summary>Options for optimized writing of transform values via PhotonStream.SendNext().</summary>
public enum OnSerializeTransform
{
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All
}
