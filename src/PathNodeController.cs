/*
 * A tour node that, on each DoAction call, moves the given object part of the way toward this
 * node's position. It optionally turns the object to face a look target, and reports finished once
 * the object is within 0.3 units.
 */
using UnityEngine;
using System;

// ReSharper disable CheckNamespace
public class PathNodeController : MonoBehaviour
// ReSharper restore CheckNamespace
{
    #region Fields

    public int NodeID;
    public PathNodeBehaviorEnum Behavior;
    /// <summary>
    /// Fraction passed to Vector3.Slerp on every call; with a fixed fraction the remaining gap
    /// shrinks each call, so the approach slows near the node.
    /// </summary>
    public float SlerpSpeed = 0.1f;

    private bool _calledDoActionAnimation;
    private bool _calledDoActionDelay;
    private bool _finishedNodeBehaviour;
    private DateTime _delayTimeStart;

    #endregion

    #region Properties

    public bool FinishedNodeBehaviour
    {
        get { return _finishedNodeBehaviour; }
    }

    #endregion

    #region Unity3D Methods

    public void Awake()
    {
        _calledDoActionAnimation = false;
        _calledDoActionDelay = false;
        _finishedNodeBehaviour = false;
    }

    #endregion

    #region Methods(Public)

    public void DoAction(GameObject obj, Transform lookObject)
    {
        // Cleared on every call, so the flag reflects only the latest step, and an unknown
        // Behavior value always reports unfinished.
        _finishedNodeBehaviour = false;
        switch (Behavior)
        {
            case PathNodeBehaviorEnum.Slerp:
            case PathNodeBehaviorEnum.SlerpAndLook:
                obj.transform.position = Vector3.Slerp(obj.transform.position, this.transform.position, SlerpSpeed);
                if (Behavior == PathNodeBehaviorEnum.SlerpAndLook)
                    obj.transform.LookAt(lookObject);

                var distance = Vector3.Distance(obj.transform.position, this.transform.position);
                // Threshold in world units: an object 0.25 from the node finishes this node, one
                // at 0.35 does not.
                if(distance < 0.3f)
                {
                    _finishedNodeBehaviour = true;
                }
                
                break;
        }
    }

    #endregion

    #region Enums
    
    public enum PathNodeBehaviorEnum
    {
        Slerp,
        SlerpAndLook
    }

    #endregion
}
