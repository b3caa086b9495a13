/*
 * Scene tests for shooting: weapon fire, reloads and weapon keys, launched fragments and their
 * blasts, beam streams and their state machine, block faces reacting to munition hits, power-up
 * pickup and respawn, spawner registration, and the turret's spin, aim and beam heat. Most tests
 * build a match with Match.Build, drive input through Match.Run with key names, advance time with
 * Engine.Frame or Engine.Frames, and then check transforms, ammo strings, states and velocities.
 * The helpers Second, Beam, Body and Face add the extra objects a scene needs, and tests set
 * fields on them before the frame that should see them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShootingTests : SceneTest
{
    // A match with a second weapon for the local player (Alpha2), before its first frame.
    static Weapon Second(out Match m, WeaponType type)
    {
        // The weapon is placed at the system's position and parented under it, with its own
        // transform as muzzle. It is appended to system.weapons after the existing one.
        m = Match.Build();
        var system = m.players[0].GetComponentInChildren<WeaponSystem>();
        var weapon = Make<Weapon>("Second", system.transform.position, system.transform);
        weapon.type = type;
        weapon.muzzle = weapon.transform;
        system.weapons.Add(weapon);
        return weapon;
    }

    // A beam 4 long centred on the position, with its particle.
    static Stream Beam(Vector3 position, bool trigger = true)
    {
        var stream = Make<MeshRenderer>("Stream", position).gameObject.AddComponent<Stream>();
        // The y scale of 4 is the beam length; the particle child sits in this scaled space.
        stream.transform.localScale = new Vector3(0.2f, 4, 0.2f);
        // Trigger is the default; StreamPushesPlayersDown passes false to get a solid collider.
        stream.gameObject.AddComponent<BoxCollider>().isTrigger = trigger;
        stream.mParticleSystem = Make<ParticleSystem>("Particle", position, stream.transform).transform;
        // Starting in Stop means the beam does nothing until a weapon or a test moves it to
        // HeatUp.
        stream.currentState = beamState.Stop;
        return stream;
    }

    static Rigidbody Body(Vector3 position)
    {
        var body = Make<Rigidbody>("Body", position);
        // Gravity is off so that a velocity check of zero or below zero reflects only the code
        // under test.
        body.useGravity = false;
        body.gameObject.AddComponent<BoxCollider>();
        return body;
    }

    [Fact]
    public void ShotsKeepRateOfFireAndGoDry()
    {
        var m = Match.Build();
        var weapon = m.players[0].GetComponentInChildren<Weapon>();
        weapon.capacity = 2;
        Engine.Frame();
        // Capacity 2 with 24 presses: the block's z rotation stays at 6 degrees for the first ten
        // presses, so one hit lands in that span. It ends at 12 degrees with "0 / 2", so only two
        // shots fire and the presses after that do nothing.
        for (int i = 0; i < 24; i++)
        {
            Match.Run("Mouse0");
            Assert.True(i >= 10 || Object.FindObjectOfType<UseableObject>().transform.localRotation == Quaternion.Euler(0, 0, 6));
        }
        Assert.Equal("0 / 2", weapon.ammo);
        Assert.True(Object.FindObjectOfType<UseableObject>().transform.localRotation == Quaternion.Euler(0, 0, 12));
        // Firing through player 1's CmdManager is expected to leave player 1's weapon at "10 /
        // 10".
        m.players[1].GetComponent<CmdManager>().CallFire(Vector3.zero, Vector3.up, 9, Munition.Rotation, 3, true, false);
        Assert.Equal("10 / 10", m.players[1].weapon.activWeapon.ammo);
    }

    [Fact]
    public void LaunchThrowsFragmentsAndBeamRunsWhileHeld()
    {
        var launcher = Second(out Match m, WeaponType.Projectile);
        launcher.capacity = 1;
        var prefabs = new GameObject("Prefabs");
        // The inactive parent keeps the bomb template and its two fragments from running in the
        // scene.
        prefabs.SetActive(false);
        launcher.projectile = new GameObject("Bomb");
        launcher.projectile.transform.SetParent(prefabs.transform);
        Make<BombFragment>("Fragment", Vector3.zero, launcher.projectile.transform);
        Make<BombFragment>("Fragment", Vector3.zero, launcher.projectile.transform);
        Engine.Frame();
        Match.Run("Alpha2");
        Match.Run("Mouse0");
        var system = m.players[0].weapon;
        // One launch empties the one-round launcher and puts both fragments of the bomb copy into
        // system.fragments. Each fragment's grandparent is effectParent, so the copy itself is
        // parented there.
        Assert.True(launcher.ammo == "0 / 1" && system.fragments.Count == 2);
        Assert.All(system.fragments, f => Assert.True(f.parent == system && f.transform.parent.parent == system.effectParent));
        var fragment = system.fragments[0].transform;
        var start = fragment.position;
        Assert.True(fragment.rotation != Quaternion.identity);
        Engine.Frames(11);
        // With the launcher dry, this press adds no fragments. The fragment has moved exactly 1.2
        // along its own forward, which is tilted away from identity.
        Match.Run("Mouse0");
        Assert.Equal(2, system.fragments.Count);
        Assert.True(start + fragment.forward * 1.2f == fragment.position);
        // The same weapon is switched to Beam, and Body puts a target inside the beam's span.
        launcher.type = WeaponType.Beam;
        var stream = launcher.stream = Beam(new Vector3(10, 0, 10));
        Body(new Vector3(10, 1, 10));
        // One press takes the stream from Stop to HeatUp, and 55 more held presses reach Running.
        // Once Mouse0 is no longer passed, it drops to HeatDown and then to Stop, with _Cutoff
        // back at 1 and the particle stopped.
        Match.Run("Mouse0");
        Assert.Equal(beamState.HeatUp, stream.currentState);
        for (int i = 0; i < 55; i++) Match.Run("Mouse0");
        Assert.Equal(beamState.Running, stream.currentState);
        Match.Run("1");
        Assert.Equal(beamState.HeatDown, stream.currentState);
        Match.Run("55");
        Assert.True(stream.currentState == beamState.Stop && stream.GetComponent<MeshRenderer>().material.GetFloat("_Cutoff") == 1);
        Assert.False(stream.mParticleSystem.GetComponent<ParticleSystem>().isPlaying);
        Match.Run("Mouse0");
        Assert.Equal(beamState.HeatUp, stream.currentState);
    }

    [Fact]
    public void WeaponKeysPickWeaponsFlipMunitionAndReload()
    {
        var second = Second(out Match m, WeaponType.Raycast);
        Engine.Frame();
        var system = m.players[0].weapon;
        var first = system.activWeapon;
        Match.Run("Alpha2");
        Assert.Same(second, system.activWeapon);
        Match.Run("Alpha1");
        // Mouse1 sets munitionValue to -1, and the next hit turns the block by -6 degrees instead
        // of +6, so the sign reverses the rotation. R then refills the fired weapon to "10 / 10".
        Match.Run("Mouse1");
        Assert.True(first == system.activWeapon && first.munitionValue == -1);
        Match.Run("Mouse0");
        Assert.True(Object.FindObjectOfType<UseableObject>().transform.localRotation == Quaternion.Euler(0, 0, -6));
        Match.Run("R");
        Assert.Equal("10 / 10", first.ammo);
    }

    // A unit block at (0,1,0) with one face.
    static Hitbox Face(Direction direction)
    {
        // The face shares the block's position (0,1,0) and is its child, and uObj links it back to
        // the block.
        var face = Make<Hitbox>("Face", Vector3.up, Make<UseableObject>("Block", Vector3.up).transform);
        face.uObj = face.transform.parent.GetComponent<UseableObject>();
        face.rotDir = face.oppositeDir = direction;
        return face;
    }

    /// <summary>
    /// Rotation 3 turns the block 6 degrees about the axis, and Scale 2 adds 2 along it. The
    /// position moves by shift, half the growth, so one side stays put. For Up: scale y becomes 3
    /// and the centre moves from 1 to 2, so y spans 0.5 to 3.5 and the bottom at 0.5 is unchanged.
    /// For Forward the centre moves to x -1, so the side at x 0.5 stays.
    /// </summary>
    [Theory]
    [InlineData(Direction.Forward, 1, 0, 0, -1)]
    [InlineData(Direction.Backward, -1, 0, 0, 1)]
    [InlineData(Direction.Up, 0, 1, 0, 1)]
    [InlineData(Direction.Down, 0, -1, 0, -1)]
    [InlineData(Direction.Left, 0, 0, 1, -1)]
    [InlineData(Direction.Right, 0, 0, -1, 1)]
    public void HitsTurnAndGrowTheBlock(Direction direction, float x, float y, float z, float shift)
    {
        var face = Face(direction);
        var block = face.uObj.transform;
        var axis = new Vector3(x, y, z);
        face.OnHitReceive(Munition.Rotation, 3);
        face.OnHitReceive(Munition.Scale, 2);
        Assert.True(Quaternion.Euler(axis * 6) == block.localRotation);
        Assert.True(Vector3.one + Vector3.Scale(axis, axis) * 2 == block.localScale);
        Assert.True(Vector3.up + Vector3.Scale(axis, axis) * shift == block.localPosition);
    }

    [Fact]
    public void HitsThatWouldZeroASizeOrMoveChangeNothing()
    {
        var face = Face(Direction.Up);
        var block = face.uObj.transform;
        // Scale -1 would take the size from 1 to 0, and neither that hit nor Move 3 on this face
        // changes the block. Scale -0.5 is allowed and leaves y at 0.5.
        face.OnHitReceive(Munition.Scale, -1);
        face.OnHitReceive(Munition.Move, 3);
        Assert.True(Vector3.one == block.localScale && Vector3.up == block.localPosition && Quaternion.identity == block.localRotation);
        face.OnHitReceive(Munition.Scale, -0.5f);
        Assert.Equal(0.5f, block.localScale.y);
    }

    [Fact]
    public void PowerUpArmsItsToucherAndRespawns()
    {
        var m = Match.Build();
        var pickup = m.game.GetPickupList().Single();
        for (int i = 0; i < 20; i++)
        {
            // Twenty frames of horizontal input carry player 0 onto the pickup. Player 0 gains
            // Scale, player 1 keeps Rotation, and the destroyed pickup compares equal to null.
            Match.Run("KeyboardHorizontal=1");
        }
        Assert.True(pickup == null && m.game.GetPickupList().Count == 0);
        Assert.Equal(Munition.Scale, m.players[0].weapon.activWeapon.effect);
        Assert.Equal(Munition.Rotation, m.players[1].weapon.activWeapon.effect);
        m.players[0].transform.position = new Vector3(-1, 1.25f, 0);
        // No pickup exists after 490 more frames, and one is back at the spawner's position after
        // 500.
        Engine.Frames(490);
        Assert.Empty(m.game.GetPickupList());
        Engine.Frames(10);
        pickup = m.game.GetPickupList().Single();
        Assert.True(new Vector3(1, 1.25f, 0) == pickup.transform.position);
        // Only a spawner in GameManager.respawner spawns again; of two touching it, one takes it.
        m.game.respawner.Clear();
        // The chained assignment puts the pickup and player 0 on player 1's position.
        pickup.transform.position = m.players[0].transform.position = m.players[1].transform.position;
        Engine.Frames(600);
        Assert.Empty(Object.FindObjectsOfType<PowerUp>());
        Assert.Equal(Munition.Rotation, m.players[1].weapon.activWeapon.effect);
    }

    [Fact]
    public void SpawnersRegisterTheirObjects()
    {
        var m = Match.Build();
        var pickup = Object.FindObjectsOfType<PowerUp>().Single();
        var block = Object.FindObjectsOfType<UseableObject>().Single();
        // The pickup sits at the spawner's position and refers back to it. Both objects can be
        // looked up by ID until they are unregistered, and after that the lookups give null.
        Assert.True(m.powerUps.transform.position == pickup.transform.position && m.powerUps == pickup.spawner);
        Assert.Same(pickup, m.game.GetPickupByID(pickup.GetID()));
        Assert.Same(block, m.game.GetObjectByID(block.GetID()));
        m.game.UnregisterObject(block.GetID());
        m.game.UnregisterPickup(pickup.GetID());
        Assert.True(m.game.GetObjectByID(block.GetID()) == null && m.game.GetPickupByID(pickup.GetID()) == null);
    }

    static void AssertAimsAt(Turret2 turret, FirstPersonCharacter player)
    {
        // Unity's Vector3 equality is approximate, so each ToTurn child must point at the player
        // only to within rounding.
        foreach (var muzzle in turret.GetComponentsInChildren<ToTurn>())
        {
            Assert.True((player.transform.position - muzzle.transform.position).normalized == muzzle.transform.forward);
        }
    }

    [Fact]
    public void TurretSpinsAimsAtTheClosestPlayerAndShoots()
    {
        var m = Match.Build();
        Engine.Frame();
        // One frame spins the tile by 0.9 degrees about y, aims at player 1 and spends one round.
        Assert.True(Quaternion.Euler(0, 0.9f, 0) == m.turret.turretTile.localRotation);
        AssertAimsAt(m.turret, m.players[1]);
        Assert.Equal("9 / 10", m.turret.turretController.activWeapon.ammo);
    }

    [Fact]
    public void TurretSpinWrapsAndItRetargets()
    {
        var m = Match.Build();
        Engine.Frame();
        var weapon = m.turret.turretController.activWeapon;
        m.turret.spinValue = 179.5f;
        m.players[1].transform.position = new Vector3(2, 1.25f, 2);
        // Moving player 1 to (2,1.25,2) leaves player 0 closest. Eleven frames from 179.5 at 0.9
        // degrees each give 189.4, which wraps by 360 to -170.6, the value checked. The second
        // shot comes between the ninth and eleventh frames.
        Engine.Frames(9);
        Assert.Equal("9 / 10", weapon.ammo);
        Engine.Frames(2);
        Assert.Equal("8 / 10", weapon.ammo);
        Assert.Equal(-180 + 0.4f + 10 * 0.9f, m.turret.spinValue, 3);
        AssertAimsAt(m.turret, m.players[0]);
    }

    [Fact]
    public void BeamTurretHeatsUpCoolsDownAndStartsAgain()
    {
        var m = Match.Build();
        var weapon = m.turret.turretController.activWeapon;
        weapon.type = WeaponType.Beam;
        // The heat peaks between 0.1 and 0.121, so it overshoots the limit by at most one step. It
        // later falls to zero or below, and then rises again.
        weapon.maxBeamHeat = 0.1f;
        weapon.stream = Beam(new Vector3(10, 0, 10));
        var heats = new float[30];
        for (int i = 0; i < heats.Length; i++)
        {
            Engine.Frame();
            heats[i] = weapon.beamHeat;
        }
        int cold = System.Array.FindIndex(heats, h => h <= 0);
        Assert.InRange(heats.Max(), 0.1f, 0.121f);
        Assert.True(cold > 0 && heats.Skip(cold).Max() > 0);
    }

    [Fact]
    public void FragmentExplodesOnAnythingButAFragment()
    {
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var system = Make<WeaponSystem>("Weapons");
        system.effectParent = system.transform;
        // The fragments sit at x 0, 9 and 9.1, and only the first gets an explosion and a parent.
        // The wall at z 0.5 overlaps the first fragment, and the body at z 4 does not.
        var fragments = new[] { 0, 9, 9.1f }.Select(x => Body(new Vector3(x, 0, 0)).gameObject.AddComponent<BombFragment>()).ToArray();
        fragments[0].explosion = Make<Explosion>("Explosion", Vector3.zero, prefabs.transform);
        fragments[0].parent = system;
        var wall = Body(new Vector3(0, 0, 0.5f));
        var far = Body(new Vector3(0, 0, 4));
        Engine.Frame();
        var blast = Object.FindObjectsOfType<Explosion>().Single();
        Assert.Same(system.transform, blast.transform.parent);
        // One blast is created under effectParent, and only the first fragment is destroyed. The
        // wall is pushed along +z, the far body stays still, and the blast is gone 51 frames
        // later.
        Assert.True(fragments[0] == null && fragments[1] != null && fragments[2] != null);
        Assert.True(wall.velocity.z > 0 && far.velocity == Vector3.zero);
        Engine.Frames(51);
        Assert.True(blast == null);
    }

    [Fact]
    public void StreamHeatsUpRunsHeatsDownAndStops()
    {
        var stream = Beam(Vector3.zero);
        var particle = stream.mParticleSystem;
        var material = stream.GetComponent<MeshRenderer>().material;
        var crate = Body(Vector3.up);
        stream.currentState = beamState.HeatUp;
        Engine.Frames(2);
        // Two frames into HeatUp the particle sits at local y 4 with _Cutoff 1. After 52 more
        // frames the beam is Running and stops at the crate: the particle is at y 1.5 and _Cutoff
        // is 1.5/4 = 0.375. With the crate moved out, both go to 0.
        Assert.True(new Vector3(0, 4, 0) == particle.localPosition && material.GetFloat("_Cutoff") == 1);
        Engine.Frames(52);
        Assert.Equal(beamState.Running, stream.currentState);
        Assert.True(new Vector3(0, 1.5f, 0) == particle.localPosition && material.GetFloat("_Cutoff") == 1.5f / 4);
        crate.transform.position = Vector3.right * 5;
        Engine.Frame();
        Assert.True(Vector3.zero == particle.localPosition && material.GetFloat("_Cutoff") == 0);
        crate.transform.position = Vector3.up;
        stream.currentState = beamState.HeatDown;
        // Fifty-five frames of HeatDown reach Stop, with _Cutoff back at 1 and the particle
        // stopped.
        Engine.Frames(55);
        Assert.Equal(beamState.Stop, stream.currentState);
        Assert.True(material.GetFloat("_Cutoff") == 1 && !particle.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void StreamPushesPlayersDown()
    {
        Beam(Vector3.zero, false);
        var player = Body(Vector3.up);
        player.gameObject.AddComponent<FirstPersonCharacter>();
        var crate = Body(Vector3.down);
        Engine.Frames(2);
        // Both bodies lie within the solid beam's span of y -2 to 2, but only the body with
        // FirstPersonCharacter is driven below -9000 in y.
        Assert.True(player.velocity.y < -9000 && crate.velocity == Vector3.zero);
    }
}
