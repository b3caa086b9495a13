/*
 * Shows and hides the settings canvas and switches the cursor along with it: when paused the
 * cursor is free and visible, and when resumed it is locked and hidden. Wakeful must run first to
 * fetch the canvas.
 */
using UnityEngine;
public class Settings : Extension
{
    public Canvas menu;

    public override void Wakeful()
    {
        // InputManager reads menu.enabled to decide whether Pause or Resume comes next.
        menu = GetComponent<Canvas>();
    }

    public override void Init()
    {

    }

    public override void Tick()
    {
       
    }

    public void Resume()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        menu.enabled = false;
    }

    public void Pause()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        menu.enabled = true;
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
