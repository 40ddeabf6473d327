/*
 * Wandering enemy whose state machine runs every frame. In Idle it counts down idleTime, then
 * picks a random point near its spawn position, sends the NavMeshAgent there and switches to
 * Walking. Walking returns to Idle once the enemy is within maxDistance of that point on the
 * horizontal plane.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyAI : MonoBehaviour
{
    public enum States{

        Idle,
        Walking,
        Chasing,

    }

    public States state;

    public float idleTime = 5;
    public float agentSpeed = 3;

    private float idleTimer;
    public float maxDistance = 1.0f;
    public float maxRadius = 9.0f;

    private Vector3 basePosition;
    public Vector3 targetPosition;
    public NavMeshAgent agent;
    public Transform trans;

    void Start()
    {
        trans = transform;
        agent = GetComponent<NavMeshAgent>();
        state = States.Idle;
        // The spawn point is captured once and serves as the centre of every wander target.
        basePosition = transform.position;
        idleTimer = idleTime;
    }

    void Update()
    {
        switch (state)
        {

        case (States.Chasing):

            ChasingState();
            break;

        case (States.Walking):

            WalkingState();
            break;

        case (States.Idle):

            IdleState();
            break;
        default:

            Debug.LogError("INNVALID STATE DADDY uwu");
            break;
            
        }
    }

    void IdleState()
    {

        idleTimer -= Time.deltaTime;

        if(idleTimer <= 0){

            // Each axis offset is a sine or cosine times a radius in [-maxRadius, maxRadius], so x
            // and z each stay within maxRadius of the spawn point (9 units each for the default).
            float newX = basePosition.x + Mathf.Cos(Mathf.Deg2Rad * Random.Range(0f, 360f)) * Random.Range(-maxRadius, maxRadius);
            float newZ = basePosition.z + Mathf.Sin(Mathf.Deg2Rad * Random.Range(0f, 360f)) * Random.Range(-maxRadius, maxRadius);

            // Y is set to 0 whatever the spawn height.
            targetPosition = new Vector3(newX, 0, newZ);
            agent.SetDestination(targetPosition);
            agent.speed = agentSpeed;
            state = States.Walking;
        }

    }

    void WalkingState()
    {

        float X = trans.position.x - targetPosition.x;
        float Z = trans.position.z - targetPosition.z;
        // Only x and z are compared, so height differences between the agent and the target do not
        // affect arrival.
        float distance = Mathf.Sqrt((X * X) + (Z * Z));
        if(distance <= maxDistance){

            idleTimer = idleTime;
            // Setting speed to 0 stops the agent in place; IdleState restores agentSpeed along
            // with the next destination.
            agent.speed = 0;
            state = States.Idle;

        }
        
    }

    void ChasingState(){



    }

    private void OnDrawGizmosSelected() {
        
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(basePosition, maxRadius);

    }
}
