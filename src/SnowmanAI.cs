/*
 * Drives an enemy that lobs snowballs at the player. Each frame Update advances a cooldown timer.
 * When the cooldown has passed, the player is within attackDistance and the player is active,
 * ThrowSnowball plays the throw animation and arms a 0.55 s delay. When that delay runs out,
 * SpawnSnowball creates the projectile, so it appears in step with the animation. SpawnSnowball
 * solves a ballistic launch angle toward the player, adds the player's velocity, and destroys the
 * snowball after three seconds. Within a wider radius the enemy also turns on the horizontal plane
 * to track the player.
 */
using UnityEngine;

public class SnowmanAI : MonoBehaviour
{
    public float throwCooldown = 3.0f;
    public float attackDistance = 6.0f;
    public float throwVelocity = 6.0f;
    public GameObject projectilePrefab;
    public GameObject renderObject;
    public AudioClip projectileSound;
    private float throwTimer;
    private float spawnTimer;
    private PlayerController playerController;
    /// <summary>
    /// Squared form of attackDistance, cached in Start so that range checks compare against
    /// sqrMagnitude without a square root; changing attackDistance after Start does not update it.
    /// </summary>
    private float sqrAttackDistance;

    void Start()
    {
        playerController = Director.playerController;
        sqrAttackDistance = attackDistance * attackDistance;
    }
    
    void Update()
    {
        throwTimer += Time.deltaTime;
        
        Vector3 difference = transform.position - playerController.transform.position;
        if (throwTimer > throwCooldown && difference.sqrMagnitude <= sqrAttackDistance && playerController.IsActive())
        {
            throwTimer = 0.0f;
            ThrowSnowball();
        }
        
        // spawnTimer stays at zero until ThrowSnowball arms it, so the spawn fires once, on the
        // frame the timer crosses zero.
        if (spawnTimer > 0.0f)
        {
            spawnTimer -= Time.deltaTime;
            if (spawnTimer <= 0.0f)
            {
                SpawnSnowball();
            }
        }
        
        // Because both sides are squared, the 1.5 factor widens the radius by about 1.22 (the
        // square root of 1.5), so an attack distance of 6 becomes a turning radius of about 7.35.
        if (difference.sqrMagnitude <= sqrAttackDistance * 1.5f)
        {
            Quaternion rotation;
            Vector3 sensor = new Vector3(difference.x, 0.0f, difference.z);
            sensor.Normalize();
            // A zero flat offset, with the player straight above or below, stays zero after
            // Normalize, so no turn is applied.
            if (sensor.sqrMagnitude > float.Epsilon)
                rotation = Quaternion.LookRotation(sensor);
            else
                rotation = Quaternion.identity;
            if (rotation != Quaternion.identity)
            {
                // A lerp factor of 10 times deltaTime eases the turn; at 60 fps each frame closes
                // about a sixth of the remaining angle.
                transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, 10.0f * Time.deltaTime);
            }
        }
    }
    
    void ThrowSnowball()
    {
        if (renderObject != null)
        {
            renderObject.animation.Play("Throw");
        }
        
        spawnTimer = 0.55f;
    }
    
    void SpawnSnowball()
    {
        // The hand offset in local space, rotated to the enemy's facing but neither scaled nor
        // translated.
        Vector3 offset = Matrix4x4.TRS(Vector3.zero, transform.localRotation, Vector3.one).MultiplyPoint3x4(new Vector3(0.55f, 1.5f, 0.4f));
        
        GameObject snowball = (GameObject)Instantiate(projectilePrefab, transform.position + offset, transform.rotation);
        Vector3 difference = playerController.transform.position - transform.position - offset;
        float distance = new Vector3(difference.x, 0.0f, difference.z).magnitude;
        float height = difference.y;
        float sqrVelocity = throwVelocity * throwVelocity;
        float gravity = 9.81f;
        float theta = 45.0f;
        // This is the projectile discriminant v^4 - g(g x^2 + 2 y v^2). When it is negative the
        // target is out of reach, Pow returns NaN, the check below fails, and theta stays at 45
        // degrees.
        float squareRoot = Mathf.Pow(sqrVelocity * sqrVelocity - gravity * (gravity * distance * distance + 2 * height * sqrVelocity), 0.5f);
        
        if (squareRoot >= 0)
        {
            // Low-arc angle atan((v^2 - root) / (g x)), converted to degrees. Example with v=6 and
            // y=0: at x=3, 1296 - 866.1 = 429.9, the root is about 20.73, and atan(15.27 / 29.43)
            // is about 27.4 degrees. At x=5 the value goes negative, so the throw uses 45 degrees.
            theta = Mathf.Atan((sqrVelocity - squareRoot) / (gravity * distance)) / Mathf.PI * 180.0f;
        }

        Vector3 sensor = new Vector3(difference.x, 0.0f, difference.z);
        sensor.Normalize();
        
        float yaw = 0.0f;
        if (sensor.magnitude > float.Epsilon)
        {
            // Vector3.Angle is unsigned, so yaw is negated when the target lies toward +X; a
            // positive Y rotation would turn -Z toward -X.
            yaw = Vector3.Angle(-Vector3.forward, sensor);
            if (sensor.x > 0.0f)
            {
                if (yaw > 0.0f) yaw = -yaw;
            }
        }
        
        Quaternion launchAngle = Quaternion.Euler(theta, yaw, 0.0f);
        Matrix4x4 launchMatrix = Matrix4x4.TRS(Vector3.zero, launchAngle, Vector3.one);
        // The velocity starts along -Z, the same reference as the yaw. A positive pitch then tilts
        // it upward, and the yaw aims it at the target.
        Vector3 moveAngle = new Vector3(0.0f, 0.0f, -throwVelocity);
        moveAngle = launchMatrix.MultiplyPoint3x4(moveAngle);
        // Adding the player's current velocity leads a moving target.
        moveAngle += playerController.rigidbody.velocity;
        
        // VelocityChange applies the vector directly as velocity, ignoring the snowball's mass.
        snowball.rigidbody.AddForce(moveAngle, ForceMode.VelocityChange);
        Destroy(snowball, 3.0f);
        AudioSource.PlayClipAtPoint(projectileSound, transform.position);
    }
}
