/*
 * Stand-in of the Vuforia tracking SDK (a camera tracker, not rebuilt): trackables that tell
 * their registered handlers of each new status, the abstract bases that the game's behaviours
 * extend, and the camera device. The host plays the tracker through OnTrackerUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        #region Fields

        public string mTrackableName;
        private List<ITrackableEventHandler> _handlers = new List<ITrackableEventHandler>();

        #endregion

        #region Properties

        public enum Status
        {
            NOT_FOUND,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        public string TrackableName
        {
            get { return mTrackableName; }
        }

        public Status CurrentStatus { get; private set; }

        #endregion

        #region Methods(Public)

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            _handlers.Add(handler);
        }

        /// <summary>
        /// The tracker's call: a new status for this target, told to every registered handler.
        /// Nothing happens while the behaviour is disabled.
        /// </summary>
        public void OnTrackerUpdate(Status newStatus)
        {
            if (!enabled)
            {
                return;
            }

            var previousStatus = CurrentStatus;
            CurrentStatus = newStatus;
            foreach (var handler in _handlers)
            {
                handler.OnTrackableStateChanged(previousStatus, newStatus);
            }
        }

        #endregion
    }

    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour
    {
    }

    public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour
    {
    }

    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour
    {
    }

    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour
    {
    }

    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour
    {
    }

    public class CameraDevice
    {
        private static readonly CameraDevice TheInstance = new CameraDevice();

        public enum FocusMode
        {
            FOCUS_MODE_CONTINUOUSAUTO
        }

        public static CameraDevice Instance
        {
            get { return TheInstance; }
        }

        public bool SetFocusMode(FocusMode mode)
        {
            return true;
        }
    }
}
