/*
 * Shows a full-screen HTML dialog for opening or saving a file, lists a folder's subfolders and
 * files as clickable blocks, and hands the chosen path to the caller's callback. One static
 * Instance holds the state of the open dialog. ShowOpenFileDialog or ShowSaveFileDialog stores the
 * options there and asks MessageHtmlHelper to build the page with a new FileBrowserCallback
 * object, whose CreatedLoadUI or CreatedSaveUI forwards back here once the page exists. PopulateUI
 * fills the list from GetFiles and the caller's block builder and hooks mouse handlers;
 * InputClicked then handles selection, double clicks, folder entry, delete, load, save and cancel,
 * while DragFiles scrolls the list sideways.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using UnityEngine;

public class FileBrowser
{
    public enum DialogType
    {
        OpenDialog,
        SaveDialog
    }

    //variáveis
    public delegate void OpenFileCallback(String filePath);
    public delegate void SaveFileCallback(String filePath);
    public delegate void CancelCallback();
    /// <summary>
    /// Builds the HTML for one list block; PopulateUI joins the results in list order into the
    /// page's files element.
    /// </summary>
    public delegate string FileBlockHtml(FileLoadInformation fileInfo);
    /// <summary>
    /// Builds the details panel for a selected entry that is not a folder; folders use
    /// CreateFolderDetail instead.
    /// </summary>
    public delegate string FileDetailHtml(FileLoadInformation fileInfo);

    /// <summary>
    /// Taken from HtmlManager.Instance in the constructor; CheckInstance treats a null value here
    /// as a stale instance and builds a new one.
    /// </summary>
    private HtmlManager htmlManager;

    private CancelCallback cancelCallback;
    private OpenFileCallback openFileCallback;
    private SaveFileCallback saveFileCallback;
    private FileBlockHtml fileBlockHtml;
    private FileDetailHtml fileDetailHtml;
    
    public String path;
    public String[] filter;
    /// <summary>
    /// Shared by every static entry point and by FileBrowserCallback, so opening a dialog
    /// overwrites the callbacks, path and filter of any earlier one.
    /// </summary>
    public static FileBrowser Instance;
    public TextAsset loadFilePrefab;
    public TextAsset[] saveHtmls;
    public TextAsset[] loadHtmls;
    /// <summary>
    /// Time of the previous file click; starting at -1 keeps the first click from ever counting as
    /// the second half of a double click.
    /// </summary>
    private float lastFileClickTime = -1f;
    /// <summary>
    /// A second click on the same block id less than 0.5 seconds after the first counts as a double
    /// click.
    /// </summary>
    private float doubleClickDelta = .5f;
    private String doubleClickStartElementID = string.Empty;
  
    /// <summary>
    /// Entries behind the blocks now shown. Blocks and entries share ID strings "file0", "file1"
    /// and so on, which is how the click handlers map an element back to its path.
    /// </summary>
    private List<FileLoadInformation> currLoadFiles;
    /// <summary>
    /// A new object carrying FileBrowserCallback is made for each dialog opening and handed to
    /// MessageHtmlHelper together with the name of the method to call when the page is ready.
    /// </summary>
    private GameObject callbackHandler;

    public PowerUI.WorldUI myUI;
    /// <summary>
    /// Element that received the last mouse down; InputClicked acts only when the mouse up lands on
    /// this same element.
    /// </summary>
    private PowerUI.Element clicked;
    private PowerUI.Element filesElem;

    public Camera uiCamera;
    private GameObject rendererArea;
    
    //parametros
    public Boolean allowNavigation;
    public DialogType dialogType;

    /// <summary>
    /// The scaled sizes and paddings below are only computed in CreatedLoadUI; both Configure
    /// methods reuse whatever values are stored here.
    /// </summary>
    private int origTitleFontSize;
    private int origTextFontSize;
    private String newFontSizeTitle;
    private String paddingTitle;
    private String newFontSizeText;
    private String paddingText;

    /// <summary>
    /// Looks up the camera and the full-screen panel by name through ReferenceManager, so those
    /// must exist when the instance is built.
    /// </summary>
    public FileBrowser()
    {
        htmlManager = HtmlManager.Instance;
        uiCamera = ReferenceManager.GetReference("Camera").camera;
        rendererArea = ReferenceManager.GetReference("FullScreenHtmlPanel");
    }

    /// <summary>
    /// The HTML arrays are indexed by GlobalSettings.languageIndex, so that index must be 0, 1 or
    /// 2. A level load destroys the objects the dialog was made with, so it is made again then.
    /// </summary>
    public static void CheckInstance()
    {
        if (Instance == null || Instance.htmlManager == null)
        {
            Instance = new FileBrowser();
            Instance.loadHtmls = new TextAsset[3];
            Instance.loadHtmls[0] = Resources.Load("FileBrowser/LoadHtmlENG") as TextAsset;
            Instance.loadHtmls[1] = Resources.Load("FileBrowser/LoadHtmlPT") as TextAsset;
            Instance.loadHtmls[2] = Resources.Load("FileBrowser/LoadHtmlESP") as TextAsset;

            Instance.saveHtmls = new TextAsset[3];
            Instance.saveHtmls[0] = Resources.Load("FileBrowser/SaveHtmlENG") as TextAsset;
            Instance.saveHtmls[1] = Resources.Load("FileBrowser/SaveHtmlPT") as TextAsset;
            Instance.saveHtmls[2] = Resources.Load("FileBrowser/SaveHtmlESP") as TextAsset;
        }
    }

    /// <summary>
    /// Stores every option on the shared instance before showing the page, because CreatedLoadUI
    /// later reads them from there rather than from parameters.
    /// </summary>
    public static void ShowOpenFileDialog(String path, String[] filter, OpenFileCallback openFileCallback, CancelCallback cancelCallback, FileBlockHtml fileBlockHtml, FileDetailHtml fileDetailHtml, Boolean allowNavigation)
    {
        CheckInstance();

        Instance.openFileCallback = openFileCallback;
        Instance.cancelCallback = cancelCallback;
        Instance.fileBlockHtml = fileBlockHtml;
        Instance.fileDetailHtml = fileDetailHtml;
        Instance.path = path;
        Instance.filter = filter;
        Instance.allowNavigation = allowNavigation;
        Instance.dialogType = DialogType.OpenDialog;

        // The method name given next must match a FileBrowserCallback method; it is called with
        // the built UI.
        Instance.callbackHandler = new GameObject("CallbackHandler", typeof(FileBrowserCallback));
        Instance.htmlManager.GetComponent<MessageHtmlHelper>().ShowFullScreenHtmlMessage(Instance.loadHtmls[GlobalSettings.languageIndex], 1800, Instance.callbackHandler, "CreatedLoadUI");
        
    }

    

    /// <summary>
    /// Mirrors ShowOpenFileDialog with the save callback, the save page and the CreatedSaveUI
    /// method name.
    /// </summary>
    public static void ShowSaveFileDialog(String path, String[] filter, SaveFileCallback saveFileCallback, CancelCallback cancelCallback, FileBlockHtml fileBlockHtml, FileDetailHtml fileDetailHtml, Boolean allowNavigation)
    {
        CheckInstance();

        Instance.saveFileCallback = saveFileCallback;
        Instance.cancelCallback = cancelCallback;
        Instance.fileBlockHtml = fileBlockHtml;
        Instance.fileDetailHtml = fileDetailHtml;
        Instance.path = path;
        Instance.filter = filter;
        Instance.allowNavigation = allowNavigation;
        Instance.dialogType = DialogType.SaveDialog;

        Instance.callbackHandler = new GameObject("CallbackHandler", typeof(FileBrowserCallback));
        Instance.htmlManager.GetComponent<MessageHtmlHelper>().ShowFullScreenHtmlMessage(Instance.saveHtmls[GlobalSettings.languageIndex], 1800, Instance.callbackHandler, "CreatedSaveUI");
    }

    /// <summary>
    /// Returns an empty list for a missing folder. Otherwise, when navigation is allowed, the list
    /// starts with a ".." entry for the parent and then the subfolders, followed by the files. IDs
    /// are "file" plus the list count at insertion, so they follow list order.
    /// </summary>
    public List<FileLoadInformation> GetFiles(String path, String[] filter)
    {
        List<FileLoadInformation> fileList = new List<FileLoadInformation>();
        
        if (Directory.Exists(path) == false)
            return fileList;

        // Reads the flag from the shared instance, not from an argument, so it follows the options
        // of the last dialog opened.
        if (Instance.allowNavigation)
        {
            try
            {
                // Trailing slashes are trimmed and slashes turned into backslashes before the
                // parent lookup; if anything in this block throws, the ".." entry is simply left
                // out.
                DirectoryInfo parent = XDirectory.GetParent(path.TrimEnd('/').Replace("/", "\\"));

                FileLoadInformation fileInfo = new FileLoadInformation();
                fileInfo.ID = "file" + fileList.Count;
                fileInfo.path = parent.FullName;
                fileInfo.name = "..";
                fileInfo.isFolder = true;
                fileInfo.imagePath = "ExtraHtml/images/FolderIcon.png";
                fileList.Add(fileInfo);
            }
            catch
            {

            }

            // Each subfolder goes through CreateFileInformation, which drops any folder that
            // cannot be listed.
            String[] folders = Directory.GetDirectories(path);


            foreach (String file in folders)
            {
                CreateFileInformation(fileList, file, String.Empty, true);
            }
        }

        String[] files = Directory.GetFiles(path);
                
        foreach (String fileName in files)
        {
            String newFileName = fileName.Replace("\\", "/");

            if (filter != null)
            {
                foreach (String fileExtension in filter)
                {
                    // A file is added once for each filter suffix it ends with, and EndsWith
                    // compares case-sensitively, so a suffix in a different case does not match.
                    if (newFileName.EndsWith(fileExtension))
                    {
                        CreateFileInformation(fileList, newFileName, fileExtension, false);
                    }   
                }
            }
            else
            {
                // With no filter every file is kept. For a name with a single dot, such as
                // "/docs/scene.xml", the match is ".xml" and removing dots leaves the extension
                // "xml".
                Regex untilFinalDot = new Regex(@"\..*$", RegexOptions.RightToLeft);

                Match matchUntilFinalDot = untilFinalDot.Match(newFileName);

                String fileExtension = String.Empty;

                if(matchUntilFinalDot.Success)
                {
                    fileExtension = matchUntilFinalDot.ToString().Replace(".", String.Empty);
                }


                CreateFileInformation(fileList, newFileName, fileExtension, false);
            }
        }

        return fileList;
    }
        

    /// <summary>
    /// Builds one entry and appends it unless it is a folder that cannot be listed. The name is the
    /// last path segment with "." plus the extension removed, and an image named like the file with
    /// "_prev.png" in place of that suffix becomes the preview. Example: "/docs/scene.xml" with
    /// "xml" gives name "scene" and checks for "/docs/scene_prev.png".
    /// </summary>
    private static void CreateFileInformation(List<FileLoadInformation> fileList, String file, String extension, Boolean isFolder)
    {
        file = file.Replace("\\", "/");
        
        FileLoadInformation fileInfo = new FileLoadInformation();
        // The ID comes from the count before adding, so a rejected folder leaves no gap in the
        // numbering.
        fileInfo.ID = "file" + fileList.Count;
        fileInfo.path = file;
        fileInfo.name = file.Split('/')[file.Split('/').Length - 1].Replace("." + extension, String.Empty);
        fileInfo.isFolder = isFolder;
        fileInfo.isForbidden = false;
        
        if (File.Exists(file.Replace("." + extension, "_prev.png")))
        {
            fileInfo.imagePath = "file://" + file.Replace("." + extension, "_prev.png");
        }
        else if(fileInfo.isFolder)
        {
            // Folders arrive with an empty extension, so the Replace above removes every dot from
            // their name; the full last segment is taken again here.
            fileInfo.name = file.Split('/')[file.Split('/').Length - 1];
            fileInfo.imagePath = "ExtraHtml/images/FolderIcon.png";

            try
            {
                // Listing the folder is only a probe: any exception marks it forbidden, which
                // keeps it out of the list.
                Directory.GetDirectories(fileInfo.path);
            }
            catch
            {
                fileInfo.isForbidden = true;                
            }
        }
        else
        {
            fileInfo.imagePath = "ExtraHtml/images/DefaultFilePrev.png";
        }

        if (!fileInfo.isForbidden)
        {       
            fileList.Add(fileInfo);
        }
    }

    /// <summary>
    /// Lays blocks out in columns of four: top steps by 25 per row and left by half the screen
    /// height per column. Example: ID "file5" on a 1080-pixel-high screen gives top 25 and left
    /// 540. The ID number is parsed as a short.
    /// </summary>
    private static String CreateFolderBlock(FileLoadInformation fileInfo)
    {
        String fileBlockHtml = (Resources.Load("FileBrowser/LoadHtmlFilePrefab") as TextAsset).text;

        int iFileId = short.Parse(fileInfo.ID.Replace("file", String.Empty));

        int top = (iFileId % 4) * 25;
        float blockHeight = Screen.height * .5f;
        int left = (iFileId / 4) * (int)blockHeight;

        fileBlockHtml = fileBlockHtml.Replace("#ID#", fileInfo.ID);
        fileBlockHtml = fileBlockHtml.Replace("#TOP#", top);
        fileBlockHtml = fileBlockHtml.Replace("#LEFT#", left);

        fileBlockHtml = fileBlockHtml.Replace("#DATE#", fileInfo.date);
        fileBlockHtml = fileBlockHtml.Replace("#FILENAME#", fileInfo.name);
        fileBlockHtml = fileBlockHtml.Replace("#CLASSTKN#", LanguageManager.GetMessage("CLASS"));
        fileBlockHtml = fileBlockHtml.Replace("#PREVIMG#", fileInfo.imagePath);

        // The preview image is 80 scaled by aspectCorrection and centred in the remaining space: a
        // correction of 1 gives height 80 and top offset 10.
        float imageHeigth = 80f * fileInfo.aspectCorrection;
        float remainingY = 100f - imageHeigth;
        float imageTopOffset = 0.5f * remainingY;
        fileBlockHtml = fileBlockHtml.Replace("#PREVIMGH#", String.Empty + imageHeigth);
        fileBlockHtml = fileBlockHtml.Replace("#PREVIMGT#", String.Empty + imageTopOffset);

        return fileBlockHtml;
    }

    #region Folder Detail
    /// <summary>
    /// Uses fixed title text rather than a LanguageManager message, unlike the other labels.
    /// </summary>
    private static String CreateFolderDetail(FileLoadInformation fileInfo)
    {
        String fileDetail = String.Empty;

        fileDetail += @"<div class=""contentTitle"" style=""left:5%; padding:1em;"">Pasta selecionada:</div>";
        fileDetail += @"<div id=""SelectedFileName"" class=""contentText"" style=""left:5%;"" >" + fileInfo.name + "</div>";

        return fileDetail;
    }
   
    #endregion

    //UI============================================================= 

    public void CreatedLoadUI(PowerUI.WorldUI ui)
    {
        // Reached through FileBrowserCallback once the page exists. Font sizes in the page are
        // scaled by screen height over 752, and padding is 0.4 of each size. Example: a 20px title
        // on a 1504-pixel-high screen becomes 40px with 16px padding.
        myUI = ui;
        
        // int.Parse requires the page to give these elements a font size written as a whole number
        // followed by "px".
        origTitleFontSize = int.Parse(ui.document.getElementById("SceneTitle").style.fontSize.Replace("px", string.Empty));
        origTextFontSize = int.Parse(ui.document.getElementById("path").style.fontSize.Replace("px", string.Empty));

        newFontSizeTitle = String.Empty + (int)(origTitleFontSize * (Screen.height / 752f)) + "px";
        paddingTitle = String.Empty + (int)((origTitleFontSize * .4f) * (Screen.height / 752f)) + "px";

        newFontSizeText = String.Empty + (int)(origTextFontSize * (Screen.height / 752f)) + "px";
        paddingText = String.Empty + (int)((origTextFontSize * .4f) * (Screen.height / 752f)) + "px";

        PopulateUI(ui);
        // Runs after PopulateUI so the newly inserted blocks get the styles as well.
        ConfigureLoadUI(ui);

        // A camera with a higher depth is drawn after those with lower depth; the panel shown here
        // is turned off again by HideFullScreenHtml.
        uiCamera.depth = 99;
        rendererArea.SetActive(true);

        Instance.htmlManager.GetComponent<MessageHtmlHelper>().GetSecondaryUI().Expire();
    }

    /// <summary>
    /// Applies the scaled sizes to every div by class and makes fileDescription divs four times as
    /// wide as their computed height. Images are made square by setting width to computed height,
    /// and each label is centred under its image. Example: 60px images and a 40px label give label
    /// lefts of 10 and 70.
    /// </summary>
    public void ConfigureLoadUI(PowerUI.WorldUI ui)
    {
        foreach (PowerUI.Element divElement in ui.document.body.getElementsByTagName("div"))
        {
            if (divElement["class"] != null && divElement["class"] == "contentTitle")
            {
                divElement.style.fontSize = newFontSizeTitle;
                divElement.style.padding = paddingTitle;
            }

            if (divElement["class"] != null && divElement["class"] == "contentText")
            {
                divElement.style.fontSize = newFontSizeText;
                divElement.style.padding = paddingText;
            }

            if (divElement["class"] != null && divElement["class"] == "fileDescription")
            {
                divElement.style.width = (divElement.style.Computed.PixelHeight * 4) + "px";
            }
        }

        #region Images

        PowerUI.Element topImageElement = ui.document.getElementById("topImage");
        topImageElement.style.width = String.Empty + topImageElement.style.Computed.PixelHeight + "px";

        PowerUI.Element bottomImageElement = ui.document.getElementById("bottomImage");
        bottomImageElement.style.width = String.Empty + bottomImageElement.style.Computed.PixelHeight + "px";

        PowerUI.Element bottomImageElement2 = ui.document.getElementById("bottomImage2");
        bottomImageElement2.style.width = String.Empty + bottomImageElement2.style.Computed.PixelHeight + "px";
        // Places the second bottom image one image width to the right, since the images are
        // square.
        bottomImageElement2.style.left = String.Empty + bottomImageElement2.style.Computed.PixelHeight + "px";

        PowerUI.Element bottomImageElementLabel = ui.document.getElementById("bottomImageLabel");

        int imageLabelOffset = (int)(bottomImageElement.style.Computed.PixelHeight * .5f) - (int)(bottomImageElementLabel.style.Computed.PixelWidth * .5f);
        bottomImageElementLabel.style.left = imageLabelOffset + "px";

        imageLabelOffset += bottomImageElement.style.Computed.PixelHeight;
        PowerUI.Element bottomImageElementLabel2 = ui.document.getElementById("bottomImageLabel2");
        bottomImageElementLabel2.style.left = imageLabelOffset + "px";

        #endregion
    }

    /// <summary>
    /// Works like CreatedLoadUI but computes no font sizes, so it applies whatever sizes the
    /// instance already holds.
    /// </summary>
    public void CreatedSaveUI(PowerUI.WorldUI ui)
    {
        myUI = ui;
        
        PopulateUI(ui);
        ConfigureSaveUI(ui);

        uiCamera.depth = 99;
        rendererArea.SetActive(true);

        Instance.htmlManager.GetComponent<MessageHtmlHelper>().GetSecondaryUI().Expire();
    }

    /// <summary>
    /// Uses the same div rules as the load version, read through myUI rather than the ui parameter.
    /// It also scales textareas of class contentText or inputContent, and centres the single bottom
    /// label as in ConfigureLoadUI.
    /// </summary>
    public void ConfigureSaveUI(PowerUI.WorldUI ui)
    {
        foreach (PowerUI.Element divElement in myUI.document.body.getElementsByTagName("div"))
        {
            if (divElement["class"] != null && divElement["class"] == "contentTitle")
            {
                divElement.style.fontSize = newFontSizeTitle;
                divElement.style.padding = paddingTitle;
            }
            
            if (divElement["class"] != null && divElement["class"] == "contentText")
            {
                divElement.style.fontSize = newFontSizeText;
                divElement.style.padding = paddingText;
            }

            if (divElement["class"] != null && divElement["class"] == "fileDescription")
            {
                divElement.style.width = (divElement.style.Computed.PixelHeight * 4) + "px";
            }
        }

        foreach (PowerUI.Element divElement in myUI.document.body.getElementsByTagName("textarea"))
        {
            if (divElement["class"] != null)
            {
                if (divElement["class"] == "contentText" || divElement["class"] == "inputContent")
                {
                    divElement.style.fontSize = newFontSizeText;
                    divElement.style.padding = paddingText;
                }
            }
        }

        #region Images

        PowerUI.Element topImageElement = myUI.document.getElementById("topImage");
        topImageElement.style.width = String.Empty + topImageElement.style.Computed.PixelHeight + "px";

        PowerUI.Element bottomImageElement = myUI.document.getElementById("bottomImage");
        bottomImageElement.style.width = String.Empty + bottomImageElement.style.Computed.PixelHeight + "px";

        PowerUI.Element bottomImageElementLabel = myUI.document.getElementById("bottomImageLabel");

        int imageLabelOffset = (int)(bottomImageElement.style.Computed.PixelHeight * .5f) - (int)(bottomImageElementLabel.style.Computed.PixelWidth * .5f);
        bottomImageElementLabel.style.left = imageLabelOffset + "px";

        #endregion
    }

    /// <summary>
    /// Shows the current path, rebuilds currLoadFiles and replaces the files element's content with
    /// the joined blocks, or with a localized message when the list is empty.
    /// </summary>
    private void PopulateUI(PowerUI.WorldUI ui)
    {
        String path = Instance.path;
        ui.document.getElementById("path").innerHTML = path;

        currLoadFiles = Instance.GetFiles(path, Instance.filter);

        String files = String.Empty;

        for (int i = 0; i < currLoadFiles.Count; i++)
        {
            String fileBlock = Instance.fileBlockHtml.Invoke(currLoadFiles[i]);

            files += fileBlock;
        }

        if (currLoadFiles.Count == 0)
        {
            files = LanguageManager.GetMessage("NO_FILES_SAVED");
        }

        // The element is fetched again on every rebuild, which restores filesElem after the delete
        // branch sets it to null.
        filesElem = ui.document.getElementById("files");
        filesElem.innerHTML = files;

        filesElem.ResetAllVariables();

        //created UI is set to null at first sometimes, so we apply a little hack
        ui.gameObject.SetActive(true);

        // Only divs with an action attribute get the handlers; InputClicked dispatches on that
        // attribute.
        foreach (PowerUI.Element element in ui.document.body.getElementsByTagName("div"))
        {
            if (element["action"] != null)
            {
                // Entering a folder runs this again on the dialog's own buttons: each handler once.
                element.OnMouseDown -= InputClickedDown;
                element.OnMouseUp -= InputClicked;
                element.OnMouseDown += InputClickedDown;
                element.OnMouseUp += InputClicked;
            }
        }

        // 4% is also the upper limit DragFiles allows, so a new listing always starts at the
        // beginning of the scroll range.
        Instance.filesElem.style.left = "4%";
        
    }

    /// <summary>
    /// Every branch of InputClicked that closes the dialog calls the caller's callback first and
    /// then this method.
    /// </summary>
    public void HideFullScreenHtml()
    {
        Instance.htmlManager.GetComponent<MessageHtmlHelper>().DoneWithMessage();

        rendererArea.SetActive(false);
    }

    /// <summary>
    /// Runs on mouse up, and a press that started on another element is ignored. DragFiles clears
    /// clicked, so the release that ends a drag does nothing.
    /// </summary>
    public void InputClicked(PowerUI.UIEvent myEvent)
    {
        if(clicked == null)
        {
            return;
        }

        if(clicked != myEvent.target)
        {
            return;
        }

        String action = myEvent.target["action"];

        if (action == "HideFullScreenPanel")
        {
            if (cancelCallback != null)
                cancelCallback();

            HideFullScreenHtml();
        }
        else if (action == "SaveButtonClicked")
        {
            // Joins the folder and the typed name with exactly one slash: "/docs" or "/docs/" with
            // name "a" both give "/docs/a". No extension is added.
            Instance.saveFileCallback(Instance.path + (Instance.path.EndsWith("/") ? string.Empty : "/") + myUI.document.getElementById("FileNameInput").value);
            HideFullScreenHtml();
        }
        else if (action == "FileClicked")
        {
            if (filesElem == null)
            {
                Debug.Log("FilesElement is null while a FileClicked callback occurred");
                return;
            }

            // Walks every block so the clicked one can be toggled and the others reset to the
            // plain border colour.
            foreach (PowerUI.Element element in filesElem.childNodes)
            {
                if (element == myEvent.target)
                {
                    // On a folder, a double click moves into it, then rebuilds and restyles the
                    // list for the dialog type. On a file, it opens the file in an open dialog or
                    // puts its name into the input in a save dialog. The method returns before the
                    // highlight step and before the click time is recorded.
                    if (Time.time - lastFileClickTime < doubleClickDelta && element["id"] == doubleClickStartElementID)
                    {
                        foreach (FileLoadInformation fileInfo in currLoadFiles)
                        {
                            if (fileInfo.ID == element["id"])
                            {
                                if (fileInfo.isFolder && !fileInfo.isForbidden)
                                {
                                    Instance.path = fileInfo.path;
                                    Instance.PopulateUI(myUI);

                                    if (Instance.dialogType == DialogType.OpenDialog)
                                    {
                                        ConfigureLoadUI(myUI);
                                    }
                                    else if (Instance.dialogType == DialogType.SaveDialog)
                                    {
                                        ConfigureSaveUI(myUI);
                                    }
                                }
                                else if (!fileInfo.isFolder)
                                {
                                    if (Instance.dialogType == DialogType.OpenDialog)
                                    {
                                        Instance.openFileCallback(fileInfo.path);
                                        HideFullScreenHtml();
                                    }
                                    else if (Instance.dialogType == DialogType.SaveDialog)
                                    {
                                        myUI.document.getElementById("FileNameInput").innerHTML = fileInfo.name;
                                    }
                                }

                                return;
                            }
                        }
                    }

                    // Selection is kept only in the border colour: the delete and load buttons
                    // find the selected block by this colour. Clicking a selected block clears it
                    // and hides the details panel.
                    if (!element.style.borderColor.Contains("#C94023"))
                    {
                        element.style.borderColor = "#C94023";

                        foreach (FileLoadInformation fileInfo in currLoadFiles)
                        {
                            if (fileInfo.ID == element["id"])
                            {
                                myUI.document.getElementById("SelectedFile").style.display = "block";

                                if (fileInfo.isFolder)
                                {
                                    myUI.document.getElementById("SelectedFile").innerHTML = CreateFolderDetail(fileInfo);
                                }
                                else
                                {
                                    myUI.document.getElementById("SelectedFile").innerHTML = Instance.fileDetailHtml(fileInfo);
                                }
                            }
                        }
                    }
                    else
                    {
                        element.style.borderColor = "#ecefff";
                        myUI.document.getElementById("SelectedFile").style.display = "none";
                        myUI.UpdateResolution();
                    }
                }
                else
                {
                    element.style.borderColor = "#ecefff";
                }
            }

            // Recorded after every single click, including one that deselects, so the next click
            // on the same block within the delta counts as a double click.
            lastFileClickTime = Time.time;
            doubleClickStartElementID = myEvent.target["id"];
        }
        else if (action == "ExcludeButtonClicked")
        {
            if (filesElem == null)
            {
                Debug.Log("FilesElement is null while a exclude file callback occurred");
                return;
            }

            // Acts on the first highlighted block only; with none highlighted, nothing happens.
            foreach (PowerUI.Element element in filesElem.childNodes)
            {
                if (element.style.borderColor.Contains("#C94023"))
                {
                    foreach (FileLoadInformation fileInfo in currLoadFiles)
                    {
                        if (fileInfo.ID == element["id"])
                        {
                            // Deletes the selected file and its custom preview, hides its
                            // details, then repopulates the UI.
                            XFile.Delete(fileInfo.path);

                            if (fileInfo.imagePath != "ExtraHtml/images/DefaultFilePrev.png")
                                XFile.Delete(fileInfo.imagePath.Replace("file://", String.Empty));
                            
                            filesElem = null;
                            myUI.document.getElementById("SelectedFile").style.display = "none";
                            Instance.PopulateUI(myUI);
                            if (Instance.dialogType == DialogType.OpenDialog)
                                ConfigureLoadUI(myUI);
                            else
                                ConfigureSaveUI(myUI);
                            return;
                        }
                    }
                }
            }
        }
        else if (action == "LoadButtonClicked")
        {
            // Opens the path of the first highlighted block; with none highlighted, the dialog
            // stays open.
            if (filesElem == null)
            {
                Debug.Log("FilesElement is null while a load file callback occurred");
                return;
            }

            foreach (PowerUI.Element element in filesElem.childNodes)
            {
                if (element.style.borderColor.Contains("#C94023"))
                {
                    foreach (FileLoadInformation fileInfo in currLoadFiles)
                    {
                        if (fileInfo.ID == element["id"])
                        {
                            Instance.openFileCallback(fileInfo.path);
                            HideFullScreenHtml();
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Remembers the target so the matching mouse up can confirm that the press and release hit the
    /// same element.
    /// </summary>
    public void InputClickedDown(PowerUI.UIEvent myEvent)
    {
        clicked = myEvent.target;
    }

    /// <summary>
    /// Returns a base folder written with forward slashes and ending in a slash: inside the user's
    /// Documents folder on Windows players, a fixed sdcard path on Android, and an empty string on
    /// any other platform.
    /// </summary>
    public static String BaseFolder()
    {
        String baseFolder = String.Empty;

        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            baseFolder = baseFolder.Replace(@"\", @"/") + "/DradeVo/";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            baseFolder = @"/sdcard/DradeVo/";

        }

        return baseFolder;
    }

    /// <summary>
    /// Scrolls the list by a drag of the given pixels, turned into a percentage of screen width and
    /// added to the current left. Example on 1920x1080 with 9 blocks: size 2, minimum pixels
    /// 2*540+529=1609, minimumPercent 0.838, borderOffset 75-83.8-4=-12.8, so left is clamped
    /// between -12.8 and 4.
    /// </summary>
    public static void DragFiles(float amount)
    {
        if (Instance == null || Instance.filesElem == null)
            return;

        // Clearing clicked makes the mouse up that ends this drag skip every action in
        // InputClicked.
        Instance.clicked = null;

        float percent = (amount * 100) / Screen.width;
        // The value is parsed and written with the invariant culture so the percentage round-trips
        // whatever the system locale.
        float pageActualPosition = float.Parse(Instance.filesElem.style.left.Replace("%", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
        float blockHeight = Screen.height * .5f;
        // Counts full columns beyond the first, matching the four-per-column layout; if everything
        // fits, borderOffset is capped at 4 and the list cannot move.
        int size = (Instance.filesElem.childElementCount - 1) / 4;
        int minimumPixelSize = (size * (int)blockHeight) + (int)(Screen.height * .49f);
        float minimumPercent = (((float)minimumPixelSize) / Screen.width);

        float borderOffset = 75f - (minimumPercent * 100) - 4;
        if (borderOffset > 4)
            borderOffset = 4;

        float nextPosition = pageActualPosition + percent;

        if (nextPosition > 4f)
            nextPosition = 4f;
        else if (nextPosition < borderOffset)
            nextPosition = borderOffset;

        Instance.filesElem.style.left = nextPosition.ToString(System.Globalization.CultureInfo.InvariantCulture) + "%";
    }
}

/// <summary>
/// Data for one list entry, tied to its HTML block by ID. GetFiles fills the ID, path, name, image
/// path and the two flags; date, aspectCorrection and the other fields are not set there, and
/// CreateFolderBlock reads them as they are.
/// </summary>
public class FileLoadInformation
{
    public String ID;
    public String path;
    public String name;
    public String imagePath;
    public String sceneName;
    public String className;
    public String observations;
    public String date;
    public int annotations;
    public float aspectCorrection;
    public Boolean isFolder;
    public Boolean isForbidden;
}

/// <summary>
/// Added to each dialog's handler object so MessageHtmlHelper can call these methods by name. They
/// forward to FileBrowser.Instance, which must still be the instance that opened the dialog.
/// </summary>
public class FileBrowserCallback : MonoBehaviour
{
    public void CreatedLoadUI(PowerUI.WorldUI ui)
    {
        FileBrowser.Instance.CreatedLoadUI(ui);
    }

    public void CreatedSaveUI(PowerUI.WorldUI ui)
    {
        FileBrowser.Instance.CreatedSaveUI(ui);
    }
}
