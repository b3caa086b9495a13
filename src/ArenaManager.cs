/*
 * Forwards each lifecycle call (Wakeful, Init, Tick) to the ground manager and then the turret
 * manager, always in that order. Its network serialization adds nothing of its own and only defers
 * to the base class.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ArenaManager : Extension
{
    #region Instance

    public GroundManager gM;
    public TurretManager tM;

    public override void Wakeful()
    {
        gM.Wakeful();
        tM.Wakeful();
    }

    public override void Init()
    {
        gM.Init();
        tM.Init();
    }

    public override void Tick()
    {
        gM.Tick();
        tM.Tick();
    }

    #endregion Instance

    #region UNetVersion

    private void UNetVersion() { }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        var dirty = false;
        // Dirty is true only when the base class reports changes, because no fields are written
        // here.
        dirty |= base.OnSerialize(writer, forceAll);
        return dirty;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }

    #endregion UNetVersion
}
