/*
 * Makes ground tiles begin to fall once game time passes 180. After that, each tick raises a
 * threshold, and every tile whose borderId is at or below it gets a Rigidbody so that physics
 * takes over. Network serialization adds nothing beyond the base class.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class GroundManager : Extension
{
    [HideInInspector]
    public GroundTile groundTile;
    [HideInInspector]
    public int width = 0;
    [HideInInspector]
    public int height = 0;
    [HideInInspector]
    public int depth = 0;
    [HideInInspector]
    public float offSetX = 0f;
    [HideInInspector]
    public float offSetZ = 0f;
    [HideInInspector]
    public List<GroundTile> groundTiles;

    [HideInInspector]
    private float value = 1;

    #region Overrides void
    public override void Wakeful()
    {
        
    }

    public override void Init()
    {
        
    }

    public override void Tick()
    {
        if (GameManager.Get().currentGameTime > 180)
        {
            value += 0.01f;
            // Drops tiles destroyed since the last tick, since Unity's null check treats destroyed
            // objects as null.
            groundTiles = groundTiles.Where(g => g != null).ToList();
            foreach (GroundTile groundTile in groundTiles)
            {
                // For example, a tile with borderId 2.5 gets its Rigidbody when value reaches 2.5,
                // which is 150 ticks after the time limit; the Rigidbody check stops it from
                // getting a second one.
                if(groundTile.borderId <= value && groundTile.GetComponent<Rigidbody>() == null)
                {
                    groundTile.gameObject.AddComponent<Rigidbody>();
                }
            }
        }
    }
    #endregion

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
