using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A class that controls the Transofrm like position,scale,rotation
/// and changes the values where needed in various points in the animation
/// </summary>
public class TransformControl : Tween
{

    /// <summary>
    /// A list of TransformMarks holding the data about transform change in various points of the animation
    /// </summary>
    public List<TransformMark> marks = new List<TransformMark>();

    /// <summary>
    /// Flag to control whether to change position or not
    /// </summary>
    public bool position = true;

    /// <summary>
    /// Flag to control whether to change rotation or not
    /// </summary>
    public bool rotation = true;

    /// <summary>
    /// Flag to control whether to change scale or not
    /// </summary>
    public bool scale = true;

    /// <summary>
    /// Flag to control whether to create some dummy transform between start and end transforms
    /// when they move out of sync as the game object moves along. Its basically used to calculate the
    /// delta between the start and end transform
    /// </summary>
    public bool fixPoints = true;

    /// <summary>
    /// The method everything starts here , and if there are any points where the start and end frame transform
    /// are disjointed then to create a pseudo start and end transform so that the calculate method
    /// works off the proper transforms
    /// </summary>
    private void Start()
    {
        // base.Start may apply a frame-0 mark using the original transforms, before the copies
        // below replace them.
        _marks = marks;
        base.Start();

        // Each mark's endpoints are copied into new marker objects, so the blend uses the pose
        // they had at Start even if the originals move later, including when one of them is this
        // object, which Calculate moves.
        if (fixPoints)
        {
            foreach (var m in marks)
            {

                // Every pair from this object gets the same two names, so markers of different
                // marks cannot be told apart by name.
                var t1 = new GameObject("TransformControlMarker_" + name + "_1");
                var t2 = new GameObject("TransformControlMarker_" + name + "_2");

                // Each copy is parented under its original's parent first, so the copied
                // localScale means the same as on the original.
                t1.transform.parent = m.startTransform.parent;
                t2.transform.parent = m.endTransform.parent;

                t1.transform.position = m.startTransform.position;
                // Position and euler angles are copied in world space.
                t1.transform.eulerAngles = m.startTransform.eulerAngles;
                t1.transform.localScale = m.startTransform.localScale;

                t2.transform.position = m.endTransform.position;
                t2.transform.eulerAngles = m.endTransform.eulerAngles;
                t2.transform.localScale = m.endTransform.localScale;

                m.startTransform = t1.transform;
                m.endTransform = t2.transform;
            }
        }
    }

    /// <summary>
    /// This method calculates and applies the new values of position, scale and rotation
    /// linearly interpolated between start and end transforms
    /// </summary>
    public override void Calculate()
    {

        float percentage = GetDeviation();
        var mark = (TransformMark)currentMark;

        if (position)
        {
            // Linear blend per axis: x from 2 to 6 at 0.25 gives 3.
            transform.position =
            			new Vector3(
            				mark.startTransform.position.x + (mark.endTransform.position.x - mark.startTransform.position.x) * percentage,
            				mark.startTransform.position.y + (mark.endTransform.position.y - mark.startTransform.position.y) * percentage,
            				mark.startTransform.position.z + (mark.endTransform.position.z - mark.startTransform.position.z) * percentage);
        }

        if (rotation)
        {
            // Rotation is blended along the shortest turn: 350 to 10 at 0.5 gives 0.
            transform.rotation =
            			Quaternion.Slerp(mark.startTransform.rotation, mark.endTransform.rotation, percentage);
        }

        if (scale)
        {
            // Local scale is blended per axis from the markers' local scales.
            transform.localScale =
                        new Vector3(
                            mark.startTransform.localScale.x + (mark.endTransform.localScale.x - mark.startTransform.localScale.x) * percentage,
                            mark.startTransform.localScale.y + (mark.endTransform.localScale.y - mark.startTransform.localScale.y) * percentage,
                            mark.startTransform.localScale.z + (mark.endTransform.localScale.z - mark.startTransform.localScale.z) * percentage);
        }
    }

    /// <summary>
    /// Idle leaves the last blended pose in place.
    /// </summary>
    public override void Idle()
    {

    }
}
