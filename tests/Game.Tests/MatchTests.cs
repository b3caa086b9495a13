/*
 * These tests run a two-player match from Match.Build, with players[0] as the local player. After
 * the first frame, GameManager takes that player as fpc and cmd. Scripted frames from Match.Run
 * and Engine.Frame then drive movement, taunting, pausing, weapon camera cycling and the HUD.
 * Falling to a height of -10 or lower kills a player, and the last one alive wins on the lobby's
 * victory screen. Join adds a third client, whose character appears one frame later, to show that
 * deaths are held while a joiner has no character yet.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class MatchTests : SceneTest
{
    // A match after its first frame, in which the GameManager starts.
    static Match Started()
    {
        var m = Match.Build();
        Engine.Frame();
        return m;
    }

    [Fact]
    public void StartMakesTheLocalPlayerFpc()
    {
        var m = Started();
        // While the local player lives, no object is tagged MainCamera.
        Assert.Same(m.players[0], m.game.fpc);
        Assert.Same(m.players[0].GetComponent<CmdManager>(), m.game.cmd);
        Assert.Equal(m.players, m.game.GetPlayersList());
        Assert.Empty(GameObject.FindGameObjectsWithTag("MainCamera"));
    }

    [Fact]
    public void FrameSetsSpeedTauntAndTheLocalWeapons()
    {
        var m = Started();
        var models = m.players.Select(p => p.GetComponentInChildren<Animator>()).ToArray();
        Match.Run("KeyboardHorizontal=1 KeyboardVertical=1");
        Match.Run("T KeyboardHorizontal=1 KeyboardVertical=1");
        // Holding both keyboard axes at 1 gives a move of length √2, so the local model's Speed is
        // 5·√2 ≈ 7.071. The other model stays at 0.
        Assert.Equal(5 * Mathf.Sqrt(2), models[0].GetFloat("Speed"), 4);
        Assert.Equal(0, models[1].GetFloat("Speed"));
        Assert.True(models[0].GetBool("Taunt") && !models[1].GetBool("Taunt"));
        // Only the local player's active weapon is marked as the player weapon.
        Assert.True(m.players[0].weapon.activWeapon.playerWeapon);
        Assert.False(m.players[1].weapon.activWeapon.playerWeapon);
    }

    [Fact]
    public void PausedFrameAdvancesOnlyTheClocks()
    {
        var m = Started();
        var model = m.players[0].GetComponentInChildren<Animator>();
        m.game.GameIsPaused = true;
        float time = GameManager.current_time, gameTime = m.game.currentGameTime, spin = m.turret.spinValue;
        Match.Run("T KeyboardVertical=1");
        Match.Run("KeyboardVertical=1");
        // Two paused frames advance both clocks by 0.04 together, which is 0.02 per frame. The
        // turret spin and the model's taunt and speed stay untouched.
        Assert.Equal(0.04f, GameManager.current_time - time, 3);
        Assert.Equal(0.04f, m.game.currentGameTime - gameTime, 3);
        Assert.Equal(spin, m.turret.spinValue);
        Assert.False(model.GetBool("Taunt") || model.GetFloat("Speed") > 0);
    }

    // A third client connects, a frame later its character appears.
    static FirstPersonCharacter Join(Match m)
    {
        // The extra client connects to the lobby's address and port, and the frame after it lets
        // the server register it.
        new NetworkClient().Connect(m.lobby.networkAddress, m.lobby.networkPort);
        Engine.Frame();
        // A copy of the second player becomes the joiner's character, carrying over its name and
        // colour.
        return Object.Instantiate(m.players[1], new Vector3(1, 1.25f, 1), Quaternion.identity);
    }

    [Fact]
    public void FallsWaitForLateJoiners()
    {
        var m = Started();
        // The second player is already below the death height, yet it stays alive while the joiner
        // has no character.
        m.players[1].transform.position = new Vector3(0, -11, 0);
        var late = Join(m);
        Assert.True(m.players[1].isAlive);
        // Two frames later, the joiner's character is in the players list and the pending fall
        // kills the second player.
        Engine.Frames(2);
        Assert.Equal(new[] { m.players[0], m.players[1], late }, m.game.GetPlayersList());
        Assert.False(m.players[1].isAlive);
    }

    [Fact]
    public void LocalPlayerAtDeathHeightDiesOnceAndLeaves()
    {
        var m = Started();
        Join(m);
        // At -9.99 the player lives. At exactly -10, in the next step, it dies, so -10 itself is
        // deadly.
        m.players[0].transform.position = new Vector3(-1, -9.99f, 0);
        Engine.Frame();
        Assert.True(m.players[0].isAlive);
        Cursor.lockState = CursorLockMode.Locked;
        m.players[0].transform.position = new Vector3(-1, -10, 0);
        Engine.Frame();
        // The dead local object is destroyed and compares equal to null. A camera appears, the
        // cursor is unlocked, and the HUD canvas turns off.
        Assert.True(!m.players[0].isAlive && m.players[0] == null);
        Assert.Single(GameObject.FindGameObjectsWithTag("MainCamera"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.False(m.game.hM.GetComponent<Canvas>().enabled);
        // Dead once: the next physics steps leave the cursor alone.
        Cursor.lockState = CursorLockMode.Locked;
        Engine.Frames(10);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // The joiner's character is a copy of the second player, so when the second player falls
        // it wins under the name "Player 2".
        m.players[1].transform.position = new Vector3(0, -11, 0);
        Engine.Frame();
        Assert.Equal("Player 2 wins!", m.lobby.victoryScreen.victoryText.text);
    }

    [Fact]
    public void LastAliveWinsAndTheHostStops()
    {
        var m = Started();
        var screen = m.lobby.victoryScreen;
        m.players[1].transform.position = new Vector3(0, -11, 0);
        Engine.Frame();
        // Player 1 wins in red with its alpha halved to 0.5. The game pauses, and the HUD turns
        // off.
        Assert.Equal("Player 1 wins!", screen.victoryText.text);
        Assert.Equal(new Color(1, 0, 0, 0.5f), screen.GetComponent<Image>().color);
        Assert.True(m.game.GameIsPaused && !m.game.hM.GetComponent<Canvas>().enabled);
        // The fallen player is not the local one, so it is not destroyed.
        Assert.True(m.players[1] != null);
        screen.victoryText.text = "";
        // The victory text is written once and is not redrawn on later frames.
        Engine.Frame();
        Assert.Equal("", screen.victoryText.text);
        Assert.Empty(GameObject.FindGameObjectsWithTag("MainCamera"));
        // The screen and the server are still up 245 frames later, and both are gone within 10
        // more.
        Engine.Frames(245);
        Assert.True(screen.gameObject.activeSelf && NetworkServer.active);
        Engine.Frames(10);
        Assert.False(screen.gameObject.activeSelf || NetworkServer.active);
    }

    [Fact]
    public void AllFallenNobodyWins()
    {
        var m = Started();
        // Both players pass the death height in the same frame, so no one is left to win.
        m.players[0].transform.position = m.players[1].transform.position = new Vector3(0, -11, 0);
        Engine.Frame();
        Assert.Equal("Nobody wins!", m.lobby.victoryScreen.victoryText.text);
    }

    [Fact]
    public void LCyclesOnlyTheLocalWeaponCamera()
    {
        var m = Started();
        var rigs = m.players.Select(p => p.GetComponentInChildren<WeaponManager>()).ToArray();
        var other = rigs[1].weaponCamera.transform.localPosition;
        var places = new[] { rigs[0].WeaponLeft, rigs[0].WeaponCenter, rigs[0].WeaponRight };
        for (int i = 0; i < 3; i++)
        {
            // Each L is followed by an empty frame so the next L counts as a new press. The k-th
            // press from zero leaves the rig at WeaponPosition k, with the camera at the matching
            // place.
            Match.Run("L");
            Engine.Frame();
            Assert.Equal((WeaponPosition)i, rigs[0].weaponPosition);
            Assert.True(places[i] == rigs[0].weaponCamera.transform.localPosition);
        }
        // The other player's weapon camera never moves.
        Assert.True(other == rigs[1].weaponCamera.transform.localPosition);
    }

    [Fact]
    public void HudShowsTheLocalWeapon()
    {
        var m = Started();
        var hud = m.game.hM;
        Match.Run("Mouse0");
        Match.Run("Mouse1");
        Engine.Frame();
        // After one shot with Mouse0, the HUD shows 9 of 10 rounds. With Mouse1 in the next frame,
        // the icon is red and turned to 180 degrees.
        Assert.Equal("9 / 10", hud.ammoText.text);
        Assert.Equal(Color.red, hud.ammImg.GetComponent<Image>().color);
        Assert.Equal(180, hud.ammImg.eulerAngles.z, 3);
        // Once the local weapon's effect is set to Holo, the next Mouse1 turns the icon blue and
        // back to 0 degrees.
        m.players[0].weapon.activWeapon.effect = Munition.Holo;
        Match.Run("Mouse1");
        Engine.Frame();
        Assert.Equal(0, hud.ammImg.eulerAngles.z, 3);
        Assert.Equal(Color.blue, hud.ammImg.GetComponent<Image>().color);
    }
}
