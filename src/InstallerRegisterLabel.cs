/*
 * Registers this object's UILabel with the InstallerSystem under id during Awake, so registration
 * happens before any Start runs.
 */
using UnityEngine;

public class InstallerRegisterLabel : MonoBehaviour {

    public InstallerSystem installerSystem;
    public string id = string.Empty;
    void Awake ()
    {
        installerSystem.RegisterLabelMessage(id, GetComponent<UILabel>());
    }
}
