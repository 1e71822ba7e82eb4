/*
 * Drives an enemy that stays hidden until the player first sees it, then moves only while out of
 * the player's sight and freezes while watched. Each frame, Update tests the view cone and a wall
 * raycast, then arms delayed WakeUp or Sleep calls that set the awake flag; only while awake does
 * MoveToDestination steer the rigidbody along the current path. A repeating UpdateDestination asks
 * the Seeker for a fresh path to the player, and OnPathCalcComplete swaps it in. The audio loop
 * fades up on waking and drops to a quiet loop after sleeping.
 */
using UnityEngine;
using System.Collections;
using Pathfinding;

public class Enemy : MonoBehaviour {
    public float maxSpeed = 0.45f;
    public float wakeDelay = 0.8f;
    public float sleepDelay = 0.01f;
    public AudioClip sleepClip;

    private float initialPathUpdateInterval = 1.5f;
    private float closePathUpdateInterval = 0.3f;
    /// <summary>
    /// Squared so it compares directly with sqrMagnitude: 2.25 is 1.5 units, the range inside which
    /// paths refresh every 0.3 s instead of every 1.5 s.
    /// </summary>
    private float sqrClosePathUpdateDistance = 2.25f;
    private float currentPathUpdateInterval;
    private float nextWaypointDistance = 0.05f;
    /// <summary>
    /// 0.1 units squared; the final waypoint counts as reached inside that radius.
    /// </summary>
    private float sqrEndReachedDistance = 0.1f * 0.1f;

    /// <summary>
    /// These flags stop Update from re-arming the same Invoke every frame; each is cleared when its
    /// timer fires or when the opposite timer is armed.
    /// </summary>
    private bool wakeTimerStarted = false;
    private bool sleepTimerStarted = false;
    private bool awake = false;

    public GameObject player;
    private bool seenByPlayer = false;
    private bool gameOver = false;

    private Seeker seeker;
    private Vector2 destination;
    private Path path;
    private int currentWaypoint = 0;
    private Vector3 startPos;


    /// <summary>
    /// Returns the enemy to its spawn state: hidden, paused audio, asleep and unseen, with pending
    /// WakeUp, Sleep and LowVolume calls and the volume fade cancelled.
    /// </summary>
    public void Reset()
    {
        transform.position = startPos;
        GetComponent<SpriteRenderer>().enabled = false;
        currentPathUpdateInterval = initialPathUpdateInterval;
        audio.Pause();
        CancelInvoke("WakeUp");
        CancelInvoke("Sleep");
        CancelInvoke("LowVolume");
        StopCoroutine("RaiseVolume");

        wakeTimerStarted = false;
        sleepTimerStarted = false;
        awake = false;
        seenByPlayer = false;
        gameOver = false;
    }

    private void Start()
    {
        startPos = transform.position;
        seeker = GetComponent<Seeker>();

        Reset();
        // Reset runs first so currentPathUpdateInterval holds 1.5 s; the first path request is
        // immediate.
        InvokeRepeating("UpdateDestination", 0f, currentPathUpdateInterval);
    }

    private void Update()
    {
        bool targetInSight = InPlayerFieldOfView();

        if (seenByPlayer && !gameOver)
        {
            // Controls enemy awakening/sleeping
            if (!targetInSight && !wakeTimerStarted)
            {
                sleepTimerStarted = false;
                CancelInvoke("Sleep");
                Invoke("WakeUp", wakeDelay);
                wakeTimerStarted = true;
            }
            else if (targetInSight && !sleepTimerStarted)
            {
                // In sight, Sleep fires after only 0.01 s and any pending WakeUp is cancelled, so
                // being watched freezes the enemy almost at once.
                wakeTimerStarted = false;
                CancelInvoke("WakeUp");
                Invoke("Sleep", sleepDelay);
                sleepTimerStarted = true;
            }

            // Controls sprite visibility
            if (targetInSight)
            {
                GetComponent<SpriteRenderer>().enabled = true;
            }
            else
            {
                GetComponent<SpriteRenderer>().enabled = false;
            }

            // Controls enemy mobility
            if (!awake)
            {
                StopMoving();
            }
            else
            {
                MoveToDestination();
            }
        }
        else if (!seenByPlayer)
        {
            // Enemy enters the field of vision of the player
            if (targetInSight)
            {
                // First sighting only: the loop starts silent and RaiseVolume fades it up to 0.05;
                // from the next frame the branch above handles waking and sleeping.
                seenByPlayer = true;
                audio.Play();
                audio.volume = 0;
                StartCoroutine("RaiseVolume", 0.05f);
            }
        }
    }

    public void GameOver()
    {
        gameOver = true;
        DestroyPath();
        StopMoving();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<PlayerController>().GameOver();
            // The sprite is forced visible so the enemy shows even outside the view cone.
            GameObject.FindGameObjectWithTag("GameController").GetComponent<Game>().GameOver();
            GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    private void WakeUp()
    {
        if (!audio.isPlaying)
        {
            audio.Play();
        }
        CancelInvoke("LowVolume");
        StartCoroutine("RaiseVolume", 1.0f);
        awake = true;
        wakeTimerStarted = false;
    }

    /// <summary>
    /// Lerps toward 1.0 whatever the target and stops once volume reaches value. At 60 fps each
    /// step closes about 3.3% of the gap: from 0 toward 0.05 it goes 0.033, then about 0.065,
    /// ending after two frames.
    /// </summary>
    private IEnumerator RaiseVolume(float value)
    {
        while (audio.volume < value)
        {
            audio.volume = Mathf.Lerp(audio.volume, 1.0f, Time.deltaTime * 2.0f);
            yield return null;
        }
    }

    private void Sleep()
    {
        if (awake)
        {
            // Only a change from awake plays the sleep sound and pauses the loop; LowVolume
            // resumes it at 0.05 once the clip's length has passed, unless WakeUp cancels it
            // first.
            audio.PlayOneShot(sleepClip);
            StopCoroutine("RaiseVolume");
            audio.Pause();
            Invoke("LowVolume", sleepClip.length);
        }
        awake = false;
        sleepTimerStarted = false;
    }

    private void LowVolume()
    {
        audio.Play();
        audio.volume = 0.05f;
    }

    // Controls enemy sight
    private bool InPlayerFieldOfView()
    {
        // The player's aim direction and view angle gate first; then a ray from the enemy toward
        // the player, masked to the Walls and Player layers, counts as sight only if its first hit
        // is tagged Player, so a wall in between hides the enemy.
        if (transform.position.ToVector2().WithinAngle(player.transform.position,
                                                        player.GetComponent<PlayerController>().AimDir,
                                                        player.GetComponent<PlayerController>().ViewAngle))
        {
            Debug.DrawRay(transform.position, (player.transform.position - transform.position), Color.red);
            RaycastHit2D raycastToPlayer = Physics2D.Raycast(transform.position,
                                                             (player.transform.position - transform.position),
                                                             Mathf.Infinity,
                                                             (1 << LayerMask.NameToLayer("Walls")) | (1 << LayerMask.NameToLayer("Player")));
            return raycastToPlayer.collider.CompareTag("Player");
        }
        return false;
    }

    // Controls path updates
    private void UpdateDestination()
    {
        // Re-requests a path, then swaps the repeating schedule between 1.5 s and 0.3 s only when
        // the squared distance crosses 2.25. At 1.2 units (1.44) a 1.5 s schedule becomes 0.3 s,
        // first tick 0.3 s later; exactly 2.25 matches neither branch.
        ChangeDestination(player.transform.position);

        float distanceToPlayer = (player.transform.position - transform.position).sqrMagnitude;
        if (currentPathUpdateInterval == initialPathUpdateInterval && distanceToPlayer < sqrClosePathUpdateDistance)
        {
            CancelInvoke("UpdateDestination");
            currentPathUpdateInterval = closePathUpdateInterval;
            InvokeRepeating("UpdateDestination", currentPathUpdateInterval, currentPathUpdateInterval);
        }
        else if (currentPathUpdateInterval == closePathUpdateInterval && distanceToPlayer > sqrClosePathUpdateDistance)
        {
            CancelInvoke("UpdateDestination");
            currentPathUpdateInterval = initialPathUpdateInterval;
            InvokeRepeating("UpdateDestination", currentPathUpdateInterval, currentPathUpdateInterval);
        }
    }

    private void ChangeDestination(Vector2 newDest)
    {
        destination = newDest;
        seeker.StartPath(transform.position, destination, OnPathCalcComplete);
    }

    /// <summary>
    /// A good path releases the previous claim, is claimed with this as owner and restarts steering
    /// at waypoint 0; on error the old path stays in use.
    /// </summary>
    private void OnPathCalcComplete(Path p)
    {
        if (!p.error)
        {
            if (path != null)
                path.Release(this);
            path = p;
            path.Claim(this);
            currentWaypoint = 0;
        }
        else
        {
            Debug.LogError("Some kind of path error!");
        }
    }

    // Controls enemy mobility
    private void MoveToDestination()
    {
        if (path != null)
        {
            // Past the end, the index is clamped to the last waypoint; within 0.1 units of it the
            // enemy stops and drops the path, otherwise it keeps steering there.
            if (currentWaypoint >= path.vectorPath.Count)
            {
                currentWaypoint = path.vectorPath.Count - 1;
                if ((path.vectorPath[currentWaypoint] - transform.position).sqrMagnitude < sqrEndReachedDistance)
                {
                    DestinationReached();
                    return;
                }
            }

            // Normalizing gives a constant 0.45 speed at any distance; at most one waypoint is
            // passed per frame.
            Vector2 dir = (path.vectorPath[currentWaypoint] - transform.position).normalized * maxSpeed;

            rigidbody2D.velocity = dir;
            if (Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance)
            {
                currentWaypoint++;
            }
        }
    }

    private void DestinationReached()
    {
        StopMoving();
        DestroyPath();
    }

    private void StopMoving()
    {
        rigidbody2D.velocity = Vector3.zero;
    }

    /// <summary>
    /// With path null, MoveToDestination does nothing until OnPathCalcComplete supplies a new path.
    /// </summary>
    public void DestroyPath()
    {
        if (path != null)
        {
            path.Release(this);
            path = null;
        }
    }
}
