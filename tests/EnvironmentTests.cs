/*
 * Builds environment scripts inside a loaded Level1, drives them with trigger messages sent by
 * hand and with single frames, and then checks bodies, renderers, particle emission, audio and the
 * engine log. Each test loads the level first and then creates its own components through
 * Scenes.Make. It steps frames between each message and the assertion that reads its result.
 */
using UnityEngine;
using Xunit;

public class EnvironmentTests : HostTest
{
    [Fact]
    public void WindPushesBodiesAndVariesItsSoundsPitch()
    {
        Load("Level1");
        Wind wind = Scenes.Make<Wind>("Wind");
        wind.force = new Vector3(0f, 0f, 600f);
        // The gust audio source is a child of the wind object, and the test expects its pitch to
        // change from frame to frame while staying within 0.5 to 1.5.
        AudioSource sound = Scenes.Make<AudioSource>("Gust");
        sound.transform.parent = wind.transform;
        Collider body = Body("Crate", 0, "Untagged", Vector3.zero);
        // Gravity is off, so any gain in z velocity can only come from the wind's push of 600
        // along z.
        body.rigidbody.useGravity = false;
        Engine.Frame(Dt);
        // The trigger message falls between two frames, and the velocity is read only after the
        // second one.
        wind.gameObject.SendMessage("OnTriggerStay", body);
        Engine.Frame(Dt);
        Assert.True(body.rigidbody.velocity.z > 0f);
        float pitch = sound.pitch;
        Engine.Frame(Dt);
        Assert.InRange(sound.pitch, 0.5f, 1.5f);
        // Two pitches sampled one frame apart must differ, so a pitch set once and then left alone
        // fails here.
        Assert.NotEqual(pitch, sound.pitch);
    }

    [Fact]
    public void TriggersSweepActivateSwitchLightingAndStopWeather()
    {
        Load("Level1");
        Collider player = Body("Visitor", 8, "Player", Vector3.zero);
        Collider part = Body("Part", 0, "Untagged", Vector3.zero);
        GameObject whole = new GameObject("Whole");
        part.transform.parent = whole.transform;
        // The sweeper receives only the child collider, yet after the next frame the whole parent
        // object is expected to be destroyed.
        Scenes.Make<Sweeper>("Sweeper").gameObject.SendMessage("OnTriggerEnter", part);

        Activator activator = Scenes.Make<Activator>("Activator");
        activator.activatedObject = new GameObject("Secret");
        // Secret starts inactive, so GameObject.Find returns null for it until the activator turns
        // it on when the player enters, and it returns null again after the exit.
        activator.activatedObject.SetActiveRecursively(false);
        activator.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.NotNull(GameObject.Find("Secret"));

        LightingSwitcher lighting = Scenes.Make<LightingSwitcher>("Lighting");
        lighting.enclosure = Scenes.Make<Renderer>("Enclosure");
        lighting.enclosureInsideMaterial = new Material();
        lighting.enclosureOutsideMaterial = new Material();
        // When the player enters, its layer moves from 8 to 16 and the enclosure takes the inside
        // material; the exit below restores layer 8 and the outside material.
        lighting.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.Equal(16, player.gameObject.layer);
        Assert.Same(lighting.enclosureInsideMaterial, lighting.enclosure.material);

        ParticleEmitter weather = Scenes.Make<ParticleEmitter>("Snowfall");
        weather.tag = "Weather";
        // The emitter tagged Weather starts with emission off; after one frame the controller is
        // expected to have turned it on, and the player entering the shelter turns it off again.
        weather.emit = false;
        WeatherController shelter = Scenes.Make<WeatherController>("Shelter");
        Engine.Frame(Dt);
        // Assert.False on a destroyed Unity object relies on the object's bool conversion, which
        // is false once the object has been destroyed.
        Assert.False(whole);
        Assert.True(weather.emit);
        shelter.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.False(weather.emit);

        // The same exit goes to all three triggers so that each one's undo can be checked below.
        foreach (Component trigger in new Component[] { activator, lighting, shelter }) trigger.gameObject.SendMessage("OnTriggerExit", player);
        Assert.Null(GameObject.Find("Secret"));
        Assert.Equal(8, player.gameObject.layer);
        Assert.Same(lighting.enclosureOutsideMaterial, lighting.enclosure.material);
        Assert.True(weather.emit);
    }

    [Fact]
    public void ThemedObjectsTakeMaterialsByLayerLavaBubblesAndShadowsFollow()
    {
        Load("Level1");
        GameObject themeTemplate = Engine.Template("Theme", typeof(Theme));
        Theme theme = (Theme)themeTemplate.GetComponent(typeof(Theme));
        // The material arrays are filled on the template before Instantiate, and the assertions
        // compare the renderers against these same array entries.
        theme.indoorMaterials = new Material[] { new Material(), new Material() };
        theme.outdoorMaterials = new Material[] { new Material(), new Material() };
        UnityEngine.Object.Instantiate(themeTemplate);
        Renderer indoor = Scenes.Make<Renderer>("Wall");
        // The wall on layer 12 with materialIndex 1 should take indoor material 1; the tree keeps
        // its default layer and index and should take outdoor material 0.
        indoor.gameObject.layer = 12;
        ((ThemedObject)indoor.gameObject.AddComponent(typeof(ThemedObject))).materialIndex = 1;
        Renderer outdoor = Scenes.Make<Renderer>("Tree");
        outdoor.gameObject.AddComponent(typeof(ThemedObject));
        LavaBubble lava = Scenes.Make<LavaBubble>("Lava");
        // The shadow follows the player's x and z but stays at y 0, so the player at (3, 5, -2)
        // puts it at (3, 0, -2).
        Director.playerController.transform.position = new Vector3(3f, 5f, -2f);
        Engine.Frame(Dt);
        Assert.Same(theme.indoorMaterials[1], indoor.material);
        Assert.Same(theme.outdoorMaterials[0], outdoor.material);
        Transform shadow = GameObject.Find("Shadow").transform;
        Assert.Equal(3f, shadow.position.x);
        Assert.Equal(-2f, shadow.position.z);
        Assert.Equal(0f, shadow.position.y);
        // Over 600 frames, or 10 seconds at 1/60 s, the lowest lava y is tracked, and the bubble
        // must dip below -0.1 at some point.
        float deepest = 0f;
        for (int i = 0; i < 600; i++)
        {
            Engine.Frame(Dt);
            deepest = System.Math.Min(deepest, lava.transform.position.y);
        }
        Assert.True(deepest < -0.1f);
    }

    [Fact]
    public void AudioPausesWhileTimeStandsStillAndAnimationDebuggerLogsItsClip()
    {
        Load("Level1");
        AudioSource music = Scenes.Make<AudioSource>("Radio");
        music.gameObject.AddComponent(typeof(AudioPauser));
        music.Play();
        // A zero-length frame stands for stopped time, and the pauser should stop the music; the
        // next normal frame should start it again.
        Engine.Frame(0f);
        Assert.False(music.isPlaying);
        Engine.Frame(Dt);
        Assert.True(music.isPlaying);

        Animation animation = Scenes.Make<Animation>("Flag");
        animation.clip = new AnimationClip { name = "Wave" };
        animation.gameObject.AddComponent(typeof(AnimationDebugger));
        Engine.Frame(Dt);
        Assert.True(animation.isPlaying);
        // The last two log lines should be the clip name followed by its playing flag.
        Assert.Equal(new[] { "Wave", "True" }, Engine.log.GetRange(Engine.log.Count - 2, 2));
    }
}
