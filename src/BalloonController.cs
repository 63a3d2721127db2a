/*
 * Drives a physics balloon whose air supply sets its size and state: too much air pops it, and
 * running out deflates it. ApplyInputs stores a direction and a thrust flag. FixedUpdate turns
 * them into a rigidbody force (a thrust, a grounded hop or a weak in-air push), then advances the
 * invincibility, pop and deflation timers and refills a deflated balloon. IncreaseAirSupply and
 * DecreaseAirSupply lead into popping and deflating, and each resizes the balloon through the
 * sizes table. Subclasses hook in through OnAwake, OnUpdate, CheckLatentCollisions and an
 * overridable SetPopped. Thrust and inflate loops share one AudioSource, while stretch and neon
 * sounds play on child objects.
 */
using System;
using UnityEngine;

public class BalloonController : MonoBehaviour
{
    public float initialAirSupply = 5f;
    public float maxAirSupply = 20f;
    public float warnAirSupply = 17f;
    public float poppedPenalty = 3f;
    public float movementForce = 80f;
    public float inAirMovementForce = 5f;
    public float jumpForce = 400f;
    public float thrustForce = 40f;
    public float thrustAirConsumption = 2f;

    public AudioClip popSound;
    public float popSoundVol = 1.0f;
    public GameObject popParticle;
    public AudioClip inflateSound;
    public float inflateSoundVol = 1.0f;
    public AudioClip stretchSound;
    public float stretchSoundVol = 1.0f;
    public AudioClip thrustSound;
    public float thrustSoundVol = 0.25f;
    public AudioClip neonSound;
    public float neonSoundVol = 1.0f;
    public int points;

    public GameObject followShadowTemplate;
    public GameObject pointsFloaterPrefab;
    public GameObject bonusFloaterPrefab;

    /// <summary>
    /// Seconds a deflated balloon waits in the air before refilling. The inverse sets the refill
    /// rate so that a full initialAirSupply returns over that same time.
    /// </summary>
    private const float deflatedPenalty = 3f;
    private const float invDeflatedPenalty = 1f / deflatedPenalty;

    protected float ringTimer;

    internal float airSupply;
    internal bool deflated;
    private float deflatedTimer;
    internal bool popped;
    private float poppedTimer;
    /// <summary>
    /// When set, a pop is final: the pop is counted, and the object and its shadow are destroyed
    /// after 3 seconds. Otherwise the balloon recovers after poppedPenalty seconds as deflated and
    /// invincible.
    /// </summary>
    public bool poppedIsDeath;

    protected AchievementWatcher achievementWatcher;
    private GameObject stretchAudio;
    private GameObject thrustAudio;
    private GameObject neonAudio;

    private bool grounded;
    private Vector3 force;
    private bool isThrusting;

    /// <summary>
    /// Scale per whole unit of air, which CalculateNewSize interpolates. It reads index and
    /// index+1, so airSupply must stay below 21. The default maxAirSupply of 20 keeps it there.
    /// </summary>
    private float[] sizes = { 0.10f, 0.15f, 0.20f, 0.30f, 0.40f, 0.50f,
                                0.55f, 0.60f, 0.65f, 0.70f, 0.75f, 0.78f,
                                0.81f, 0.84f, 0.87f, 0.90f, 0.92f, 0.94f,
                                0.96f, 0.98f, 1.00f, 1.00f };
    /// <summary>
    /// While this is positive, pops are ignored and overfilling clamps at maxAirSupply instead of
    /// popping.
    /// </summary>
    public float invincibleTimer;
    private bool playingInflateAudio;
    private bool playingThrustAudio;

    private GameObject follower;
    private AudioSource audioSource;
    private ParticleEmitter emitter;
    private LevelStatus levelStatus;

    /// <summary>
    /// Set to 0.5 when a grounded hop begins. Grounded pushes are allowed while it is at least 0.3
    /// or has run out, which gives about 0.2 seconds of push and then a 0.3 second pause.
    /// </summary>
    private float bounceCooldown;

    /// <summary>
    /// Set on every deflation and never cleared here.
    /// </summary>
    internal bool hasBeenDeflated;

    public void Awake()
    {
        airSupply = initialAirSupply;
        CalculateNewSize();

        follower = (GameObject)Instantiate(followShadowTemplate);
        ShadowFollow shadowFollow = (ShadowFollow)follower.GetComponent(typeof(ShadowFollow));
        shadowFollow.followedObject = transform;

        audioSource = (AudioSource)GetComponent(typeof(AudioSource));
        if (!audioSource)
        {
            Debug.Log("BalloonController could not find AudioSource component");
        }
        // Makes the shared AudioSource pause while timeScale is 0.
        gameObject.AddComponent(typeof(AudioPauser));
        emitter = (ParticleEmitter)GetComponent(typeof(ParticleEmitter));
        achievementWatcher = Director.achievementWatcher;
        levelStatus = Director.levelStatus;
        // Runs last so that subclasses can rely on the references gathered above.
        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }

    public void ApplyInputs(Vector3 newForce, bool newIsThrusting)
    {
        // Without a LevelStatus, inputs always apply. While objects may not move, the stored force
        // and thrust are cleared and the thrust loop is stopped.
        if (!levelStatus || levelStatus.objectsCanMove)
        {
            // A deflated or popped balloon keeps its old force here, but FixedUpdate zeroes force
            // for any inactive balloon.
            if (!deflated && !popped)
            {
                force = newForce;
                isThrusting = newIsThrusting;
            }
            else
            {
                isThrusting = false;
            }
        }
        else
        {
            force = Vector3.zero;
            isThrusting = false;
            StopThrustAudio();
        }
    }

    private void Update()
    {
        if (isThrusting && playingThrustAudio)
        {
            // While thrusting, the pitch is picked at random between 0.4 and 1.2 each frame.
            audioSource.pitch = UnityEngine.Random.value * 0.8f + 0.4f;
        }
        OnUpdate();
    }

    protected virtual void OnUpdate()
    {
    }

    private void FixedUpdate()
    {
        Quaternion balloonRotation = transform.localRotation;
        if (bounceCooldown > 0f)
        {
            bounceCooldown -= Time.fixedDeltaTime;
        }

        if (invincibleTimer > 0f)
        {
            invincibleTimer -= Time.fixedDeltaTime;
            if (emitter)
            {
                // Particles show during invincibility and stop for its last 1.5 seconds.
                if (invincibleTimer > 1.5f)
                {
                    emitter.emit = true;
                }
                else
                {
                    emitter.emit = false;
                }
            }
        }

        bool active = !deflated && !popped;
        if (active)
        {
            // Inputs longer than 1 are cut to unit length so that diagonal input does not push
            // harder.
            if (force.magnitude > 1f)
            {
                force.Normalize();
            }
            if (isThrusting)
            {
                StartThrustAudio();
                // A shorter input is lifted into a unit vector by filling in y. Input (0.6, 0, 0)
                // becomes (0.6, 0.8, 0), and 40 times that is (24, 32, 0).
                if (force.magnitude < 1f)
                {
                    force.y = (float)Math.Sqrt(1f - force.x * force.x - force.z * force.z);
                }
                force = thrustForce * force;
                // Thrust always has at least 10 upward, and the balloon tilts toward the thrust
                // direction.
                if (force.y < 10f)
                {
                    force.y = 10f;
                }
                balloonRotation = Quaternion.FromToRotation(Vector3.up, force);
                // Inside FixedUpdate Time.deltaTime is the fixed step, so air drains at
                // thrustAirConsumption per second. Once the air is gone the balloon deflates and
                // gets no force this step.
                if (!DecreaseAirSupply(Time.deltaTime * thrustAirConsumption))
                {
                    force = Vector3.zero;
                }
            }
            else if (grounded && ((bounceCooldown <= 0f) || (bounceCooldown >= 0.3f)))
            {
                StopThrustAudio();
                // A grounded move becomes a hop. Full input of length 1 gives 0.625 up, so
                // multiplying by movementForce 80 pushes 80 sideways and 50 up.
                force.y = force.magnitude * 0.625f;
                force *= movementForce;
                // Only a real push, with squared size over 0.1, starts the cooldown, and only when
                // no push window is already open.
                if ((force.sqrMagnitude > 0.1f) && (bounceCooldown < 0.3f))
                {
                    bounceCooldown = 0.5f;
                }
            }
            else
            {
                StopThrustAudio();
                force *= inAirMovementForce;
            }
        }
        else
        {
            force = Vector3.zero;
            StopThrustAudio();
        }

        if (rigidbody)
        {
            rigidbody.AddForce(force);
        }
        // When not thrusting, the target is the current rotation, so any existing tilt is kept.
        transform.localRotation = Quaternion.Lerp(transform.localRotation, balloonRotation, 25f * Time.deltaTime);

        if (!popped)
        {
            // Near full air the body shivers. At airSupply 19 with warnAirSupply 17, the offset is
            // 0.025 and the frequency factor 2.5, and both grow as the balloon fills.
            if (airSupply >= warnAirSupply)
            {
                float shivMagnitude = 0.01f * (airSupply - warnAirSupply) + 0.005f;
                float shivFreq = 0.5f + (airSupply - warnAirSupply);
                Vector3 shivVector = new Vector3(shivMagnitude * Mathf.Sin(Time.fixedTime * 20.4f * shivFreq),
                                                shivMagnitude * Mathf.Sin(Time.fixedTime * 21.6f * shivFreq),
                                                shivMagnitude * Mathf.Sin(Time.fixedTime * 22.2f * shivFreq));
                rigidbody.position += shivVector;
                StartStretchAudio();
            }
            else
            {
                StopStretchAudio();
            }
            // Gives subclasses a check every step while the balloon is deflated.
            if (!IsActive())
            {
                CheckLatentCollisions();
            }
        }
        if (popped && !poppedIsDeath)
        {
            poppedTimer += Time.deltaTime;
            // After poppedPenalty seconds a non-fatal pop becomes a deflated, invincible balloon.
            if (poppedTimer >= poppedPenalty)
            {
                popped = false;
                invincibleTimer = 6f;
                SetDeflated();
            }
        }

        if (deflated)
        {
            // Invincibility is held at 6 seconds for the whole deflation, then cut to 3 once the
            // balloon is full again.
            if (invincibleTimer > 0f)
            {
                invincibleTimer = 6f;
            }
            deflatedTimer += Time.deltaTime;
            // Refilling starts after the wait, or straight away when grounded, at initialAirSupply
            // / deflatedPenalty per second. With the defaults 5 and 3, refilling from 0 takes 3
            // seconds.
            if ((deflatedTimer >= deflatedPenalty) || grounded)
            {
                StartInflateAudio();
                IncreaseAirSupply(initialAirSupply * invDeflatedPenalty * Time.deltaTime);
                if (airSupply >= initialAirSupply)
                {
                    airSupply = initialAirSupply;
                    if (invincibleTimer > 0f)
                    {
                        invincibleTimer = 3f;
                    }
                    ClearDeflated();
                }
            }
        }
        if (ringTimer > 0f)
        {
            ringTimer -= Time.deltaTime;
        }
        // Cleared every step. The collision callbacks set it again from contacts, so it only
        // reflects current ground contact.
        grounded = false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        CheckForGrounded(collision);
    }

    private void OnCollisionStay(Collision collision)
    {
        CheckForGrounded(collision);
    }

    private void CheckForGrounded(Collision collision)
    {
        // Only layers 10 and 12 count, and only contacts whose normal is within 60 degrees of
        // straight up (a dot product above 0.5).
        if ((collision.gameObject.layer == 10) || (collision.gameObject.layer == 12))
        {
            foreach (ContactPoint contact in collision.contacts)
            {
                Vector3 normal = contact.normal;
                float dot = Vector3.Dot(normal, Vector3.up);
                if (dot > 0.5)
                {
                    grounded = true;
                }
            }
        }
    }

    protected virtual void CheckLatentCollisions()
    {
    }

    public bool IncreaseAirSupply(float amount)
    {
        // Returns false and adds nothing while popped. Overfilling pops and empties the balloon
        // unless it is invincible, in which case the air clamps at maxAirSupply.
        if (!popped)
        {
            airSupply += amount;
            if (airSupply > maxAirSupply)
            {
                if (invincibleTimer > 0f)
                {
                    airSupply = maxAirSupply;
                }
                else
                {
                    airSupply = 0f;
                    SetPopped();
                }
            }
            else
            {
                CalculateNewSize();
            }
            return true;
        }
        return false;
    }

    public bool DecreaseAirSupply(float amount)
    {
        bool hasAirLeft = true;
        // Dropping below zero clamps the air to 0, deflates the balloon and returns false. The
        // size is then left to SetDeflated's flat scale.
        airSupply -= amount;
        if (airSupply < 0f)
        {
            airSupply = 0f;
            hasAirLeft = false;
            SetDeflated();
        }
        else
        {
            CalculateNewSize();
        }
        return hasAirLeft;
    }

    private void CalculateNewSize()
    {
        // The whole part picks two table entries and the fraction blends them. For example,
        // airSupply 5.5 lands halfway between 0.50 and 0.55, giving a scale of 0.525.
        int sizeIndex = (int)airSupply;
        float size0 = sizes[sizeIndex];
        float size1 = sizes[sizeIndex + 1];
        float scalar = Mathf.Lerp(size0, size1, airSupply - sizeIndex);
        transform.localScale = new Vector3(scalar, scalar, scalar);
    }

    public virtual void SetPopped()
    {
        // Ignored while already popped or invincible, so overlapping hits count only once.
        if ((popped) || (invincibleTimer > 0f))
        {
            return;
        }
        StopStretchAudio();
        StopNeonAudio();
        if (deflated)
        {
            ClearDeflated();
        }
        if (popSound)
        {
            AudioSource.PlayClipAtPoint(popSound, transform.position, popSoundVol);
        }
        if (popParticle)
        {
            Instantiate(popParticle, transform.position, transform.rotation);
        }
        popped = true;
        airSupply = 0f;
        poppedTimer = 0f;
        transform.localScale = new Vector3(0.16f, 0.08f, 0.05f);
        // Gravity is turned on so the flattened, popped balloon falls.
        rigidbody.useGravity = true;
        if (poppedIsDeath)
        {
            Director.playerController.balloonsPopped++;
            if (achievementWatcher)
            {
                achievementWatcher.BalloonPopped();
            }
            Destroy(gameObject, 3f);
            Destroy(follower, 3f);
        }
        // The score gains points times the multiplier, but the floater shows only the base points.
        // A second " xN" floater appears when the multiplier is above 1.
        if (points > 0)
        {
            PlayerController playerController = Director.playerController;
            int multiplier = playerController.scoreMultiplier;
            int newPoints = points * multiplier;
            playerController.score += newPoints;
            playerController.MultiplierRaised();
            GameObject newFloater = (GameObject)Instantiate(pointsFloaterPrefab, transform.position, Quaternion.identity);
            TextMesh textMesh = (TextMesh)newFloater.GetComponent(typeof(TextMesh));
            textMesh.text = points.ToString();
            Destroy(newFloater, 2f);
            if (multiplier > 1)
            {
                newFloater = (GameObject)Instantiate(
                            bonusFloaterPrefab, transform.position + new Vector3(0f, -0.2f, 0f), Quaternion.identity);
                textMesh = (TextMesh)newFloater.GetComponent(typeof(TextMesh));
                textMesh.text = " x" + multiplier.ToString();
                Destroy(newFloater, 2f);
            }
        }
    }

    public void SetDeflated()
    {
        deflated = true;
        hasBeenDeflated = true;
        // Restarts the deflation wait that FixedUpdate measures.
        deflatedTimer = 0f;
        transform.localScale = new Vector3(0.08f, 0.08f, 0.05f);
    }

    private void StartInflateAudio()
    {
        // The flag keeps the loop from restarting every step. StopAudio clears it when deflation
        // ends.
        if (!playingInflateAudio && (inflateSound != null))
        {
            audioSource.clip = inflateSound;
            audioSource.volume = inflateSoundVol;
            audioSource.pitch = 1.5f;
            audioSource.loop = true;
            audioSource.Play();
            playingInflateAudio = true;
        }
    }

    private void StopAudio()
    {
        // Stops whatever loop the shared source is playing and clears both flags.
        audioSource.Stop();
        playingInflateAudio = false;
        playingThrustAudio = false;
    }

    private void StartStretchAudio()
    {
        // Created once on a child object so it follows the balloon and leaves the shared source
        // free. It is destroyed when air drops below warnAirSupply or on a pop.
        if ((stretchAudio == null) && (stretchSound != null))
        {
            stretchAudio = new GameObject("Stretching...");
            stretchAudio.transform.position = transform.position;
            stretchAudio.transform.parent = transform;
            AudioSource stretchSource = (AudioSource)stretchAudio.AddComponent(typeof(AudioSource));
            stretchSource.clip = stretchSound;
            stretchSource.volume = stretchSoundVol;
            stretchSource.pitch = 1.2f;
            stretchSource.loop = true;
            stretchAudio.AddComponent(typeof(AudioPauser));
            stretchSource.Play();
        }
    }

    private void StopStretchAudio()
    {
        if (stretchAudio != null)
        {
            Destroy(stretchAudio);
            stretchAudio = null;
        }
    }

    private void StartThrustAudio()
    {
        if (!playingThrustAudio)
        {
            audioSource.clip = thrustSound;
            audioSource.volume = thrustSoundVol;
            audioSource.pitch = 1.5f;
            audioSource.loop = true;
            audioSource.Play();
            playingThrustAudio = true;
        }
    }

    private void StopThrustAudio()
    {
        // Stops only when the thrust loop is playing, so the inflate loop on the same source keeps
        // running.
        if (playingThrustAudio)
        {
            StopAudio();
        }
    }

    protected void StartNeonAudio()
    {
        if (neonSound != null)
        {
            AudioSource neonSource;
            // The child object is made once and reused on later calls.
            if (neonAudio == null)
            {
                neonAudio = new GameObject("Neon...");
                neonAudio.transform.position = transform.position;
                neonAudio.transform.parent = transform;
                neonSource = (AudioSource)neonAudio.AddComponent(typeof(AudioSource));
                neonSource.clip = neonSound;
                neonSource.volume = neonSoundVol;
                neonSource.pitch = 0.96f;
                neonSource.loop = false;
                neonAudio.AddComponent(typeof(AudioPauser));
            }
            else
            {
                neonSource = neonAudio.audio;
            }
            neonSource.Play();
        }
    }

    protected void StopNeonAudio()
    {
        if (neonAudio != null)
        {
            // Destroyed after 0.2 seconds, which cuts short a clip that is still playing.
            Destroy(neonAudio, 0.2f);
            neonAudio = null;
        }
    }

    public void ClearDeflated()
    {
        deflated = false;
        StopAudio();
    }

    public bool IsActive()
    {
        // Active means neither popped nor deflated, the same test FixedUpdate uses before applying
        // input.
        return !popped && !deflated;
    }
}
