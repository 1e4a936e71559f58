// Stand-in for the Photon client library's types the scripts name: Hashtable, OperationResponse, GizmoType.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>Photon's property table: keys and values of any type.</summary>
    public class Hashtable : Dictionary<object, object> { }

    /// <summary>A server's answer to an operation (only named by the callback interface).</summary>
    public class OperationResponse { }
}

namespace ExitGames.Client.GUI
{
    public enum GizmoType { WireSphere, Sphere, WireCube, Cube }
}
