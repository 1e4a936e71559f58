// Stand-in for PUN's networked-object types: PhotonView, Photon.MonoBehaviour, PhotonStream, PhotonMessageInfo, PhotonPlayer, PhotonTargets, PunRPC.
using System;
using System.Collections.Generic;

namespace Photon
{
    /// <summary>A script that reaches its object's PhotonView.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

/// <summary>Makes an object networked: its id is the same on every client in the room. A scene view
/// (owner 0) belongs to the master client; an instantiated one to the player who made it.</summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    internal int ownerId;
    public object[] instantiationData;

    public bool isMine => ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.localId;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters) =>
        PhotonNetwork.RPC(this, methodName, target, false, parameters);
}

public enum PhotonTargets { All, Others, AllBuffered, OthersBuffered }

/// <summary>Marks a method that RPC may call by name.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

/// <summary>The values an owner's OnPhotonSerializeView writes and the other players' read, in order.</summary>
public class PhotonStream
{
    internal readonly List<object> values;
    int next;
    internal PhotonStream(bool write, List<object> values) { isWriting = write; this.values = values; }

    public bool isWriting { get; }
    public void SendNext(object value) => values.Add(value);
    public object ReceiveNext() => next < values.Count ? values[next++] : null;
}

/// <summary>Passed along with OnPhotonInstantiate and OnPhotonSerializeView.</summary>
public class PhotonMessageInfo { }

/// <summary>A player in a room (only named by the callback interface).</summary>
public class PhotonPlayer { }
