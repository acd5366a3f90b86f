using System.Linq;
using UnityEngine;
using Xunit;

/// Taking an ability from a window and using each one from slot 0 through the
/// player's input; then the rules they share. Played in Home (player at (-128, 12)), where
/// nothing else moves.
public class AbilityTests : GameTest
{
    static PlayerController P => PlayerController.Main;
    static Vector2 Pos => Crumb.Main.transform.position;
    static int Stamina => Crumb.Main.stats.stamina.min;
    static readonly Vector2 Start = new Vector2(-128, 12), UpRight = new Vector2(72, 212);

    // Fills slot 0 as AbilityWindow.paid does, then aims and lets the cursor settle.
    static void Take(PlayerAbility ability, Vector2 aim)
    {
        P.abilities[0] = ability;
        Run("aim " + aim.x + " " + aim.y, "frames 10");
    }

    static void Tap() => Run("press Ability", "frames 1", "release Ability", "frames 1");

    static int Shots() => Object.FindObjectsOfType<Projectile>().Length;

    static float Angle(Vector2 v) => Ju.VectorToAngle(v);

    // A block on a chunk layer for the rope to catch, centred on the up-right aim.
    static GameObject Anchor() => Build.Block("Anchor", null, UpRight, 32, 32, "BlockChunk");

    static T Place<T>(T prefab, Vector2 pos) where T : Object => Object.Instantiate(prefab, pos, Quaternion.identity);

    [Fact]
    public void AbilityWindowGivesItsAbility()
    {
        Run("load Level1", "frames 5");
        AbilityWindow window = Object.FindObjectsOfType<AbilityWindow>().First(w => (Vector2)w.transform.position == new Vector2(64, 48));
        Crumb.Main.stats.health.min = 1;
        Run("aim 64 48", "frames 10", "press Interact", "frames 2", "release Interact", "frames 2");
        Assert.Same(window.getAbility(), P.abilities[0]);
        Assert.True(P.hasHadAnAbility);
        Assert.True(window.used);
        Assert.Equal(4, Crumb.Main.stats.health.min);
        // A used window gives nothing more.
        P.abilities[0] = null;
        Run("press Interact", "frames 2", "release Interact", "frames 2");
        Assert.Null(P.abilities[0]);
    }

    [Fact]
    public void RopeAttachesToAChunkAndPulls()
    {
        GameObject anchor = Anchor();
        Take(P.ropeController, UpRight);
        Run("press Ability", "frames 1");
        Rope rope = P.ropeController.rope;
        Assert.True(P.ropeController.active && rope.active);
        Assert.Same(anchor.transform, rope.transform.parent);
        float dist = Vector2.Distance(Pos, rope.transform.position);
        Frames(20);
        Assert.True(Vector2.Distance(Pos, rope.transform.position) < dist - 20);
        Run("release Ability", "frames 1");
        Assert.False(P.ropeController.active || rope.active);
    }

    [Fact]
    public void DashMovesAlongTheAim()
    {
        Take(P.airdash, UpRight);
        Tap();
        Assert.True(P.airdash.active);
        Frames(20);
        Assert.False(P.airdash.active);
        Assert.InRange(Vector2.Distance(Start, Pos), 256, 320);
        Assert.InRange(Angle(Pos - Start), 40, 50);
    }

    [Fact]
    public void SliceMovesToTheCursorAndCutsWhatIsOnTheWay()
    {
        Thorns thorns = Place(HazardPrefabs.Main.thorns, new Vector2(-78, 62));
        Take(P.slicer, new Vector2(-28, 112));
        Tap();
        Assert.True(P.slicer.active);
        Frames(12);
        Assert.True(Vector2.Distance(Pos, new Vector2(-28, 112)) < 4);
        Assert.False(thorns);
        Frames(30);
        Assert.False(P.slicer.active);
    }

    [Fact]
    public void RocketChargesWhileHeldAndBurstsOnRelease()
    {
        Take(P.rocket, UpRight);
        Run("press Ability", "frames 70");
        Assert.Equal(1, P.rocket.getCharge());
        Run("release Ability", "frames 20");
        // Full charge: a turbo of strength 2 along the aim.
        Assert.True(Crumb.Main.turboing);
        Assert.InRange(Angle(Pos - Start), 40, 50);
        Assert.InRange(Vector2.Distance(Pos, Start), 60, 200);
        Assert.Equal(0, P.rocket.getCharge());
        Assert.Equal(4, Stamina);
    }

    [Fact]
    public void LettingGoInAHitFreezeFiresTheChargeWhenTheFreezeEnds()
    {
        Take(P.rocket, UpRight);
        Run("press Ability", "frames 70");
        Crumb.Main.takeHit(1, 0, Pos + Vector2.left * 16);
        Assert.Equal(0, Time.timeScale);
        Run("release Ability", "frames 20");
        Assert.True(Crumb.Main.turboing);
        Assert.Equal(0, P.rocket.getCharge());
    }

    [Fact]
    public void WingsFlyAndFlapTowardTheAim()
    {
        Take(P.wings, UpRight);
        Tap();
        Frames(16);
        Assert.True(P.wings.active);
        Frames(60);
        Assert.False(P.wings.active);
        Assert.Equal(3, P.wings.valueRange.Value.min);
        Assert.True(Pos.x > Start.x + 100 && Pos.y > Start.y + 100);
    }

    [Fact]
    public void StoneTossThrowsAStoneAtFullCharge()
    {
        Take(P.stoneToss, UpRight);
        Run("press Ability", "frames 40");
        Assert.Empty(Object.FindObjectsOfType<Chunk>());
        Run("frames 50", "release Ability", "frames 1");
        Chunk stone = Assert.Single(Object.FindObjectsOfType<Chunk>());
        Assert.True(stone.playerOwned);
        Assert.InRange(Angle(stone.rB.velocity), 40, 50);
        Assert.Equal(4, Stamina);
    }

    [Fact]
    public void AFlightEndsForFreeAndTheStoneTossChargesOnlyWhileHeldWithStaminaLeft()
    {
        // A flight begun with the last stamina point ends on the next press.
        Take(P.wings, UpRight);
        Crumb.Main.stats.stamina.min = 1;
        Tap();
        Frames(16);
        Assert.True(P.wings.active);
        Tap();
        Assert.False(P.wings.active);
        // Two holds short of full charge, with a release between, throw nothing.
        Crumb.Main.stats.stamina.min = 5;
        Take(P.stoneToss, UpRight);
        Run("press Ability", "frames 35", "release Ability", "frames 1", "press Ability", "frames 35", "release Ability", "frames 20");
        Assert.Empty(Object.FindObjectsOfType<Chunk>());
        // Held on after the last stamina point is thrown, it charges no more.
        Crumb.Main.stats.stamina.min = 1;
        Run("press Ability", "frames 170");
        Assert.Single(Object.FindObjectsOfType<Chunk>());
    }

    [Fact]
    public void RicochetFiresABallThenTeleportsToIt()
    {
        Take(P.ricochetTeleport, UpRight);
        // A second press before the ball is out throws no second ball.
        Tap();
        Tap();
        Frames(20);
        // The ball leaves along the aim, then the next press takes the player to it, for free.
        TeleportBall ball = Assert.Single(Object.FindObjectsOfType<TeleportBall>());
        Vector2 at = ball.transform.position;
        Assert.True(at.x > Start.x + 20 && at.y > Start.y + 20);
        Run("press Ability", "frames 1", "release Ability");
        Assert.False(ball);
        Assert.False(P.ricochetTeleport.ballOut);
        Assert.True(Vector2.Distance(at, Pos) < 16);
        Assert.Equal(4, Stamina);
    }

    [Fact]
    public void GunShotDestroysAHazardAndHurtsAnEnemy()
    {
        Thorns thorns = Place(HazardPrefabs.Main.thorns, new Vector2(0, 12));
        Take(P.gun, new Vector2(0, 12));
        Tap();
        Frames(10);
        Assert.False(thorns);
        Enemy enemy = Place(Levels.EnemyPrefab(), new Vector2(-320, 60));
        Take(P.gun, new Vector2(-320, 60));
        Tap();
        Frames(10);
        Assert.Equal(1, enemy.stats.health.min);
    }

    [Fact]
    public void BurstGunFiresMoreForMoreCharge()
    {
        Take(P.burstGun, UpRight);
        Tap();
        Assert.Equal(1, Shots());
        Run("press Ability", "frames 75");
        float charge = P.burstGun.valueRange.Value.min;
        Run("release Ability", "frames 1");
        // 74 frames at 4 a second: a charge of 4.9 fires 5.
        Assert.Equal(4, (int)charge);
        Assert.Equal(5, Shots());
        Assert.Equal(0, P.burstGun.valueRange.Value.min);
    }

    [Fact]
    public void UsingAnAbilityCostsOneStaminaAndNeedsSome()
    {
        // A rope aimed at nothing is refused and costs nothing.
        Take(P.ropeController, new Vector2(300, 400));
        Tap();
        Assert.False(P.ropeController.active);
        Assert.Equal(5, Stamina);
        Take(P.airdash, UpRight);
        Tap();
        Assert.True(P.airdash.active);
        Assert.Equal(4, Stamina);
        Frames(30);
        Crumb.Main.stats.stamina.min = 0;
        Tap();
        Assert.False(P.airdash.active);
    }

    [Fact]
    public void TransitioningEndsRopeFlightAndTeleportBall()
    {
        Anchor();
        Run("aim " + UpRight.x + " " + UpRight.y, "frames 10");
        Assert.True(P.ropeController.setRope(UpRight));
        P.wings.fly();
        P.ricochetTeleport.fire();
        Frames(16);
        Assert.True(P.ropeController.active && P.wings.active && P.ricochetTeleport.ballOut);
        P.transitioning();
        Frames(1);
        Assert.False(P.ropeController.active || P.wings.active || P.ricochetTeleport.ballOut);
        Assert.Empty(Object.FindObjectsOfType<TeleportBall>());

        // A throw pressed just before the exit is dropped; the next press throws again.
        P.ricochetTeleport.fire();
        P.transitioning();
        Frames(16);
        Assert.True(P.ricochetTeleport.fire());
        Frames(16);
        Assert.Single(Object.FindObjectsOfType<TeleportBall>());
    }

    [Theory]
    [InlineData(Ability.ROPE)]
    [InlineData(Ability.DASH)]
    [InlineData(Ability.SLICE)]
    public void NotFreeToMoveWhileDashingSlicingOrOnTheRope(Ability ability)
    {
        Anchor();
        Take(ability == Ability.ROPE ? P.ropeController : ability == Ability.DASH ? P.airdash : P.slicer, UpRight);
        Assert.True(P.freeToMove());
        Run("press Ability", "frames 1");
        Assert.False(P.freeToMove());
        Run("release Ability", "frames 60");
        Assert.True(P.freeToMove());
    }

    [Fact]
    public void RicochetBallBouncesOffAWall()
    {
        // Thrown at the left wall (its face at x -512), the ball comes back off it.
        Take(P.ricochetTeleport, new Vector2(-428, 112));
        Tap();
        Frames(65);
        TeleportBall ball = Assert.Single(Object.FindObjectsOfType<TeleportBall>());
        Assert.True(ball.rB.velocity.x > 200 && ball.transform.position.x > -500);
    }
}
