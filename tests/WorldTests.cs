/*
 * Checks how the helicopter meets the level world: collision and water damage, the smoke, fire and
 * explosion effects, fuel and repair pickups, the crusher, the timed damage zone, water and belt
 * physics, crate parachutes and the drifting background. Each test places the helicopter with
 * Place, steps frames and reads Damage, Fuel, particle systems and transforms, in level 1 or 2 as
 * it needs.
 */
using UnityEngine;
using Xunit;

public class WorldTests : LevelTest
{
    /// <summary>
    /// Inside this class, Damage names the current helicopter's component and is fetched anew on
    /// each use.
    /// </summary>
    static Damage Damage { get { return Heli.GetComponent<Damage>(); } }

    [Fact]
    public void HullHitsAndWaterEntryDamageByCollider()
    {
        Play(2);
        // A side hit at speed 5 near x 8 takes health to 45–60. Dropping at speed 6 onto the
        // ground near x 3 then costs nothing more, and hitting the water at x 21 at speed 10
        // leaves 5–15.
        Place(8, 7, 5, 0);
        Player.Frames(10);
        Assert.InRange(Damage.health, 45, 60);
        Place(3, 0.75f, 0, -6);
        Player.Frames(5);
        Assert.InRange(Damage.health, 45, 60);
        Place(21, 1, 0, -10);
        Player.Frames(10);
        Assert.InRange(Damage.health, 5, 15);
        // Smoke is expected to be off after the water entry, even though health is under half.
        Assert.False(Damage.smoke.isPlaying);
    }

    [Fact]
    public void SmokeUnderHalfFireUnderAFifthBothStopWhenRepaired()
    {
        Play(1);
        // 50 damage leaves exactly 50 with no smoke. One more, leaving 49, starts smoke, and 30
        // more, leaving 19, starts fire and the fifth audio source.
        Damage.ApplyDamage(50);
        Assert.False(Damage.smoke.isPlaying);
        Damage.ApplyDamage(1);
        Assert.True(Damage.smoke.isPlaying);
        Assert.False(Damage.fire.isPlaying);
        Damage.ApplyDamage(30);
        Assert.True(Damage.fire.isPlaying);
        Assert.True(Heli.GetComponents<AudioSource>()[4].isPlaying);
        // Healing 31 brings health back to 50, which stops both effects and leaves the damage
        // overlay at alpha 0.5.
        Damage.ApplyDamage(-31);
        Assert.False(Damage.smoke.isPlaying || Damage.fire.isPlaying);
        Assert.Equal(0.5f, Damage.damaged.color.a, 3);
    }

    [Fact]
    public void DestroyedHelicopterThrowsItsRotorsAndDropsTheCargo()
    {
        Play(1);
        Transform crate = Get<Transform>("Scripts/Cargo/Target");
        Place(12, 0.7f);
        Player.Frames(5);
        Place(crate.position.x, crate.position.y + 1.35f);
        Player.Frames(2);
        Assert.Equal("magnet", crate.parent.gameObject.tag);
        Assert.Null(crate.Find("parachute"));
        // 150 is more than full health, so the explosion plays and the crate drops back under
        // Cargo, tagged Finished.
        Damage.ApplyDamage(150);
        Assert.True(Damage.explosion.isPlaying);
        Assert.Equal("Finished", crate.gameObject.tag);
        Assert.Equal("Cargo", crate.parent.name);
        Player.Frames(10);
        // After the explosion, the main blade has its own body and falls.
        Assert.True(Heli.transform.Find("MainBlade").GetComponent<Rigidbody2D>().velocity.y < 0);
    }

    [Fact]
    public void FuelAndRepairPickupsGiveOnceAndVanish()
    {
        Play(1);
        // 3000 − 2000 leaves 1000. The pickup at x 6 adds 1500 for 2500, and flying back through
        // it adds nothing.
        Heli.GetComponent<Fuel>().consumeFuel(2000);
        Damage.ApplyDamage(60);
        Place(6, 3);
        Player.Frame();
        Assert.Equal(2500, Heli.GetComponent<Fuel>().fuel, 0);
        Place(6, 8);
        Player.Frame();
        Place(6, 3);
        Player.Frame();
        Assert.Equal(2500, Heli.GetComponent<Fuel>().fuel, 0);
        // 60 damage left health at 40, and the repair pickup at x 18 brings it to 90, above half,
        // so the smoke stops.
        Place(18, 3);
        Player.Frame();
        Assert.Equal(90, Damage.health, 1);
        Assert.False(Damage.smoke.isPlaying);
        Player.Frames(30);
        // Both pickups are gone from the scene 30 frames after use.
        Assert.Null(GameObject.Find("fuel"));
        Assert.Null(GameObject.Find("repair"));
    }

    [Fact]
    public void CrusherDestroysTheHelicopterAndThrowsCubes()
    {
        Play(2);
        // Touching the crusher at x 40 destroys the helicopter at once and turns the spawner red.
        // After 200 frames the fail text shows and the newest spawned child is a cube.
        Place(40, 1);
        Player.Frame();
        Assert.True(Damage.destroyed);
        Transform spawner = Get<Transform>("crusher/Spawner");
        Assert.Equal(Color.red, spawner.GetComponentsInChildren<SpriteRenderer>()[0].color);
        Player.Frames(200);
        Assert.Equal("you crashed!", FailText);
        Assert.Equal("cube", spawner.children[spawner.children.Count - 1].name);
    }

    [Fact]
    public void DamageZoneHurtsOnlyWhileItEmits()
    {
        Play(2);
        ParticleSystem effect = Get<ParticleSystem>("damagezone/Effect");
        Place(13, 0.72f);
        // The damage zone at x 13 stays quiet for the first 240 frames and emits by frame 255, and
        // it hurts only while emitting. Its later cycle is checked with the helicopter away at x
        // 0.
        Player.Frames(240);
        Assert.False(effect.isPlaying);
        Assert.Equal(100, Damage.health);
        Player.Frames(15);
        Assert.True(effect.isPlaying);
        Assert.True(Damage.health < 100);
        Place(0, 0.72f);
        Player.Frames(255);
        Assert.False(effect.isPlaying);
        Player.Frames(251);
        Assert.True(effect.isPlaying);
    }

    [Fact]
    public void WaterLiftsAndSlowsAndTheBeltCarries()
    {
        Play(2);
        // After 200 frames in the water at x 21, the helicopter floats between y -3 and 0.5 and
        // moves at under 1 unit per second.
        Place(21, 1);
        Player.Frames(200);
        Assert.InRange(Heli.transform.position.y, -3, 0.5f);
        Assert.InRange(Heli.GetComponent<Rigidbody2D>().velocity.magnitude, 0, 1);
        // At x 7 the belt carries the helicopter left, to between x 6 and 6.5, within 20 frames.
        Place(7, 1.2f);
        Player.Frames(20);
        Assert.InRange(Heli.transform.position.x, 6, 6.5f);
    }

    [Fact]
    public void ParachuteLinesFollowTheCrateAndAreCutOnLanding()
    {
        Play(1);
        Transform crate = Get<Transform>("Scripts/Cargo/Target");
        // The crate starts out drifting right, and its line runs from 0.5 to 2 units above the
        // crate.
        Assert.True(crate.GetComponent<Rigidbody2D>().velocity.x > 0.5f);
        LineRenderer line = crate.GetComponentsInChildren<LineRenderer>()[0];
        Assert.Equal(crate.position.y + 0.5f, line.positions[0].y, 3);
        Assert.Equal(crate.position.y + 2, line.positions[1].y, 3);
        // Once the crate lands at y 0.5, the parachute, its lines and its distance joints are all
        // removed.
        Player.Frames(200);
        Assert.Equal(0.5f, crate.position.y, 1);
        Assert.Null(crate.Find("parachute"));
        Assert.Empty(crate.GetComponentsInChildren<LineRenderer>());
        Assert.Empty(crate.GetComponents<DistanceJoint2D>());
    }

    [Fact]
    public void BackgroundDriftsAndWraps()
    {
        Play(2);
        Transform background = Get<Transform>("background");
        float x = background.position.x;
        Player.Frames(10);
        // The background drifts 0.2 in ten frames, which is 0.02 per frame.
        Assert.Equal(x + 0.2f, background.position.x, 3);
        // At x 12.6 a clone is expected at x -35, and past x 60.1 the original is destroyed.
        background.position = new Vector3(12.6f, 6, 0);
        Player.Frame();
        Assert.Equal(-35, GameObject.Find("background(Clone)").transform.position.x, 1);
        background.position = new Vector3(60.1f, 6, 0);
        Player.Frame();
        Assert.True(background == null);
    }
}
