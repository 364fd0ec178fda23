using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A base class that checks if a target is inside certain bounds
/// </summary>
public abstract class CheckInsideBounds : MonoBehaviour
{
    /// <summary>
    /// A list of all the bounds that the target should be in
    /// </summary>
    public List<Collider> bounds = new List<Collider>();

    /// <summary>
    /// The target transform whose position is being checked
    /// </summary>
    public Transform target;

    #region Lifecycle Methods

    /// <summary>
    /// Protected, so a subclass with its own Start must call this, or target stays unset.
    /// </summary>
    protected void Start()
    {
        if (target == null)
        {
            target = transform;
        }
    }

    private void Update()
    {
        // Exactly one hook runs per frame: InsideBounds for the first collider holding the target,
        // otherwise OutsideBounds, including when the list is empty.
        foreach (var bound in bounds)
        {
            // Collider.bounds is a world axis-aligned box, so rotated colliders accept a larger
            // area.
            if (bound.bounds.Contains(target.position))
            {
                InsideBounds();
                return;
            }
        }

        OutsideBounds();
    }

    #endregion

    #region Hook Methods

    /// <summary>
    /// A method that is called when the target is within bounds
    /// </summary>
    protected abstract void InsideBounds();

    /// <summary>
    /// A method that is called when the target is not within bounds
    /// </summary>
    protected abstract void OutsideBounds();

    #endregion
}
