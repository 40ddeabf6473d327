using UnityEngine;

namespace PathCreation.Examples
{
    public class PathFollower : MonoBehaviour
    {
        public float speed = 5;
        float distanceTravelled;
        
        public PathCreator pathCreator;
        public EndOfPathInstruction endOfPathInstruction;
        void Start () {
            if (pathCreator != null)
            {
                // Subscribed to the pathUpdated event so that we're notified if the path changes during the game
                pathCreator.pathUpdated += OnPathChanged;
            }
        }
        /// <summary>
        /// Nothing moves until a pathCreator is assigned.
        /// </summary>
        void Update () 
        {
            if (pathCreator != null)
            {
                // Distance grows without bound; endOfPathInstruction decides how a distance past
                // the end maps back onto the path.
                distanceTravelled += speed * Time.deltaTime;
                transform.position = pathCreator.path.GetPointAtDistance(distanceTravelled, endOfPathInstruction);
                // Rotation is read at the same distance, so facing matches the position.
                transform.rotation = pathCreator.path.GetRotationAtDistance(distanceTravelled, endOfPathInstruction);
            }
        }
         
        // If the path changes during the game, update the distance travelled so that the follower's position on the new path
        // is as close as possible to its position on the old path
        void OnPathChanged() {
            distanceTravelled = pathCreator.path.GetClosestDistanceAlongPath(transform.position);
        }
    }
}
