/*
 * Draws a three-axis crosshair of red, green and blue line segments centred on the CameraHover
 * target, sized from the camera distance. Show builds the lines once and parents them under the
 * target. FixedUpdate resizes and repositions them every physics step while they exist, and Hide
 * destroys them so a later Show can rebuild them.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour {

  private GameObject crosshair;
  private Transform target;
  private CameraHover cameraHover;

  private LineRenderer lr1;
  private LineRenderer lr2;
  private LineRenderer lr3;

  /// <summary>
  /// Needs a CameraHover on this same object whose GetTarget returns an object; a second call while
  /// the crosshair exists does nothing.
  /// </summary>
  public void Show()
  {
    if ( crosshair != null)
    {
      return;
    }
    crosshair = new GameObject( "Crosshair" );
    cameraHover = gameObject.GetComponent<CameraHover>();
    target = cameraHover.GetTarget().transform;
    // Hide destroys only this root, so the three lines parented below it go with it.
    crosshair.transform.parent = target;
    GameObject line1 = new GameObject("line1");
    GameObject line2 = new GameObject("line2");
    GameObject line3 = new GameObject("line3");
    line1.transform.parent = crosshair.transform;
    line2.transform.parent = crosshair.transform;
    line3.transform.parent = crosshair.transform;
    Material m1 = new Material( Shader.Find("Transparent/Cutout/Soft Edge Unlit")); 
    m1.color = new Color(1, 0, 0, 0.2f);
    Material m2 = new Material( Shader.Find("Transparent/Cutout/Soft Edge Unlit")); 
    m2.color = new Color(0, 1, 0, 0.2f);
    Material m3 = new Material( Shader.Find("Transparent/Cutout/Soft Edge Unlit")); 
    m3.color = new Color(0, 0, 1, 0.2f);
    lr1 = line1.AddComponent<LineRenderer>();
    lr2 = line2.AddComponent<LineRenderer>();
    lr3 = line3.AddComponent<LineRenderer>();
    lr1.material = m1;
    lr2.material = m2;
    lr3.material = m3;
    // Width and half-length both scale with distance: at distance 10 the lines are 0.04 wide and
    // reach 2 units each way from the target, 4 in total.
    float s = 0.004f * cameraHover.distance;
    lr1.SetWidth(s,s);
    lr2.SetWidth(s,s);
    lr3.SetWidth(s,s);
    lr1.SetVertexCount(2);
    lr1.SetPosition(0, target.position + Vector3.forward * cameraHover.distance / 5);
    lr1.SetPosition(1, target.position - Vector3.forward * cameraHover.distance / 5);
    lr2.SetVertexCount(2);
    lr2.SetPosition(0, target.position + Vector3.up * cameraHover.distance / 5);
    lr2.SetPosition(1, target.position - Vector3.up * cameraHover.distance / 5);
    lr3.SetVertexCount(2);
    lr3.SetPosition(0, target.position + Vector3.right * cameraHover.distance / 5);
    lr3.SetPosition(1, target.position - Vector3.right * cameraHover.distance / 5);
  }

  /* Draw crosshair in the center of which the object is looking at */

  void FixedUpdate () 
  {
    // Before Show, or after Hide, there is no crosshair, so nothing is updated.
    if ( crosshair == null)
    {
      return;
    }
    float s = 0.004f * cameraHover.distance;
    lr1.SetWidth(s,s);
    lr2.SetWidth(s,s);
    lr3.SetWidth(s,s);
    lr1.SetPosition(0, target.position + Vector3.forward * cameraHover.distance / 5);
    lr1.SetPosition(1, target.position - Vector3.forward * cameraHover.distance / 5);
    lr2.SetPosition(0, target.position + Vector3.up * cameraHover.distance / 5);
    lr2.SetPosition(1, target.position - Vector3.up * cameraHover.distance / 5);
    lr3.SetPosition(0, target.position + Vector3.right * cameraHover.distance / 5);
    lr3.SetPosition(1, target.position - Vector3.right * cameraHover.distance / 5);
  }

  public void Hide()
  {
    if ( crosshair != null )
    {
      Destroy( crosshair );
      // Clearing the field stops FixedUpdate and lets the next Show build a fresh crosshair.
      crosshair = null;
    }
  }
}
