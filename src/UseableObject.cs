using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// An object that shots turn or grow: its Hitbox faces compute the change, the server takes it and
/// every client applies it.
/// </summary>
public class UseableObject : NetworkBehaviour
{
    public string GetID()
    {
        return GetComponent<NetworkIdentity>().netId.ToString();
    }

    // Unity's networking names the caller of a command CallCmdX.
    public void CallCmdHitReceiveRotate(Munition effect, float power, Vector3 angle)
    {
        CmdHitReceiveRotate(effect, power, angle);
    }

    [Command]
    void CmdHitReceiveRotate(Munition effect, float power, Vector3 angle)
    {
        RpcHitReceiveRotate(angle);
    }

    [ClientRpc]
    void RpcHitReceiveRotate(Vector3 angle)
    {
        transform.Rotate(angle);
    }

    public void CallCmdHitReceiveScale(Munition effect, float power, Vector3 localPosition, Vector3 localScale)
    {
        CmdHitReceiveScale(effect, power, localPosition, localScale);
    }

    [Command]
    void CmdHitReceiveScale(Munition effect, float power, Vector3 localPosition, Vector3 localScale)
    {
        RpcHitReceiveScale(localPosition, localScale);
    }

    [ClientRpc]
    void RpcHitReceiveScale(Vector3 localPosition, Vector3 localScale)
    {
        transform.localPosition = localPosition;
        transform.localScale = localScale;
    }
}
