/*
 * Minimizes the application window through XApplication when clicked.
 */
using UnityEngine;

public class InstallerButtonMinimize : MonoBehaviour {

    void OnClick()
    {
        XApplication.SetWindowMode(XApplication.WindowMode.WIN_MODE_MINIMIZED);
    }
}
