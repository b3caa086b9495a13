/*
 * Turns a munition hit on one face of an object into a command on its UseableObject, reading that
 * object's current transform to build the arguments. Rotation hits double the power and turn
 * rotDir into a signed vector on one axis. Scale hits change the size along the axis picked by
 * oppositeDir and shift localPosition by half that change along the same axis. A scale hit is
 * dropped when the new size on that axis would be zero or less. Munitions other than Rotation and
 * Scale do nothing.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Hitbox : Extension
{
    #region Instance

    /// <summary>
    /// Every hit is relayed through this object's command methods, and its transform supplies the
    /// current scale and position, so it must be assigned before any hit arrives.
    /// </summary>
    public UseableObject uObj;
    /// <summary>
    /// Sets the axis and sign of the rotation vector for Rotation hits.
    /// </summary>
    public Direction rotDir;
    /// <summary>
    /// Sets the scaled axis and the direction the position shifts for Scale hits.
    /// </summary>
    public Direction oppositeDir;

    /// <summary>
    /// Under Scale, power may be negative, which shrinks the object.
    /// </summary>
    public void OnHitReceive(Munition effect, float power)
    {
        if (effect == Munition.Rotation)
        {
            // The doubling happens before the switch, so both the power argument and the vector
            // carry it. A hit of 3 sends power 6 and, for Forward, the vector (6, 0, 0).
            power *= 2F;
            // Forward and Backward use x, Up and Down use y, and Left and Right use z, with Left
            // positive and Right negative. A rotDir outside these six sends nothing.
            switch (rotDir)
            {
                case Direction.Forward:
                    uObj.CallCmdHitReceiveRotate(effect, power, new Vector3(power, 0, 0));
                    break;

                case Direction.Backward:
                    uObj.CallCmdHitReceiveRotate(effect, power, new Vector3(-power, 0, 0));
                    break;

                case Direction.Up:
                    uObj.CallCmdHitReceiveRotate(effect, power, new Vector3(0, power, 0));
                    break;

                case Direction.Down:
                    uObj.CallCmdHitReceiveRotate(effect, power, new Vector3(0, -power, 0));
                    break;

                case Direction.Left:
                    uObj.CallCmdHitReceiveRotate(effect, power, new Vector3(0, 0, power));
                    break;

                case Direction.Right:
                    uObj.CallCmdHitReceiveRotate(effect, power, new Vector3(0, 0, -power));
                    break;
            }
        }

        if (effect == Munition.Scale)
        {
            // Each case builds the new scale and position from the same current transform and
            // sends them in one command, so they stay consistent.
            switch (oppositeDir)
            {
                case Direction.Forward:
                    // With localScale.x at 2, a power of -3 gives -1 and nothing is sent. A power
                    // of 1 gives scale 3 and moves x by -0.5.
                    if (uObj.transform.localScale.x + power > 0)
                    {
                        var localScale = new Vector3(
                            uObj.transform.localScale.x + power,
                            uObj.transform.localScale.y,
                            uObj.transform.localScale.z);
                        // Moving opposite to the growth by half of it keeps the +x face in place,
                        // provided the mesh is centred and its size matches its scale.
                        var localPosition = new Vector3(
                            uObj.transform.localPosition.x - power / 2,
                            uObj.transform.localPosition.y,
                            uObj.transform.localPosition.z);
                        uObj.CallCmdHitReceiveScale(effect, power, localPosition, localScale);
                    }

                    break;

                case Direction.Backward:
                    if (uObj.transform.localScale.x + power > 0)
                    {
                        var localScale = new Vector3(
                            uObj.transform.localScale.x + power,
                            uObj.transform.localScale.y,
                            uObj.transform.localScale.z);
                        // The shift has the opposite sign here, so the -x face stays where it was.
                        var localPosition = new Vector3(
                            uObj.transform.localPosition.x + power / 2,
                            uObj.transform.localPosition.y,
                            uObj.transform.localPosition.z);
                        uObj.CallCmdHitReceiveScale(effect, power, localPosition, localScale);
                    }

                    break;

                case Direction.Up:
                    if (uObj.transform.localScale.y + power > 0)
                    {
                        var localScale = new Vector3(
                            uObj.transform.localScale.x,
                            uObj.transform.localScale.y + power,
                            uObj.transform.localScale.z);
                        // Up moves y by +power/2, and Down below moves it by -power/2.
                        var localPosition = new Vector3(
                            uObj.transform.localPosition.x,
                            uObj.transform.localPosition.y + power / 2,
                            uObj.transform.localPosition.z);
                        uObj.CallCmdHitReceiveScale(effect, power, localPosition, localScale);
                    }

                    break;

                case Direction.Down:
                    if (uObj.transform.localScale.y + power > 0)
                    {
                        var localScale = new Vector3(
                            uObj.transform.localScale.x,
                            uObj.transform.localScale.y + power,
                            uObj.transform.localScale.z);
                        var localPosition = new Vector3(
                            uObj.transform.localPosition.x,
                            uObj.transform.localPosition.y - power / 2,
                            uObj.transform.localPosition.z);
                        uObj.CallCmdHitReceiveScale(effect, power, localPosition, localScale);
                    }

                    break;

                case Direction.Left:
                    if (uObj.transform.localScale.z + power > 0)
                    {
                        var localScale = new Vector3(
                            uObj.transform.localScale.x,
                            uObj.transform.localScale.y,
                            uObj.transform.localScale.z + power);
                        // Left moves z by -power/2, and Right below moves it by +power/2.
                        var localPosition = new Vector3(
                            uObj.transform.localPosition.x,
                            uObj.transform.localPosition.y,
                            uObj.transform.localPosition.z - power / 2);
                        uObj.CallCmdHitReceiveScale(effect, power, localPosition, localScale);
                    }

                    break;

                case Direction.Right:
                    if (uObj.transform.localScale.z + power > 0)
                    {
                        var localScale = new Vector3(
                            uObj.transform.localScale.x,
                            uObj.transform.localScale.y,
                            uObj.transform.localScale.z + power);
                        var localPosition = new Vector3(
                            uObj.transform.localPosition.x,
                            uObj.transform.localPosition.y,
                            uObj.transform.localPosition.z + power / 2);
                        uObj.CallCmdHitReceiveScale(effect, power, localPosition, localScale);
                    }

                    break;
            }
        }
    }

    #endregion Instance

    #region UNetVersion

    private void UNetVersion() { }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        var dirty = false;
        // No fields are written here, so dirty simply reflects the base class.
        dirty |= base.OnSerialize(writer, forceAll);
        return dirty;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }

    #endregion UNetVersion
}
