/*
 * On start, reads a config text and a built bundle from a tmp folder under the data path, then
 * posts the config fields and the bundle as a form. Progress is shown on the slider until the
 * upload finishes, after which the reply is logged and the application quits.
 */
using UnityEngine;
using System.Collections;
using System;

public class TryUpload : MonoBehaviour
{
    public UISlider progressUI;

    void Start()
    {
        StartCoroutine(UploadFile());
    }

    IEnumerator UploadFile()
    {
        string labelText;

        labelText = "file:///" + Application.dataPath + "/tmp/build.xcfg";

        WWW getConfig = new WWW(labelText);

        yield return getConfig;

        string config = getConfig.text;

        // Empty parts are dropped, so an empty field shifts the ones after it, and fewer than four
        // parts makes the indexing below throw.
        string[] configs = config.Split(new string[] { "#!#" }, StringSplitOptions.RemoveEmptyEntries);

        labelText = "file:///" + Application.dataPath + "/tmp/tmp.unity3d";
        WWW getFile = new WWW(labelText);

        yield return getFile; 

        WWWForm uploadForm = new WWWForm();
        uploadForm.AddField("name", configs[0]);
        uploadForm.AddField("description", configs[1]);
        uploadForm.AddField("width", configs[2]);
        uploadForm.AddField("height", configs[3]);
        // The upload name joins name and description with three underscores: "demo" and "x" give
        // "demo___x.unity3d".
        uploadForm.AddBinaryData("file", getFile.bytes, configs[0] + "___" + configs[1] + ".unity3d");

        WWW uploadFile = new WWW("http://localhost/upload_test.php", uploadForm);

        while (!uploadFile.isDone)
        {
            progressUI.sliderValue = uploadFile.uploadProgress;
            yield return new WaitForFixedUpdate();
        }
        Debug.Log(uploadFile.text);
        Application.Quit();
    }
}
