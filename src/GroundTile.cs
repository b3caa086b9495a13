/*
 * Adds a random fraction to each tile's set borderId and shades the tile gray by that number, so
 * lighter tiles are the ones GroundManager drops later.
 */
using UnityEngine;

public class GroundTile : Extension
{
    public float borderId;

    public void Start()
    {
        borderId += Random.Range(0f, 1f);
        float h;
        float s;
        float v;
        Color.RGBToHSV(GetComponent<MeshRenderer>().material.color, out h, out s, out v);
        // Saturation 0 gives gray, and brightness is borderId/20; a borderId of 10.4 gives 0.52.
        GetComponent<MeshRenderer>().material.color = Color.HSVToRGB(0, 0, (borderId) / 20);
    }

    #region UNET
    void UNetVersion() { }

    public override bool OnSerialize(UnityEngine.Networking.NetworkWriter writer, bool forceAll)
    {
        var dirty = false;

        var baseDirty = base.OnSerialize(writer, forceAll);

        return dirty || baseDirty;
    }

    public override void OnDeserialize(UnityEngine.Networking.NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
    #endregion
}
