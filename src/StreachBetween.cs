using UnityEngine;

/// <summary>
/// This class stretches an entity between two points.
/// </summary>
public class StreachBetween : MonoBehaviour
{
    /// <summary>
    /// A reference to one endpoint of the stretch.
    /// </summary>
    public Transform startPoint;

    /// <summary>
    /// A reference to the other endpoint.
    /// <note>The two endpoints may be swapped.</note>
    /// </summary>
    public Transform endPoint;

    /// <summary>
    /// This is a property which defines what to multiply the distance between the entitites to retrieve the scale.
    /// <note>Default value is 1, if not assigned.</note>
    /// </summary>
    public float prop = 1f;
    /// <summary>
    /// SetPosition makes the object face endPoint with this up vector and scales it uniformly from
    /// the x/y gap only: endpoints 3 apart in x and 4 in y with prop 1 give scale 5 on every axis,
    /// whatever their z gap.
    /// </summary>
    public Vector3 up = Vector3.up;

    #region Lifecycle Methods

    /// <summary>
    /// This method is used to initialize/prepare objects for later use in the script.
    /// <para>It is only called once at the start of a script.</para>
    /// <note>This method executes before any StreachBetween.Update() methods.</note>
    /// </summary>
    private void Start()
    {
        // Verify startPoint and endPoint is not null, otherwise remove this script.
        if (startPoint == null || endPoint == null)
        {
            // Update reads both endpoints every frame, so the component removes itself if either
            // is unset.
            Destroy(this);
            return;
        }
    }

    /// <summary>
    /// This method is called every frame while the script is enabled.
    /// <note>This method executes after any StreachBetween.Start() methods, and any StreachBetween.FixedUpdate() methods were called.</note>
    /// </summary>
    private void Update()
    {
        // Set the entity position, rotation and scale
        SetPosition();

    }

    #endregion

    /// <summary>
    /// Set the entity position, rotation and scale.
    /// </summary>
    private void SetPosition()
    {
        // Hold the distance
        Vector3 distance = endPoint.position - startPoint.position;

        // Move the entity out halfway between the nodes
        transform.position = distance / 2 + startPoint.position;

        // Determine the scale multiplication factor from the distance in the x/y plane multiplied with the property prop.
        float multiplier = ((Vector2)distance).magnitude * prop;

        // Modify the entity scale by the calculated factor(multiplier)
        transform.localScale = Vector3.one * multiplier;

        // Make the entity look at the endpoint
        transform.LookAt(endPoint, up);
    }
}
