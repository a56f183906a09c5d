/*
 * Moves the main camera around a looped tour of PathNodeController nodes. Awake collects every
 * node under PathContainer and sorts them by NodeID. While running, Update asks the current node
 * to move the camera one step, and once that node reports finished it advances to the next,
 * wrapping to the first. Run and Stop both reset the tour to node 0, and Run does nothing when no
 * nodes were found. Selecting the object in the editor draws lines joining the nodes in NodeID
 * order.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Assets.Code.Controllers
{
    public class PathController : MonoBehaviour
    {
        #region Constants

        private const string PATH_TRANSFORM_NAME = "Path";

        private const string TRANSFORM_PATH_CONTAINER = "PathContainer";
        private const string TRANSFORM_PATH_LOOK_OBJECT = "PathLookObject";

        #endregion

        #region Properties

        /// <summary>
        /// True only when Awake found at least one node.
        /// </summary>
        public bool HasPath
        {
            get { return _hasPath; }
        }
        
        #endregion

        #region Fields

        /// <summary>
        /// Nodes sorted ascending by NodeID; an empty list means Run never starts the tour.
        /// </summary>
        private List<PathNodeController> _pathTransforms;
        private bool _hasPath;
        private int _currentNodeIndex;
        private bool _isRunning;
        private Transform _pathLookObject;

        #endregion

        #region Unity3D Methods

        public void Awake()
        {
            _isRunning = false;
            _pathTransforms = new List<PathNodeController>();
            _currentNodeIndex = 0;
            // PathLookObject and PathContainer must both exist in the scene: GameObject.Find
            // returns null otherwise, and reading .transform then throws.
            _pathLookObject = GameObject.Find(TRANSFORM_PATH_LOOK_OBJECT).transform;
            var pathContainer = GameObject.Find(TRANSFORM_PATH_CONTAINER).transform;
            foreach (PathNodeController path in pathContainer.GetComponentsInChildren<PathNodeController>())
            {
                _pathTransforms.Add(path);
            }
            
            if (_pathTransforms.Count > 0)
            {
                // OrderBy is stable, so nodes sharing a NodeID keep the order
                // GetComponentsInChildren returned.
                _pathTransforms = _pathTransforms.OrderBy(x => x.NodeID).ToList();
                _hasPath = true;
            }
        }
        
        public void OnDrawGizmosSelected()
        {
            var pathTransforms = new List<PathNodeController>();
            var pathContainer = GameObject.Find(TRANSFORM_PATH_CONTAINER).transform;
            foreach (PathNodeController path in pathContainer.GetComponentsInChildren<PathNodeController>())
            {
                pathTransforms.Add(path);
            }

            if (pathTransforms.Count == 0)
            {
                return;
            }

            pathTransforms = pathTransforms.OrderBy(x => x.NodeID).ToList();
            // Starting from the first node makes the first line zero-length, and the drawn path
            // does not close back to the start.
            var lastPathNode = pathTransforms[0];
            foreach (PathNodeController pathTransform in pathTransforms)
            {
                Gizmos.DrawLine(lastPathNode.transform.position, pathTransform.transform.position);
                lastPathNode = pathTransform;
            }
        }

        public void Update()
        {
            if (!_isRunning)
            {
                return;
            }

            // The node decides how the camera moves and when it is done; this loop only advances
            // on its FinishedNodeBehaviour flag. With 3 nodes, index 2 finishing becomes 3, which
            // wraps to 0.
            _pathTransforms[_currentNodeIndex].DoAction(Director.MainCamera.gameObject, _pathLookObject);
            if (_pathTransforms[_currentNodeIndex].FinishedNodeBehaviour)
            {
                _currentNodeIndex++;
                if (_currentNodeIndex >= _pathTransforms.Count)
                {
                    _currentNodeIndex = 0;
                }
            }
        }

        #endregion

        #region Methods(Private)

        private void NextNode()
        {
            if (_currentNodeIndex < _pathTransforms.Count - 1)
            {
                _currentNodeIndex++;
            }
            else
            {
                _currentNodeIndex = 0;
            }
        }

        #endregion

        #region Methods(Public)

        public void Run()
        {
            if (_pathTransforms.Count == 0)
            {
                return;
            }

            _isRunning = true;
            // Always restarts at the first node rather than resuming.
            _currentNodeIndex = 0;
        }

        public void Stop()
        {
            _isRunning = false;
            _currentNodeIndex = 0;
        }

        #endregion
    }
}
