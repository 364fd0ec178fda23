/*
 * Each frame, places this child around its parent. It snaps to the parent, faces the parent's
 * forward, turns toward a point built from the camera's position, then backs off along that new
 * forward by the camera-to-parent distance.
 */
using UnityEngine;

public class DualMirrorCameraAdapter : MonoBehaviour
{

    public Camera myCam;

    void Start()
    {
        if (myCam == null)
        {
            myCam = Camera.main;
        }
    }

    void Update()
    {
        // Orientando o ponto de funo
        transform.position = transform.parent.position;
        transform.LookAt(transform.position + transform.parent.forward, Vector3.up);

        Vector3 pontoReferencia = Math3d.ProjectQintoAB(myCam.transform.position, transform.position, transform.position + transform.forward);

        Vector3 pontoSimetricoPlanoDaCamera = transform.position + (myCam.transform.position - pontoReferencia);

        // This simplifies to 2·pontoReferencia − camera, the camera position reflected through the
        // reference point. For example, reference (0,0,5) and camera (1,0,5) give (−1,0,5).
        Vector3 posFinalCam = transform.position - (myCam.transform.position - pontoReferencia) + (myCam.transform.position - pontoSimetricoPlanoDaCamera);

        Debug.DrawLine(transform.position, transform.position + (posFinalCam - transform.position).normalized);

        transform.LookAt(transform.position + (posFinalCam - transform.position).normalized, Vector3.up);

        transform.position = transform.position - transform.forward * Vector3.Distance(myCam.transform.position, transform.parent.position);
    }
}
