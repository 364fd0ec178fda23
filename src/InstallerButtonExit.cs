/*
 * On click, writes CODE_TRUE to the installer's output file, then quits inside the callback given
 * to AnalyticsManager.SendEventsDataToServer rather than directly.
 */
using UnityEngine;

public class InstallerButtonExit : MonoBehaviour {

    private static System.Action ez;

    void OnClick()
    {
        XFile.WriteAllText(InstallerService.outputFilePath, InstallerService.CODE_TRUE);
        AnalyticsManager.SendEventsDataToServer(delegate {
            Application.Quit();
       });
    }
}
