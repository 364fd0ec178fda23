/*
 * Moves this object along with another Transform. Each cycle it takes how far influence moved
 * since the last cycle, scales that by influenceFactor and negates it when mirrored is set. It
 * then adds only the components picked by influenceAxis to its own position. comparePosition must
 * run before updatePos, since it both computes the deltas and stores the new reference position.
 * In the editor the cycle runs from Update, and in a player it runs from a repeating invoke.
 */
using UnityEngine;

[ExecuteInEditMode ]
public class SoftInfluenceBehaviour : MonoBehaviour {

    /// <summary>
    /// Components of the influence's movement that are passed on: Full passes all three, XY passes
    /// x and y, X passes only x, and so on.
    /// </summary>
    public enum Axis
    { Full,XY,XZ,YZ,X,Y,Z }
    public bool Active = true;
    public Axis influenceAxis;
    /// <summary>
    /// Multiplies the passed movement: 1 copies it, 0.5 halves it and 0 stops it.
    /// </summary>
    [Range(0f, 2f)]
    public float influenceFactor = 1;
    public bool mirrored;
    public Transform influence;

    /// <summary>
    /// Influence position seen at the end of the last cycle. It stays at the zero vector if
    /// basicSetup has not run, and then the first cycle measures movement from the world origin.
    /// </summary>
    protected Vector3 previousPos;

    /// <summary>
    /// Per-axis movement of influence during the last cycle, written by comparePosition and read by
    /// updatePos.
    /// </summary>
    protected float difX;
    protected float difY;
    protected float difZ;

    [ContextMenu ("Setup")]
    private void Setup()
    {
        // Lets the reference position be reseeded from the inspector without entering play mode.
        basicSetup();
    }

    void Start()
    {
        if (Active && influence != null)
        {
            basicSetup();
        }
        // Outside the editor the cycle is checked about every 0.03 s and only runs while Active is
        // set and influence is assigned.
        if (!XApplication.isEditor)
        {
            InvokeRepeating("PlayerCycle", 0, 0.03f);
        }
    }
    /// <summary>
    /// In the editor, in play or edit mode, the cycle follows the frame rate instead of the fixed
    /// invoke.
    /// </summary>
    void Update()
    {
        if (XApplication.isEditor && Active && influence != null)
        {
            CompareCycle();
        }
    }
    private void PlayerCycle()
    {
        if (Active && influence != null)
        {
            CompareCycle();
        }
    }

    protected void CompareCycle()
    {
        comparePosition();
        updatePos();
    }

    protected void comparePosition()
    {
        difX = influence.position.x - previousPos.x;
        difY = influence.position.y - previousPos.y;
        difZ = influence.position.z - previousPos.z;

        // Stored after the deltas so the next cycle measures only movement from this point on.
        previousPos = new Vector3(influence.position.x, influence.position.y, influence.position.z);
    }
    /// <summary>
    /// Example: influence moves from (1,0,0) to (1.5,0.2,0) with factor 2 and axis XY. Then difX
    /// 0.5 and difY 0.2 move this object by (1, 0.4, 0), or by (-1, -0.4, 0) when mirrored; with
    /// axis X only the x step of 1 is applied.
    /// </summary>
    protected void updatePos()
    {
        if (!mirrored)
        {
            switch (influenceAxis)
            {
                case Axis.Full:
                    transform.position = new Vector3(transform.position.x + difX * influenceFactor,
                                                     transform.position.y + difY * influenceFactor,
                                                     transform.position.z + difZ * influenceFactor);
                    break;
                case Axis.XY:
                    transform.position = new Vector3(transform.position.x + difX * influenceFactor,
                                                         transform.position.y + difY * influenceFactor,
                                                         transform.position.z);
                    break;
                case Axis.XZ:
                    transform.position = new Vector3(transform.position.x + difX * influenceFactor,
                                                         transform.position.y,
                                                         transform.position.z + difZ * influenceFactor);
                    break;
                case Axis.YZ:
                    transform.position = new Vector3(transform.position.x,
                                                         transform.position.y + difY * influenceFactor,
                                                         transform.position.z + difZ * influenceFactor);
                    break;
                case Axis.X:
                    transform.position = new Vector3(transform.position.x + difX * influenceFactor,
                                                         transform.position.y,
                                                         transform.position.z);
                    break;
                case Axis.Y:
                    transform.position = new Vector3(transform.position.x,
                                                         transform.position.y + difY * influenceFactor,
                                                         transform.position.z);
                    break;
                case Axis.Z:
                    transform.position = new Vector3(transform.position.x,
                                                         transform.position.y,
                                                         transform.position.z + difZ * influenceFactor);
                    break;
            }
        }
        else
        {
            // Same axis choices with the movement subtracted, so this object moves opposite to
            // influence.
            switch (influenceAxis)
            {
                case Axis.Full:
                    transform.position = new Vector3(transform.position.x - difX * influenceFactor,
                                                     transform.position.y - difY * influenceFactor,
                                                     transform.position.z - difZ * influenceFactor);
                    break;
                case Axis.XY:
                    transform.position = new Vector3(transform.position.x - difX * influenceFactor,
                                                         transform.position.y - difY * influenceFactor,
                                                         transform.position.z);
                    break;
                case Axis.XZ:
                    transform.position = new Vector3(transform.position.x - difX * influenceFactor,
                                                         transform.position.y,
                                                         transform.position.z - difZ * influenceFactor);
                    break;
                case Axis.YZ:
                    transform.position = new Vector3(transform.position.x,
                                                         transform.position.y - difY * influenceFactor,
                                                         transform.position.z - difZ * influenceFactor);
                    break;
                case Axis.X:
                    transform.position = new Vector3(transform.position.x - difX * influenceFactor,
                                                         transform.position.y,
                                                         transform.position.z);
                    break;
                case Axis.Y:
                    transform.position = new Vector3(transform.position.x,
                                                         transform.position.y - difY * influenceFactor,
                                                         transform.position.z);
                    break;
                case Axis.Z:
                    transform.position = new Vector3(transform.position.x,
                                                         transform.position.y,
                                                         transform.position.z - difZ * influenceFactor);
                    break;
            }
        }
    }
    protected void basicSetup()
    {
        // Seeding with influence's current position means its earlier movement is not applied to
        // this object.
        previousPos = new Vector3(influence.position.x, influence.position.y, influence.position.z);
    }
}
