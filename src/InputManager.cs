/*
 * Holds the keyboard and gamepad bindings, loads saved bindings into them and into the key menu's
 * rows, and toggles the pause menu. Wakeful must run before Init: it records the inspector's keys
 * as defaults, collects the KeyBinding rows under the menu's content folder and wakes Settings and
 * InputMenu. Init then fills each row and binding from PlayerPrefs and initialises both of them.
 * Tick toggles pause each frame but ticks the menus only while the game is paused.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

[System.Serializable]
public class ButtonControl
{
    public ButtonOptions name;
    public KeyCode keyCode;
    public GamepadCode gamepadCode;
}

[System.Serializable]
public class AxisControl
{
    public AxisOptions name;
    public KeyboardAxis keyAxis;
    public GamepadAxis gamepadAxis;
}


public class InputManager : Extension
{
    private static InputManager inst;

    [SerializeField]
    public List<ButtonControl> buttonControls = new List<ButtonControl>();

    [SerializeField]
    public List<AxisControl> axisControls = new List<AxisControl>();

    /// <summary>
    /// Lazily finds or creates the single instance; a created object survives scene loads only in
    /// play mode.
    /// </summary>
    public static InputManager Get()
    {
        if (inst == null)
        {
            inst = FindObjectOfType<InputManager>();
            if (inst == null)
            {
                GameObject go = new GameObject("GameManager");
                if (Application.isPlaying)
                {
                    DontDestroyOnLoad(go);
                }
                inst = go.AddComponent<InputManager>();
            }
        }

        return inst;
    }

    [HideInInspector]
    public List<KeyBinding> keys = new List<KeyBinding>();

    private InputMenu menu;
    private Settings set;

    // The inspector's keys, kept before any stored or rebound key replaces them.
    private List<KeyCode> defaultKeys;

    public override void Wakeful()
    {
        set = FindObjectOfType<Settings>();
        defaultKeys = buttonControls.Select(b => b.keyCode).ToList();
        menu = FindObjectOfType<InputMenu>();
        // Rows are matched to buttonControls by position, so their order must follow that list.
        keys = menu.contentFolder.gameObject.GetComponentsInChildren<KeyBinding>().ToList();
        set.Wakeful();
        menu.Wakeful();
    }

    public override void Init()
    {
        int i = 0;
        foreach (KeyBinding key in keys)
        {
            // Each key is stored under the control's name, with the inspector key as the fallback;
            // gamepad codes are stored under the name plus Gamepad.
            key.keyCode.text = PlayerPrefs.GetString(buttonControls[i].name.ToString(), defaultKeys[i].ToString());
            // Enum.Parse throws if the stored text is not a KeyCode name.
            buttonControls[i].keyCode = (KeyCode)System.Enum.Parse(typeof(KeyCode), key.keyCode.text);
            key.controller.text = PlayerPrefs.GetString(buttonControls[i].name.ToString() + "Gamepad", buttonControls[i].gamepadCode.ToString());

            key.buttonKey.GetComponent<Image>().color = menu.normal;
            key.buttonGamepad.GetComponent<Image>().color = menu.normal;
            i++;
        }
        set.Init();
        menu.Init();
    }

    public override void Tick()
    {
        // A pause press calls Resume or Pause, depending on whether the settings canvas is
        // currently shown.
        if (ButtonDown(ButtonOptions.Pause))
        {
            if (set.menu.enabled)
            {
                set.Resume();
            }
            else
            {
                set.Pause();
            }
        }
        if (!GameManager.Get().GameIsPaused)
        {
            return;
        }
        set.Tick();
        menu.Tick();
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
