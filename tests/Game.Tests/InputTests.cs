/*
 * These tests drive the input layer, the pause menu and the key-binding menu through scripted
 * frames passed to Match.Run. They read the results back through the game's Button, ButtonDown,
 * ButtonUp and Axis queries. Row finds a binding row in the scene by the enum name of its button.
 * The rebinding tests therefore run one Engine.Frame after Match.Build, so the menu has built its
 * rows before they look for them. Rebinding writes to PlayerPrefs and Match.Build reads from it,
 * so saved keys outlive Engine.Reset within one test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InputTests : SceneTest
{
    static KeyBinding Row(ButtonOptions name)
    {
        // Single throws when no row, or more than one row, carries that name, so a missing or
        // duplicated binding row fails the test here.
        return Object.FindObjectsOfType<KeyBinding>().Single(k => k.name == name.ToString());
    }

    [Fact]
    public void ControlsAnswerKeyboardFirstThenGamepadThenRawAxis()
    {
        var m = Match.Build();
        var inp = m.game.inp;
        // The first control is the one the Fire01 asserts read. In the second frame its gamepad
        // button is held alone and Fire01 still reads as not held, because the key code set on
        // that control is the one used.
        inp.buttonControls[0].gamepadCode = GamepadCode.FaceButtonUp;
        // With KeyCode.None set, Jump falls through to FaceButtonDown, which is held in the first
        // frame.
        inp.buttonControls.Add(new ButtonControl { name = ButtonOptions.Jump, keyCode = KeyCode.None, gamepadCode = GamepadCode.FaceButtonDown });
        // ScrollWheel has no keyboard axis, so it reads RightStickVertical and reports -1 in the
        // first frame.
        inp.axisControls.Add(new AxisControl { name = AxisOptions.ScrollWheel, keyAxis = KeyboardAxis.None, gamepadAxis = GamepadAxis.RightStickVertical });
        Match.Run("Mouse0 FaceButtonDown=1 KeyboardHorizontal=0.5 RightStickVertical=-1");
        Assert.True(m.game.Button(ButtonOptions.Fire01) && m.game.ButtonDown(ButtonOptions.Fire01));
        Assert.True(m.game.Button(ButtonOptions.Jump) && m.game.ButtonDown(ButtonOptions.Jump));
        Assert.Equal(0.5f, m.game.Axis(AxisOptions.MoveHorizontal));
        Assert.Equal(-1f, m.game.Axis(AxisOptions.ScrollWheel));
        // MoveHorizontal reads 0 here although a raw axis of that name is 1, because its keyboard
        // axis, now 0, comes first. Axis None also stays 0 with a raw None of 1.
        Match.Run("FaceButtonUp=1 MoveHorizontal=1 LookHorizontal=1 None=1");
        Assert.False(m.game.Button(ButtonOptions.Fire01));
        // Fire01 (from Mouse0) and Jump were held in the first frame and released in this one, so
        // both report ButtonUp.
        Assert.True(m.game.ButtonUp(ButtonOptions.Fire01) && m.game.ButtonUp(ButtonOptions.Jump));
        Assert.Equal(0f, m.game.Axis(AxisOptions.MoveHorizontal));
        Assert.Equal(0f, m.game.Axis(AxisOptions.None));
        Assert.False(m.game.Button(ButtonOptions.Zoom) || m.game.Button(ButtonOptions.None));
        inp.axisControls.Clear();
        // With no axis controls left, LookHorizontal falls back to the raw axis of the same name,
        // which was set to 1 in the last frame.
        Assert.Equal(1f, m.game.Axis(AxisOptions.LookHorizontal));
    }

    [Fact]
    public void PauseTogglesTheSettingsCanvasAndTheCursor()
    {
        Match.Build();
        var menu = Object.FindObjectOfType<Settings>().menu;
        // Two frames in a row with P held leave the menu open. A P that comes after a frame
        // without it closes the menu again.
        Match.Run("P");
        Match.Run("P");
        Assert.True(menu.enabled && Cursor.visible && Cursor.lockState == CursorLockMode.None);
        Match.Run("1");
        Match.Run("P");
        Assert.False(menu.enabled || Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void ClickingARowThenAKeyRebindsItAndSavesIt()
    {
        // This is saved before the match is built, so the Fire02 row starts out showing F instead
        // of its default key.
        PlayerPrefs.SetString("Fire02", "F");
        var m = Match.Build();
        // The binding rows exist only after this frame, which Row needs.
        Engine.Frame();
        var menu = Object.FindObjectOfType<InputMenu>();
        Assert.Equal("F", Row(ButtonOptions.Fire02).keyCode.text);
        Row(ButtonOptions.Fire01).buttonKey.onClick.Invoke();
        // Only the last clicked row keeps the selected colour. Clicking Reload puts Fire01 back to
        // normal.
        Row(ButtonOptions.Reload).buttonKey.onClick.Invoke();
        Assert.True(Row(ButtonOptions.Fire01).buttonKey.GetComponent<Image>().color == menu.normal);
        Assert.True(Row(ButtonOptions.Reload).buttonKey.GetComponent<Image>().color == menu.selected);
        // Reload ends up on K and not on the key held in this frame.
        Match.Run("1");
        Match.Run("K");
        // Index 2 of buttonControls is the Reload control.
        Assert.Equal(KeyCode.K, m.game.inp.buttonControls[2].keyCode);
        Assert.Equal("K", Row(ButtonOptions.Reload).keyCode.text);
        Assert.Equal("K", PlayerPrefs.GetString("Reload"));
        Assert.True(Row(ButtonOptions.Reload).buttonKey.GetComponent<Image>().color == menu.normal);
        Row(ButtonOptions.Fire01).buttonKey.onClick.Invoke();
        // The reset puts Reload back on R, clears any pending selection (Fire01 was just clicked),
        // and deletes both saved keys. The final assert equals "none" only when neither key
        // remains.
        menu.ResetPlayerPrefs();
        Assert.Equal("R", Row(ButtonOptions.Reload).keyCode.text);
        Assert.Equal(KeyCode.R, m.game.inp.buttonControls[2].keyCode);
        Assert.True(Row(ButtonOptions.Fire01).buttonKey.GetComponent<Image>().color == menu.normal);
        Assert.Equal("none", PlayerPrefs.GetString("Reload", "none") + PlayerPrefs.GetString("Fire02", ""));
    }

    [Fact]
    public void ASavedBindingIsTheControlsKeyAfterARestart()
    {
        Match.Build();
        Engine.Frame();
        Row(ButtonOptions.Reload).buttonKey.onClick.Invoke();
        Match.Run("K");
        // Engine.Reset clears the scene, but the PlayerPrefs path set for this test stays, so the
        // rebuilt match reads the K saved here.
        Engine.Reset();
        var m = Match.Build();
        Engine.Frame();
        Match.Run("K");
        Assert.True(m.game.Button(ButtonOptions.Reload));
        Match.Run("R");
        Assert.False(m.game.Button(ButtonOptions.Reload));
    }
}
