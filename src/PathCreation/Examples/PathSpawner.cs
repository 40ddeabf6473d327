/*
 * At startup, for each spawn point, instantiates a path at that point's pose, parents it to the
 * point, and spawns a follower wired to that path.
 */
using UnityEngine;

namespace PathCreation.Examples { 
    public class PathSpawner : MonoBehaviour {
        public PathCreator pathPrefab;
        public PathFollower followerPrefab;

        public Transform[] spawnPoints;

        void Start() {
            foreach (Transform point in spawnPoints) {
                PathCreator path = Instantiate(pathPrefab, point.position, point.rotation);
                PathFollower follower = Instantiate(followerPrefab);
                follower.pathCreator = path;
                path.transform.parent = point;
            }
        }
    }
}
