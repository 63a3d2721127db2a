/*
 * Checks enemies and hazards in Level1 by moving the player controller to chosen spots, letting
 * engine time pass, and then asserting on rigidbody gravity and velocity, positions, and which
 * named objects still exist. Collisions and triggers are fed in by sending the messages straight
 * to the objects.
 */
using UnityEngine;
using Xunit;

public class WorldTests : HostTest
{
    [Fact]
    public void AnAggressiveBalloonDropsOnANearPlayerAndThrustsUpAtIt()
    {
        Load("Level1");
        BalloonController enemy = Named<BalloonController>("AggressiveBalloon");
        Engine.Frame(Dt);
        // Before the player comes near, the balloon floats with gravity off.
        Assert.False(enemy.rigidbody.useGravity);
        // With the player at (12, 1, 0), the balloon should drop within 0.5 s while its air supply
        // stays at 5.
        Director.playerController.transform.position = new Vector3(12f, 1f, 0f);
        Engine.Run(0.5f);
        Assert.True(enemy.rigidbody.useGravity && enemy.rigidbody.velocity.y < 0f);
        Assert.Equal(5f, enemy.airSupply);
        // A player 2 up and 2 across from the balloon makes it thrust, which is expected to use up
        // air.
        Director.playerController.transform.position = enemy.transform.position + new Vector3(2f, 2f, 0f);
        Engine.Run(0.1f);
        Assert.True(enemy.airSupply < 5f);
    }

    [Fact]
    public void TheGeneratorSpawnsDriftingBalloonsAndDestroysThoseEnteringIt()
    {
        Load("Level1");
        BalloonGenerator generator = Named<BalloonGenerator>("BalloonGenerator");
        GameObject balloon = GameObject.Find("MellowBalloon");
        MellowBalloonAI drift = (MellowBalloonAI)balloon.GetComponent(typeof(MellowBalloonAI));
        // The spawned balloon has a nonzero drift amplitude and one of the generator's materials,
        // and after 1 s it is no longer at x = -12.
        Assert.NotEqual(Vector3.zero, drift.oscillationAmplitude);
        Assert.Contains(((Renderer)balloon.GetComponent(typeof(Renderer))).material, generator.balloonMaterials);
        Engine.Run(1f);
        Assert.NotEqual(-12f, balloon.transform.position.x);
        Engine.Run(4.5f);
        // A collider is added so that the balloon can be passed to the generator's trigger.
        Collider collider = (Collider)balloon.AddComponent(typeof(Collider));
        generator.gameObject.SendMessage("OnTriggerEnter", collider);
        Engine.Frame(Dt);
        // After one frame this balloon is destroyed, while another object named MellowBalloon
        // still exists.
        Assert.False(balloon);
        Assert.NotNull(GameObject.Find("MellowBalloon"));
    }

    [Fact]
    public void ASnowmanTurnsToANearPlayerAndLobsASnowballOntoIt()
    {
        Load("Level1");
        Transform snowman = Named<SnowmanAI>("Snowman").transform;
        Transform player = Director.playerController.transform;
        // With the player at (4, 0, 12), the snowman has turned after 3 s but has thrown nothing
        // yet.
        player.position = new Vector3(4f, 0f, 12f);
        Engine.Run(3f);
        Assert.Null(GameObject.Find("Snowball"));
        Assert.NotEqual(Quaternion.identity, snowman.rotation);
        // By 3.6 s the model is animating and a snowball is in flight.
        Engine.Run(0.6f);
        Assert.True(Named<Animation>("SnowmanModel").isPlaying);
        // Frames step until the snowball passes the player's x, where it must be within 0.3 of the
        // player's y and z.
        Transform snowball = GameObject.Find("Snowball").transform;
        while (snowball.position.x < player.position.x) Engine.Frame(Dt);
        Assert.InRange(snowball.position.y, -0.3f, 0.3f);
        Assert.InRange(snowball.position.z, 11.7f, 12.3f);
        // Three seconds later the snowball is destroyed.
        Engine.Run(3f);
        Assert.False(snowball.gameObject);
    }

    [Fact]
    public void AnIcicleShakesWhenThePlayerPassesBelowThenFallsAndShattersOnTheGround()
    {
        Load("Level1");
        GameObject icicle = GameObject.Find("Icicle");
        Assert.Equal(3f, ((FallingIcicleAI)icicle.GetComponent(typeof(FallingIcicleAI))).attackDistance);
        // At z = -9.5 the icicle stays put with gravity off.
        Director.playerController.transform.position = new Vector3(0f, 0f, -9.5f);
        Engine.Frame(Dt);
        Assert.False(icicle.rigidbody.useGravity);
        // At z = -11 it shakes, so its x moves from 0, but it holds on for 0.5 s and has started
        // falling by 1.1 s.
        Director.playerController.transform.position = new Vector3(0f, 0f, -11f);
        Engine.Run(0.5f);
        Assert.NotEqual(0f, icicle.transform.position.x);
        Assert.False(icicle.rigidbody.useGravity);
        Engine.Run(0.6f);
        Assert.True(icicle.rigidbody.useGravity && icicle.rigidbody.velocity.y < 0f);
        // Hitting a body tagged Player breaks nothing.
        icicle.SendMessage("OnCollisionEnter", new Collision(Body("Player", 0, "Player", Vector3.zero)));
        Assert.Null(GameObject.Find("Shard"));
        // Hitting a body on layer 12 destroys the icicle after one frame.
        icicle.SendMessage("OnCollisionEnter", new Collision(Body("Floor", 12, "Untagged", Vector3.zero)));
        Engine.Frame(Dt);
        Assert.False(icicle);
        // The break leaves 20 shards, all gone within 3 s.
        Assert.Equal(20, Engine.objects.FindAll(o => o.name == "Shard").Count);
        Engine.Run(3f);
        Assert.Null(GameObject.Find("Shard"));
    }
}
