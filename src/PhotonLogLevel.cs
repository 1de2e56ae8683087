/// \ingroup publicApi
public enum PhotonLogLevel
{
    /// <summary>
    /// ErrorsOnly is 0, and the later levels follow implicitly as 1 and 2.
    /// </summary>
    ErrorsOnly,

    Informational,

    Full,
}
