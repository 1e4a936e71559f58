/// <summary>
/// High level connection state of the client.
/// </summary>
public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}


/// <summary>
/// Options for the authentication mode used when connecting.
/// </summary>
public enum CustomAuthenticationType : byte
{
    Custom = 0, 
    Steam = 1,
    Facebook = 2,

    /// <summary>
    /// The enum is backed by a byte, so None takes 255, the largest value.
    /// </summary>
    None = byte.MaxValue
}
