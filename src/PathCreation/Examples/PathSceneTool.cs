/*
 * Base for tools bound to a PathCreator: TriggerUpdate forwards to the subclass's PathUpdated,
 * path reads the creator's current VertexPath, and destruction notifies onDestroyed subscribers.
 */
using System;

namespace PathCreation.Examples
{
    using UnityEngine;

    [ExecuteInEditMode]
    public abstract class PathSceneTool : MonoBehaviour {
        public PathCreator pathCreator;
        public event Action onDestroyed;
        public bool autoUpdate = true;

        public void TriggerUpdate () {
            PathUpdated ();
        }

        protected VertexPath path {
            get { return pathCreator.path; }
        }

        protected virtual void OnDestroy () {
            if (onDestroyed != null) {
                onDestroyed ();
            }
        }

        protected abstract void PathUpdated ();

    }
}
