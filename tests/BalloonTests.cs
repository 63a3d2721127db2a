/*
 * Exercises the player and enemy balloons of the Level1 scene. Each test loads the level through
 * the HostTest base, takes the player from Director and changes air, inputs or collisions
 * directly. It then steps time with Engine.Frame (one Dt) or Engine.Run (seconds) and checks air,
 * size, popping, deflation, movement, stretching and score.
 */
using UnityEngine;
using Xunit;

public class BalloonTests : HostTest
{
    [Fact]
    public void AirSetsTheSizeAndOverInflationPopsThenTheBalloonDeflatesAndRefills()
    {
        Load("Level1");
        PlayerController player = Director.playerController;
        // From the level's starting air of 5, this gives 10 and a scale of 0.75; adding 11 more
        // asks for 21, which pops.
        player.IncreaseAirSupply(5f);
        Assert.Equal(0.75f, player.transform.localScale.x, 3);
        player.IncreaseAirSupply(11f);
        Assert.True(player.popped && player.hasBeenPopped);
        // Three seconds after the pop the balloon is deflated and invincible; by 9.3 seconds it
        // has refilled to 5 air, with some invincibility still left.
        Engine.Run(3.1f);
        Assert.True(player.deflated && !player.popped && player.invincibleTimer > 0f);
        Engine.Run(6.2f);
        Assert.False(player.deflated);
        Assert.Equal(5f, player.airSupply);
        Assert.InRange(player.invincibleTimer, 0.01f, 3f);
    }

    [Fact]
    public void InvincibilityBlocksPopsAndCapsTheAir()
    {
        Load("Level1");
        PlayerController player = Director.playerController;
        // Setting the timer directly makes the pop be ignored, and 5 plus 30 air is held at 20.
        player.invincibleTimer = 2f;
        player.SetPopped();
        player.IncreaseAirSupply(30f);
        Assert.False(player.popped || player.hasBeenPopped);
        Assert.Equal(20f, player.airSupply);
    }

    [Fact]
    public void ThrustTiltsLiftsAndUsesAirUntilItRunsOutAndDeflates()
    {
        Load("Level1");
        PlayerController player = Director.playerController;
        player.ApplyInputs(new Vector3(1f, 0f, 0f), true);
        Engine.Frame(Dt);
        Assert.True(player.rigidbody.velocity.y > 0f && player.rigidbody.velocity.x > 0f);
        Assert.True(player.airSupply < 5f && player.transform.rotation != Quaternion.identity);
        // No new inputs follow, yet three seconds drain the air, so the thrust keeps acting across
        // frames; running dry deflates the balloon without counting as a pop.
        Engine.Run(3f);
        Assert.True(player.deflated && player.hasBeenDeflated);
        Assert.False(player.hasBeenPopped);
    }

    [Fact]
    public void GroundedMovesHopAndADeflatedBalloonRefillsOnLanding()
    {
        Load("Level1");
        PlayerController player = Director.playerController;
        Collision ground = new Collision(Body("Ground", 10, "Untagged", Vector3.zero), new ContactPoint(Vector3.up));
        // Before any contact, a move without thrust gives no vertical speed; after the
        // upward-facing contact, the next frame hops.
        player.ApplyInputs(new Vector3(1f, 0f, 0f), false);
        Engine.Frame(Dt);
        Assert.Equal(0f, player.rigidbody.velocity.y, 3);
        player.gameObject.SendMessage("OnCollisionEnter", ground);
        Engine.Frame(Dt);
        Assert.True(player.rigidbody.velocity.y > 0.5f);
        // Taking 10 air empties the balloon to exactly 0, not below, and a contact that stays then
        // refills it.
        player.DecreaseAirSupply(10f);
        Engine.Frame(Dt);
        Assert.True(player.deflated && player.airSupply == 0f);
        player.gameObject.SendMessage("OnCollisionStay", ground);
        Engine.Frame(Dt);
        Assert.True(player.airSupply > 0f);
    }

    [Fact]
    public void InputsAreDroppedWhileObjectsCannotMove()
    {
        Load("Level1");
        PlayerController player = Director.playerController;
        Director.levelStatus.objectsCanMove = false;
        player.ApplyInputs(new Vector3(1f, 0f, 0f), true);
        Engine.Frame(Dt);
        Assert.Equal(5f, player.airSupply);
        Assert.Equal(0f, player.rigidbody.velocity.magnitude);
    }

    [Fact]
    public void OverWarnAirTheBalloonShiversWithItsStretchSound()
    {
        Load("Level1");
        PlayerController player = Director.playerController;
        // A clip is assigned so the stretch sound can play; 13 more air makes 18, above the
        // warning level, and dropping back to 13 removes the Stretching... object.
        player.stretchSound = new AudioClip();
        player.IncreaseAirSupply(13f);
        Vector3 before = player.transform.position;
        Engine.Frame(Dt);
        Assert.NotEqual(before, player.transform.position);
        Assert.True(Named<AudioSource>("Stretching...").isPlaying);
        player.DecreaseAirSupply(5f);
        Engine.Frame(Dt);
        Assert.Null(GameObject.Find("Stretching..."));
    }

    [Fact]
    public void PoppingAnEnemyScoresItsPointsTimesTheMultiplierWithFloaters()
    {
        Load("Level1");
        PlayerController player = Director.playerController;
        BalloonController enemy = Named<BalloonController>("AggressiveBalloon");
        GameObject second = (GameObject)UnityEngine.Object.Instantiate(enemy.gameObject);
        enemy.SetPopped();
        // The first pop scores 100 at multiplier 1; the copy then scores 100 times 2, giving 300
        // and the x2 floater, and the multiplier moves on to 3.
        Assert.Equal(100, player.score);
        Assert.Equal("100", Named<TextMesh>("PointsFloater").text);
        ((BalloonController)second.GetComponent(typeof(BalloonController))).SetPopped();
        Assert.Equal(300, player.score);
        Assert.Equal(" x2", Named<TextMesh>("BonusFloater").text);
        Assert.Equal(3, player.scoreMultiplier);
        Assert.Equal(3, player.highestMultiplier);
        Assert.Equal(2, player.balloonsPopped);
        Assert.False(player.hasBeenPopped);
        Engine.Run(3.1f);
        Assert.Null(GameObject.Find("AggressiveBalloon"));
        Assert.Null(GameObject.Find("PointsFloater"));
    }
}
