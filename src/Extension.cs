/*
 * A NetworkBehaviour base class with empty overridable lifecycle hooks and a toolbox of helpers:
 * numeric stepping, sine waves and range wrapping, input lookup, geometry, nearest-object search
 * by tag, and list editing. Button, ButtonDown, ButtonUp and Axis resolve an option through the
 * tables in InputManager.Get(), trying the keyboard mapping before the gamepad one. The list
 * helpers build a new list and clear the one passed in, so callers must keep the returned list.
 * WakefulList, InitList and TickList call the hooks on each element and drop null entries through
 * RemoveEntrance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Subclasses override the hooks below; the base versions do nothing, so calling them on a plain
/// Extension is harmless.
/// </summary>
public class Extension : NetworkBehaviour
{
    public virtual void Wakeful(){}

    public virtual void Init(){}

    public virtual void Tick () { }

    public virtual void FixedTick(){}

    /*
     * MATH
     */

    // A type of the approaching of value to putten value
    public int Approach(int a, int b, int amount)
    {
        if (a < b)
        {
            a += amount;
            if (a > b)
            {
                return b;
            }
        }
        else
        {
            a -= amount;
            if (a < b)
            {
                return b;
            }
        }
        return a;
    }
    public float Approach(float a, float b, float amount)
    {
        if (a < b)
        {
            a += amount;
            if (a > b)
            {
                return b;
            }
        }
        else
        {
            a -= amount;
            if (a < b)
            {
                return b;
            }
        }
        return a;
    }

    // A type of waving wawe between first and last value
    public int Wave(int from, int to, int duration, int offset)
    {
        float range = ((to - from) * 0.5f);
        // GameManager.current_time is scaled by 0.001 before it is compared with duration.
        return Mathf.RoundToInt(from + range + Mathf.Sin(((GameManager.current_time * 0.001f + duration * offset) / duration) * (Mathf.PI * 2)) * range);
    }

    public float Wave(float from, float to, float duration, float offset)
    {
        float range = ((to - from) * 0.5f);
        return (from + range + Mathf.Sin(((GameManager.current_time * 0.001f + duration * offset) / duration) * (Mathf.PI * 2)) * range);
    }

    public int Wave(int from, int to, int duration, int offset, int time)
    {
        float range = ((to - from) * 0.5f);
        // The sum is an int, so the cast to float keeps the division from truncating to whole
        // cycles.
        return Mathf.RoundToInt(from + range + Mathf.Sin(((time + duration * offset) / (float)duration) * (Mathf.PI * 2)) * range);
    }

    public float Wave(float from, float to, float duration, float offset, float time)
    {
        float range = ((to - from) * 0.5f);
        return (from + range + Mathf.Sin(((time + duration * offset) / duration) * (Mathf.PI * 2)) * range);
    }

    /// <summary>
    /// Wraps value into the inclusive range min..max, whose span is max - min + 1. For example,
    /// Wrap(12, 0, 9) steps 12 by -10 to 2, and Wrap(-1, 0, 9) steps it by +10 to 9.
    /// </summary>
    public int Wrap(int value, int min, int max)
    {

        if (value % 1 == 0)
        {
            while (value > max || value < min)
            {
                if (value > max)
                {
                    value += (min - max - 1);
                }
                else if (value < min)
                {
                    value += (max - min + 1);
                }
            }
        }
        else
        {
            int old = (value + 1);
            while (value != old)
            {
                old = value;
                if (value < min)
                {
                    value = max - (min - value);
                }
                else if (value > max)
                {
                    value = min + (value - max);
                }
            }
        }

        return value;
    }

    /// <summary>
    /// Whole-number values wrap like the int overload, so Wrap(5f, 0f, 3f) gives 1. Fractional
    /// values are shifted by the distance past the bound instead, repeating until the value stops
    /// changing: Wrap(1.5f, 0f, 1f) gives 0.5 and Wrap(-0.5f, 0f, 1f) gives 0.5.
    /// </summary>
    public float Wrap(float value, float min, float max)
    {

        if (value % 1 == 0)
        {
            while (value > max || value < min)
            {
                if (value > max)
                {
                    value += (min - max - 1);
                }
                else if (value < min)
                {
                    value += (max - min + 1);
                }
            }
        }
        else
        {
            float old = (value + 1);
            while (value != old)
            {
                old = value;
                if (value < min)
                {
                    value = max - (min - value);
                }
                else if (value > max)
                {
                    value = min + (value - max);
                }
            }
        }

        return value;
    }

    /// <summary>
    /// Wraps each component on its own with the float overload, all with the same bounds.
    /// </summary>
    public Vector3 Wrap(Vector3 v,float min,float max)
    {
        v.x = Wrap(v.x, min, max);
        v.y = Wrap(v.y, min, max);
        v.z = Wrap(v.z, min, max);
        return v;
    }

    /// <summary>
    /// c is a percentage: Chance(25) is true about a quarter of the time, c of 0 or less never
    /// passes, and c above 100 always passes.
    /// </summary>
    public bool Chance(float c) { return c > UnityEngine.Random.value * 100f; }

    /*
     * CONTROL
     */

    //Buttons
    public bool Button(ButtonOptions i)
    {
        if (i == ButtonOptions.None)
        {
            return false;
        }

        // Keyboard checks
        KeyCode key = GetKeyCodeByName(i);
        if (key != KeyCode.None)
        {
            return Input.GetKey(key);
        }

        // Gamepad checks
        GamepadCode code = GetGamepadCodeByName(i);
        if (code != GamepadCode.None)
        {
            // The gamepad code's enum name is used as the name of a Unity input button.
            return Input.GetButton(code.ToString());
        }

        // Other default situations
        return false;
    }
    
    public bool ButtonDown(ButtonOptions i)
    {
        if (i == ButtonOptions.None)
        {
            return false;
        }

        // Keyboard checks
        KeyCode key = GetKeyCodeByName(i);
        if (key != KeyCode.None)
        {
            return Input.GetKeyDown(key);
        }

        // Gamepad checks
        GamepadCode code = GetGamepadCodeByName(i);
        if (code != GamepadCode.None)
        {
            return Input.GetButtonDown(code.ToString());
        }

        // Other default situations
        return false;
    }

    public bool ButtonUp(ButtonOptions i)
    {
        if (i == ButtonOptions.None)
        {
            return false;
        }

        // Keyboard checks
        KeyCode key = GetKeyCodeByName(i);
        if (key != KeyCode.None)
        {
            return Input.GetKeyUp(key);
        }

        // Gamepad checks
        GamepadCode code = GetGamepadCodeByName(i);
        if (code != GamepadCode.None)
        {
            return Input.GetButtonUp(code.ToString());
        }

        // Other default situations
        return false;
    }
    

    // Получение кнопки с клавиатуры
    public KeyCode GetKeyCodeByName(ButtonOptions i)
    {
        // Returns the key code of the first entry whose name matches; if no entry matches, it
        // returns KeyCode.None, which makes the callers fall through to the gamepad check.
        foreach (var item in InputManager.Get().buttonControls)
        {
            if (item.name == i)
            {
                return item.keyCode;
            }
        }

        return KeyCode.None;
    }

    // Получение кнопки с геймпада
    public GamepadCode GetGamepadCodeByName(ButtonOptions i)
    {
        foreach (var item in InputManager.Get().buttonControls)
        {
            if (item.name == i)
            {
                return item.gamepadCode;
            }
        }

        return GamepadCode.None;
    }

    // Axises
    public float Axis(AxisOptions i)
    {
        if (i == AxisOptions.None)
        {
            return 0;
        }

        // Keyboard checks

        KeyboardAxis key = GetKeyAxisByName(i);
        if (key != KeyboardAxis.None)
        {
            return Input.GetAxis(key.ToString());
        }

        // Gamepad checks
        GamepadAxis code = GetGamepadAxisByName(i);
        if (code != GamepadAxis.None)
        {
            return Input.GetAxis(code.ToString());
        }

        // All unknown cases...
        if (Input.GetAxis(i.ToString()) != 0)
        {
            return Input.GetAxis(i.ToString());
        }

        // Other default situations
        return 0;
    }

    // Получение оси с клавиатуры
    public KeyboardAxis GetKeyAxisByName(AxisOptions i)
    {
        // The first matching entry wins; if there is no entry, None is returned.
        foreach (var item in InputManager.Get().axisControls)
        {
            if (item.name == i)
            {
                return item.keyAxis;
            }
        }

        return KeyboardAxis.None;
    }

    // Получение оси с геймпада
    public GamepadAxis GetGamepadAxisByName(AxisOptions i)
    {
        foreach (var item in InputManager.Get().axisControls)
        {
            if (item.name == i)
            {
                return item.gamepadAxis;
            }
        }

        return GamepadAxis.None;
    }


    /*
     * OTHER
     */

    // Геометрия
    public bool InCircle(float x, float y,float radius)
    {
        // Tests the distance of (x, y) from the origin, so a point exactly on the radius counts as
        // inside; OutCircle is the exact complement.
        return (radius >= Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2)));
    }

    public bool OutCircle(float x, float y, float radius)
    {
        return (radius < Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2)));
    }
    

    // A type of the finding a closest object to transform on x,y,z in managed tag
    public Transform FindClosestTargetByTag(string str, Transform from = null)
    {
        // With no reference transform, the search measures from this object's own transform.
        if(from == null)
        {
            from = transform;
        }

        List<Transform> trans = GameObject.FindGameObjectsWithTag(str).ToList().Select(t => t.GetComponent<Transform>()).ToList();
        Transform tMin = null;
        float minDist = Mathf.Infinity;
        Vector3 currentPos = from.position;
        foreach (Transform t in trans)
        {
            // Squared distances keep the same order as real distances, so no square root is
            // needed; on a tie the first object found is kept, and if no object has the tag the
            // result is null.
            float dist = (t.transform.position - currentPos).sqrMagnitude;
            if (dist < minDist)
            {
                tMin = t;
                minDist = dist;
            }
        }
        return tMin;
    }

    // A type for working with lists

    public List<T> RemoveFirst<T>(List<T> oldL)
    {
        List<T> newL = new List<T>();
        for (int i = 0; i < oldL.Count; i++)
        {
            if (i == 0)
            {
                continue;
            }
            else
            {
                newL.Add(oldL[i]);
            }
        }
        // Anything else holding the old list now sees it empty.
        oldL.Clear(); // Clear old list
        return newL; // Return new list :)
    }

    public List<T> RemoveLast<T>(List<T> oldL)
    {
        List<T> newL = new List<T>();
        for (int i = 0; i < oldL.Count; i++)
        {
            if (i == oldL.Count - 1)
            {
                continue;
            }
            else
            {
                newL.Add(oldL[i]);
            }
        }
        oldL.Clear(); // Clear old list
        return newL; // Return new list :)
    }

    public List<T> RemoveValue<T>(List<T> oldL, T value)
    {
        List<T> newL = new List<T>();
        for (int i = 0; i < oldL.Count; i++)
        {
            if (oldL[i].Equals(value))
            {
                continue;
            }
            else
            {
                newL.Add(oldL[i]);
            }
        }
        oldL.Clear(); // Clear old list
        return newL; // Return new list :)
    }

    /// <summary>
    /// Drops only the element at index j; a j outside the list copies every element.
    /// </summary>
    public List<T> RemoveEntrance<T>(List<T> oldL, int j)
    {
        List<T> newL = new List<T>();
        for (int i = 0; i < oldL.Count; i++)
        {
            if (i == j)
            {
                continue;
            }
            else
            {
                newL.Add(oldL[i]);
            }
        }
        oldL.Clear(); // Clear old list
        return newL; // Return new list :)
    }

    public List<T> ClearNull<T>(List<T> oldL)
    {
        List<T> newL = new List<T>();
        for (int i = 0; i < oldL.Count; i++)
        {
            // The Equals(null) test also drops objects that report equality with null, such as
            // destroyed Unity objects, which a plain reference comparison would keep.
            if (oldL[i] == null || oldL[i].Equals(null))
            {
                continue;
            }
            else
            {
                newL.Add(oldL[i]);
            }
        }
        oldL.Clear(); // Clear old list
        return newL; // Return new list :)
    }


    // List Wakeful/Init/Tick

    public List<T> WakefulList<T>(List<T> l) where T : Extension
    {
        for (int i = 0; i < l.Count; i++)
        {
            if (l[i] == null)
            {
                // Clear null values
                l = RemoveEntrance<T>(l, i);
                // Stepping back visits the element that shifted into slot i; for [A, null, B], the
                // null at 1 is removed and B, now at 1, is still called.
                i--;
            }
            else
            {
                l[i].Wakeful(); // Wakeful value
            }
        }
        return l;
    }

    public List<T> InitList<T>(List<T> l) where T : Extension
    {
        for (int i = 0; i < l.Count; i++)
        {
            if (l[i] == null)
            {
                // Clear null values
                l = RemoveEntrance<T>(l, i);
                i--;
            }
            else
            {
                l[i].Init(); // Init value
            }
        }
        return l;

    }

    public List<T> TickList<T>(List<T> l) where T : Extension
    {

        for (int i = 0; i < l.Count; i++)
        {
            if (l[i] == null)
            {
                // Clear null values
                l = RemoveEntrance<T>(l, i);
                i--;
            }
            else
            {
                l[i].Tick(); // Tick value
            }
        }

        return l;
    }

    // Other
    public Vector3 Abs(Vector3 v)
    {
        v = new Vector3(Mathf.Abs(v.x),Mathf.Abs(v.y),Mathf.Abs(v.z));
        return v;
    }

    /// <summary>
    /// Zeroes every component of target along which normal is non-zero, e.g. target (3, 4, 5) with
    /// normal (0, 1, 0) gives (3, 0, 5).
    /// </summary>
    public Vector3 SetNormalPartNull(Vector3 target,Vector3 normal)
    {
        if(normal.x != 0)
        {
            target.x = 0;
        }
        if (normal.y != 0)
        {
            target.y = 0;
        }
        if (normal.z != 0)
        {
            target.z = 0;
        }

        return target;
    }

    /// <summary>
    /// Keeps only the component with the largest magnitude, with its sign, e.g. (-7, 2, 3) gives
    /// (-7, 0, 0); ties go to x, then y, then z.
    /// </summary>
    public Vector3 HighestValueOfVector(Vector3 v)
    {
        Vector3 absVector = Abs(v);

        float max = Mathf.Max(absVector.x, absVector.y, absVector.z);

        if (absVector.x == max)
        {
            return new Vector3(v.x,0,0);
        }
        else if (absVector.y==max)
        {
            return new Vector3(0, v.y, 0);
        }
        else if (absVector.z == max)
        {
            return new Vector3(0, 0, v.z);
        }
        else
        {
            return Vector3.zero;
        }
    }
}
