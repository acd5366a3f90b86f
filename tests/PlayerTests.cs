/*
 * Each test drives Home through GameTest's Run commands (aim, axis, press, release, load, frames)
 * and Frames steps, then asserts on the player and the singletons around it, such as
 * PlayerController.Main, PlayerSilver.Main and LoopController.Main. The constructor steps ten
 * frames first, so every test starts with Home running. Tests often write a field directly
 * (health, extra jumps, falling distance, timers) and then step a frame, so the game's update sees
 * the change before the asserts. The static helpers are properties and read Crumb.Main afresh on
 * each use, so they follow the player across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The player (Home, moving, getting hurt, aiming) and the rules under them, in Home as the start builds it.
public class PlayerTests : GameTest
{
    static Crumb crumb => Crumb.Main;

    // Runs Home's Start, then leaves the player standing at its start.
    public PlayerTests()
    {
        Frames(10);
    }

    // Puts the player at (x, y), still.
    static void place(float x, float y)
    {
        // The Vector2 becomes a Vector3 with z 0; zeroing the velocity keeps earlier motion from
        // carrying the player off the new spot.
        crumb.transform.position = new Vector2(x, y);
        crumb.rB.velocity = Vector2.zero;
    }

    /// <summary>
    /// Hits from this point come from the left, so their knockback is expected to push the player
    /// right.
    /// </summary>
    static Vector2 leftOfPlayer => crumb.transform.position + Vector3.left * 16;

    /// <summary>
    /// Counts every PieceOfSilver in the scene, that is the silver dropped so far; the refused-hit
    /// test expects it to stay 0.
    /// </summary>
    static int silverPieces => Object.FindObjectsOfType<PieceOfSilver>().Length;

    /// <summary>
    /// Takes the first Home found, so Home must be loaded or the index throws.
    /// </summary>
    static Text loopNum => Object.FindObjectsOfType<Home>()[0].loopNum;

    [Fact]
    public void HomeResetsSilverAndCountsALoopWhenArrivingFalling()
    {
        // Arriving while falling with 3 loops counted must add one loop and clear both falling and
        // the silver.
        PlayerSilver.Main.amount = 10;
        LoopController.Main.loopCount = 3;
        LoopController.Main.falling = true;
        Run("load Home", "frames 1");
        Assert.Equal(0, PlayerSilver.Main.amount);
        Assert.Equal(4, LoopController.Main.loopCount);
        Assert.False(LoopController.Main.falling);
        // The label for a count of 4.
        Assert.Equal("+IV", loopNum.text);

        // Arriving climbing (a new run) clears the loops.
        Run("load Home", "frames 1");
        Assert.Equal(0, LoopController.Main.loopCount);
        Assert.Equal("", loopNum.text);
    }

    [Fact]
    public void WalkJumpTowardTheAimExtendTheJumpAndSteerInTheAir()
    {
        // The aim is up and to the left, against the walk, so the jump's direction shows it
        // follows the aim and not the movement.
        Run("aim -400 300", "axis Horizontal 1", "frames 20", "axis Horizontal 0");
        Assert.True(crumb.transform.position.x > -120, "walks right");
        Run("press Jump", "frames 1");
        Assert.True(crumb.rB.velocity.y > 0 && crumb.rB.velocity.x < 0, "jumps toward the aim, up-left");

        // Held, the jump goes higher than a tap.
        float peak(int heldFrames)
        {
            // Back on the ground at one spot, so both calls of peak start alike.
            place(-128, 12);
            // Jump is released and 30 frames pass before the press, so the player is grounded and
            // the press starts a new jump.
            Run("release Jump", "frames 30", "press Jump", "frames " + heldFrames, "release Jump");
            float top = 0;
            // Frames(1) runs after each read, so 60 frames are sampled and the highest y is kept.
            for (int i = 0; i < 60; i++, Frames(1))
                top = Mathf.Max(top, crumb.transform.position.y);
            return top;
        }
        float tap = peak(1), held = peak(30);
        // A 30-frame hold must top a 1-frame tap by more than 20 units.
        Assert.True(held > tap + 20, "extended " + held + " over " + tap);

        // In the air, Horizontal steers toward the aim even with no air move speed.
        crumb.airMoveSpeed = 0;
        // High enough that the player is still in the air after the 10 frames.
        place(-128, 600);
        Run("aim 400 600", "axis Horizontal 1", "frames 10");
        Assert.True(crumb.rB.velocity.x > 0, "mid-air control");
    }

    [Fact]
    public void WallJumpCoyoteTimeExtraJumpsAndSlowFalls()
    {
        // Pressed against the wall, the player slides down slowly and can jump off it.
        Run("aim 400 600", "axis Horizontal -1");
        // Horizontal -1 holds the player against the wall here; 20 frames let it settle onto the
        // wall.
        place(-490, 600);
        Frames(20);
        Assert.True(crumb.onWall && !crumb.grounded, "on the wall");
        // Sliding on a wall uses a quarter of reducedGravity.
        Assert.Equal(crumb.reducedGravity * 0.25f, crumb.rB.gravityScale);
        // Horizontal is let go first; the jump still goes right, away from the wall, and up.
        Run("axis Horizontal 0", "press Jump", "frames 1", "release Jump");
        Assert.True(crumb.rB.velocity.x > 0 && crumb.rB.velocity.y > 0, "wall jump");

        // Just off the ground a full jump still comes; later, only an extra jump.
        crumb.extraJumps.max = 1;
        place(0, 12);
        Frames(30);
        Assert.Equal(1, crumb.extraJumps.min);
        // Lifted into the air: 6 frames later the press still gives a full ground jump at
        // jumpPower and keeps the extra jump.
        place(0, 600);
        Run("frames 6", "press Jump", "frames 1", "release Jump");
        Assert.Equal(crumb.jumpPower, crumb.rB.velocity.magnitude, 1);
        Assert.Equal(1, crumb.extraJumps.min);
        // 30 more frames end that window, so this press spends the extra jump at 0.75 of
        // jumpPower.
        Run("frames 30", "press Jump", "frames 1");
        Assert.Equal(crumb.jumpPower * 0.75f, crumb.rB.velocity.magnitude, 1);
        Assert.Equal(0, crumb.extraJumps.min);
        // With none left, a new press gives no jump and the player keeps falling.
        Run("release Jump", "frames 30", "press Jump", "frames 1");
        Assert.True(crumb.rB.velocity.y < 0, "no jump left");

        // Holding Jump while falling lowers gravity; letting go restores it.
        Assert.Equal(crumb.reducedGravity, crumb.rB.gravityScale);
        Run("release Jump", "frames 1");
        Assert.Equal(crumb.defaultGravity, crumb.rB.gravityScale);
    }

    [Fact]
    public void FallHitsKnockbackSilverInvulnerabilityDeathAndRunReset()
    {
        // Dropped from y 1000; the landing within 240 frames costs 1 of the 5 health.
        place(0, 1000);
        Frames(240);
        Assert.Equal(4, crumb.stats.health.min);

        // A hit from the left: knocked right, half the silver dropped, briefly invulnerable.
        Frames(70);
        PlayerSilver.Main.amount = 10;
        // Filling slot 0 lets the reset after death be checked: it must be empty again.
        PlayerController.Main.abilities[0] = PlayerController.Main.airdash;
        crumb.takeHit(1, 300, leftOfPlayer);
        Assert.Equal(3, crumb.stats.health.min);
        Assert.True(crumb.rB.velocity.x > 0, "knockback");
        Assert.True(crumb.invulnerable);
        // Two frames for the drop to spawn: the 10 silver split into 5 kept and 5 pieces.
        Frames(2);
        Assert.Equal(5, PlayerSilver.Main.amount);
        Assert.Equal(5, silverPieces);
        Frames(70);
        Assert.False(crumb.invulnerable);

        // Death, then a fresh run from Home.
        crumb.takeHit(3, 300, leftOfPlayer);
        Assert.True(crumb.dead && PlayerController.Main.disabled);
        // 125 frames cover the death and the return to Home with health refilled.
        Frames(125);
        Assert.False(crumb.dead || PlayerController.Main.disabled);
        Assert.Equal(5, crumb.stats.health.min);
        Assert.Null(PlayerController.Main.abilities[0]);
        Assert.Equal("Home", Game.Scene);
    }

    [Fact]
    public void ADeathWhileFallingAfterTheBossStartsAFreshRunOnHomesFloor()
    {
        // The boss is killed outright, which must set falling before the player dies lower down.
        Run("load Boss", "frames 5");
        Boss boss = Object.FindObjectsOfType<Boss>()[0];
        boss.takeHit(5, 0, boss.transform.position, true);
        Assert.True(boss.dead && LoopController.Main.falling);
        Run("load Level4", "frames 5");
        // 5 damage kills the player on Level4 while falling is still set.
        crumb.takeHit(5, 300, leftOfPlayer);
        Frames(130);
        Assert.Equal("Home", Game.Scene);
        Assert.Equal((0, false), (LoopController.Main.loopCount, LoopController.Main.falling));
        // A y under 100 is Home's floor, not the height a falling arrival would have.
        Assert.True(crumb.transform.position.y < 100);
    }

    [Fact]
    public void AimFollowsMouseOrStickAndTheCameraFollowsThePlayer()
    {
        // The mouse aim is straight right at the player's height, so the direction's x is 1 and
        // the cursor sits on the aim point.
        Run("aim 200 12", "frames 20");
        Assert.Equal(1, PlayerController.Main.getVectorDir().x, 2);
        Assert.Equal(200, PlayerCursor.Main.transform.position.x, 0);

        // The stick pins the cursor 256 from the player along its angle.
        Run("axis LookVertical 1", "frames 20");
        Assert.Equal(1, PlayerController.Main.getVectorDir().y, 2);
        Assert.Equal(crumb.transform.position.y + 256, PlayerCursor.Main.transform.position.y, 0);

        // Placed far up and right; after 20 frames the camera must be near the player, within the
        // ranges below.
        place(300, 1000);
        Frames(20);
        Assert.InRange(CameraController.Main.transform.position.y, 850, 1050);
        Assert.InRange(CameraController.Main.transform.position.x, 250, 448);
    }

    [Fact]
    public void FallDamageStartsAtTheThresholdAndPassesInvulnerability()
    {
        void land(float fallen)
        {
            // With grounded false, the next frame counts as a landing after falling fallen units.
            crumb.grounded = false;
            crumb.fallingAmount.min = fallen;
            Frames(1);
        }
        // One unit short of the threshold in max: no damage.
        land(crumb.fallingAmount.max - 1);
        Assert.Equal(5, crumb.stats.health.min);
        // Invulnerability does not stop fall damage at the threshold.
        crumb.invulnerable = true;
        land(crumb.fallingAmount.max);
        Assert.Equal(4, crumb.stats.health.min);
        // A long fall in slow motion (short frames) still reaches the threshold.
        crumb.fallingAmount.min = 0;
        for (int i = 0; i < 300; i++)
        {
            // Set on every frame, so all 300 frames run at half scale.
            Time.timeScale = 0.5f;
            (crumb.transform.position, crumb.rB.velocity) = (new Vector2(0, 2000), new Vector2(0, -250));
            Frames(1);
        }
        Assert.True(crumb.fallingAmount.min >= crumb.fallingAmount.max);
    }

    [Theory]
    [InlineData("invulnerable")]
    [InlineData("disabled")]
    [InlineData("invincible")]
    [InlineData("no health")]
    public void RefusedHitsHurtNothingAndDropNoSilver(string state)
    {
        PlayerSilver.Main.amount = 10;
        // The no-health case starts at 0 health, the others at 5; each case sets just one refusing
        // condition.
        int health = state == "no health" ? 0 : 5;
        crumb.stats.health.min = health;
        crumb.invulnerable = state == "invulnerable";
        PlayerController.Main.disabled = state == "disabled";
        crumb.stats.invincible = state == "invincible";
        crumb.takeHit(1, 300, leftOfPlayer);
        // A hit that lands freezes time; a refused one leaves the scale at 1.
        Assert.Equal(1, Time.timeScale);
        // Two frames, as for a hit that drops silver, before checking that nothing was dropped.
        Frames(2);
        Assert.Equal(health, crumb.stats.health.min);
        Assert.Equal(10, PlayerSilver.Main.amount);
        Assert.Equal(0, silverPieces);
        Assert.False(crumb.dead);
    }

    [Fact]
    public void ExtraJumpNeedsOneLeftAndAQuarterSecondSinceTheLastJump()
    {
        place(0, 600);
        // One frame in the air before extraJump is called directly.
        Frames(1);
        crumb.extraJumps.min = 0;
        crumb.timeSinceJump = 1;
        crumb.extraJump(Vector2.up, Vector2.zero);
        Assert.True(crumb.rB.velocity.y <= 0, "none left");

        crumb.extraJumps.min = 1;
        crumb.timeSinceJump = 0.2f;
        crumb.extraJump(Vector2.up, Vector2.zero);
        // 0.2 s is under the 0.25 s gap: no jump, and the count is kept.
        Assert.True(crumb.rB.velocity.y <= 0, "too soon");
        Assert.Equal(1, crumb.extraJumps.min);

        // Exactly 0.25 s is enough: one jump is used, at 0.75 of jumpPower.
        crumb.timeSinceJump = 0.25f;
        crumb.extraJump(Vector2.up, Vector2.zero);
        Assert.Equal(0, crumb.extraJumps.min);
        Assert.Equal(crumb.jumpPower * 0.75f, crumb.rB.velocity.y, 1);
    }

    [Fact]
    public void HiddenSavingsKeepsSilverAndGimpMaskDropsFreeBits()
    {
        // 10 silver with one HiddenSavings loses 10 / 3 = 3; one GimpMask adds 2 bits at no cost.
        PlayerKnowledge.Main.knowledgeDict[Knowledge.Name.HiddenSavings].quantity = 1;
        PlayerKnowledge.Main.knowledgeDict[Knowledge.Name.GimpMask].quantity = 1;
        PlayerSilver.Main.amount = 10;
        crumb.takeHit(1, 300, leftOfPlayer);
        Frames(2);
        // 10 - 3 = 7 silver kept.
        Assert.Equal(7, PlayerSilver.Main.amount);
        // The 3 lost pieces plus the 2 free bits.
        Assert.Equal(5, silverPieces);
    }

    [Fact]
    public void PointerArrowMarkIShowsPastIRangesAndSitsAtIRanges()
    {
        Image[] marks = PlayerController.Main.pointerArrow.abilityMark.list.ToArray();
        // No ranged ability in the slot: no marks.
        Run("aim 472 12", "frames 20");
        Assert.All(marks, m => Assert.False(m.gameObject.activeSelf));

        // The cursor 600 away with a 256 range: past 1 and 2 ranges, not 3.
        PlayerController.Main.abilities[0] = PlayerController.Main.airdash;
        Frames(1);
        // 600 / 256 is about 2.3, so only the first two marks show.
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(marks, m => m.gameObject.activeSelf));
        // Each mark sits one more range out: 1, 2 and 3 times 256.
        Assert.Equal(new[] { 256f, 512f, 768f }, System.Array.ConvertAll(marks, m => m.transform.localPosition.x));
    }
}
