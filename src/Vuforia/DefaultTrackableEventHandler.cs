/*
 * Ties the visibility of a target's attached content to camera tracking. Start registers this
 * handler with the TrackableBehaviour on the same GameObject. Each status change is then sorted
 * into found or lost, and the matching method turns every Renderer and Collider under this object
 * on or off. The cached behaviour is read again only for its name in the log messages.
 */
using UnityEngine;
using Vuforia;

namespace Vuforia
{
/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES
 
    private TrackableBehaviour mTrackableBehaviour;
    
    #endregion // PRIVATE_MEMBER_VARIABLES



    #region UNTIY_MONOBEHAVIOUR_METHODS
    
    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        // Unity's implicit bool is false when no TrackableBehaviour is on this GameObject. The
        // handler then never registers, so no callback arrives and the content keeps whatever
        // enabled state it had.
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }
    
    #endregion // UNTIY_MONOBEHAVIOUR_METHODS
    
    
    
    #region PUBLIC_METHODS
    
    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Extended tracking counts as found. Every other status value takes the lost path,
        // whatever the previous status was.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }
    
    #endregion // PUBLIC_METHODS
    
    
    
    #region PRIVATE_METHODS
    
    private void OnTrackingFound()
    {
        // The true argument includes components on inactive children, and the search covers this
        // GameObject itself. Only the enabled flags change, so child objects stay active.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
            component.enabled = true;

        // Enable colliders:
        foreach (Collider component in colliderComponents)
            component.enabled = true;

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
    }


    private void OnTrackingLost()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
            component.enabled = false;
            
        // Disable colliders:
        foreach (Collider component in colliderComponents)
            component.enabled = false;

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }
    
    #endregion // PRIVATE_METHODS
}
}
