/// <summary>Options for ownership on a PhotonView.</summary>
public enum OwnershipOption
{
    /// <summary>Fixed ownership, which prevents changes of owner.</summary>
    Fixed,

    /// <summary>Ownership can be taken away from the current owner.</summary>
    Takeover,

    /// <summary>Ownership can be requested (as a suggestion) to current owner who may ignore it or has to honor it.</summary>
    Request
}
