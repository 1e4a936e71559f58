/// <summary>
/// Defines the OnPhotonSerializeView callback. Implement this interface for observed monobehaviours to serialize and deserialize incoming updates.
/// </summary>
/// <remarks>
/// This callback is not very common and therefore not included as method in the IPunCallbacks interface.
/// Either use IPunObservable as fixed interface or use a PunBehaviour as base and implement this in your script.
/// </remarks>
public interface IPunObservable
{
    /// <summary>
    /// Called by PUN several times per second, so that your script can write and read synchronization data for the PhotonView.
    /// </summary>
    /// <remarks>
    /// This method will be called in scripts that are assigned as Observed component of a PhotonView.<br/>
    /// PhotonNetwork.sendRateOnSerialize affects how often this method is called.<br/>
    /// PhotonNetwork.sendInterval affects how often packages are sent by this client.
    ///
    /// Implementing this method, you can customize which data a PhotonView regularly synchronizes.
    /// Your code defines what is being sent (content) and how your data is used by receiving clients.
    ///
    /// Unlike other callbacks, OnPhotonSerializeView only gets called when it is assigned
    /// to a PhotonView as PhotonView.observed script.
    ///
    /// To make use of this method, the PhotonStream is essential. It will be in "writing" mode" on the
    /// client that controls a PhotonView and "reading mode" on the remote clients that receive updates.<br/>
    /// Use stream.isWriting and stream.isReading to determine what mode the stream is in. 
    /// 
    /// On the "controlling" client the stream is  in "write" mode, so you "fill" it with
    /// your data. On the receiving side, stream is in "read" mode and you can fetch values
    /// ("pick up") to use them locally.
    ///
    /// Components of a GameObject can be observed by its PhotonView and will be serialized
    /// if you add them to the PhotonViews ObservedComponents list.
    ///
    /// With each stream.SendNext(myValue) you store/send a value.
    /// It doesn't matter what that value comes from or how exactly it's processed a bit later. It matters
    /// in what ORDER you send it. The other clients read the data in the same order as it was put in.
    /// </remarks>
    /// <param name="stream">The stream that is used to write and read synchronization data.</param>
    /// <param name="info">Contains information about the sender (and when the message was sent).</param>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
