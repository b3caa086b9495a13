/*
 * Runs the rebinding screen. Clicking a binding button selects it, and the next key event in OnGUI
 * writes that key to the matching control, to the button label and to PlayerPrefs. Only one button
 * is selected at a time, and it is shown in the selected colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputMenu : Extension
{
    public InputManager inp;
    public Transform contentFolder;
    public Scrollbar scrollbar;
    public KeyBinding keyBindingPreFab;
    /// <summary>
    /// The selected button that is waiting for a key, or null when none is.
    /// </summary>
    GameObject currentKey;

    public Color32 normal = new Color32(39, 171, 249, 255);
    public Color32 selected = new Color32(239, 116, 36, 255);

    public override void Wakeful()
    {
        // Starts the list scrolled to the top.
        scrollbar.value = 1;
    }

    public override void Init()
    {

    }

    public override void Tick()
    {

    }

    void OnGUI()
    {
        if (currentKey != null)
        {
            Event e = Event.current;
            if (e.isKey)
            {
                for (int i = 0; i < inp.buttonControls.Count; i++)
                {
                    // Finds the control to rebind by comparing its current key name with the
                    // button's label.
                    if( inp.buttonControls[i].keyCode.ToString() == currentKey.GetComponentInChildren<Text>().text)
                    {
                        inp.buttonControls[i].keyCode = e.keyCode;
                        currentKey.GetComponentInChildren<Text>().text = e.keyCode.ToString();
                        currentKey.GetComponent<Image>().color = normal;
                        PlayerPrefs.SetString(inp.buttonControls[i].name.ToString(), inp.buttonControls[i].keyCode.ToString());
                    }
                }
                // Any key event ends the selection, even when no control matched the label.
                currentKey.GetComponent<Image>().color = normal;
                currentKey = null;
            }
        }
    }

    public void ChangeKey(GameObject clicked)
    {
        if (currentKey != null)
        {
            currentKey.GetComponent<Image>().color = normal;
        }
        currentKey = clicked;
        currentKey.GetComponent<Image>().color = selected;
    }

    public void ResetPlayerPrefs()
    {
        // Clears every stored preference, not just the bindings; Init then reloads the rows from
        // the inspector defaults.
        PlayerPrefs.DeleteAll();
        inp.Init();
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
