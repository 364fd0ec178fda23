/*
 * Drives a Unity installer screen that reads package, language and licence files from a resources
 * folder next to the executable, then installs each selected package into a chosen folder. Start
 * loads packages before language text, because the labels fill in the package name and count, and
 * the popup and dialog setups then read the loaded text. Install reorders the packages and walks
 * them one at a time: a package with a local archive is decompressed, and any other package is
 * downloaded to a temporary file first and then decompressed. The download and extract callbacks
 * update the shared per-package progress, and each finished package starts the next one until the
 * finish panel is shown. Terms of use, package selection and dialog messages are drawn in OnGUI,
 * depending on currentMode and dialogMessageContentText.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;

public class InstallerSystem : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// TermsOfUse and SelectPackages are popup states. SetMode shows the Start panel under them,
    /// and OnGUI draws the popup itself.
    /// </summary>
    private enum Mode { Start, Running, Finish, TermsOfUse, SelectPackages }
    /// <summary>
    /// One installable entry read from a package element of packages.xml. The progress fields run
    /// from 0 to 1 and feed both progress bars.
    /// </summary>
    public class Package
    {
        /// <summary>
        /// Set by CheckPackage when fileOffline names a file that already exists in the packages
        /// folder. It decides whether the package is decompressed directly or downloaded first.
        /// </summary>
        public bool hasOfflineFile = false;

        public float extractProgress = 0;
        public float downloadProgress = 0;

        public Texture2D logoTexture = null;

        public string name = string.Empty;
        public string category = string.Empty;
        /// <summary>
        /// An archive name relative to the packages folder. DownloadPackage overwrites it with the
        /// temporary download name, so the later decompress step reads the downloaded file.
        /// </summary>
        public string fileOffline = string.Empty;
        public string fileOnline = string.Empty;
        public string logoPath = string.Empty;
        /// <summary>
        /// A shortcut name template. CheckPackage replaces %name% and %category% in it.
        /// </summary>
        public string shortcut = string.Empty;
        /// <summary>
        /// Filled by ExtractAsync with the full path of an extracted .exe. OpenApplication launches
        /// the first package that has one.
        /// </summary>
        public string executable = string.Empty;
        /// <summary>
        /// Toggled in the select-packages popup. Packages set to false are skipped by
        /// InstallPackage and left out of the total progress average.
        /// </summary>
        public bool canInstall = true;
    }

    private Mode currentMode;

    private List<Package> packages = new List<Package>();
    /// <summary>
    /// The index into packages of the package now being downloaded or extracted. It stays -1 until
    /// InstallPackage runs, and the async callbacks rely on it to know which package they report
    /// for.
    /// </summary>
    private int currentPackageID = -1;

    private string resourcesFolder = string.Empty;
    private string packagesFolder = string.Empty;
    private string logosFolder = string.Empty;

    private string currentFolder = string.Empty;
    private string languagesFolder = string.Empty;
    private string eulasFolder = string.Empty;

    public UITexture logoTexture;
    private Texture2D logoDefault;
    public UIInput extractFolderInput;
    /// <summary>
    /// The folder accepted last from the input field. Update compares the field text against it to
    /// detect edits.
    /// </summary>
    private string extractFolder = string.Empty;
    /// <summary>
    /// The first writable candidate chosen by SetupExtractFolder. CheckExtractFolder falls back to
    /// it when an entered path is rejected.
    /// </summary>
    private string defaultExtractFolder = string.Empty;
    /// <summary>
    /// Candidates tried in order: under the program files path, under the drive root of the current
    /// directory, and under the persistent data path.
    /// </summary>
    private List<string> validExtractFolders = new List<string>();

    /// <summary>
    /// Counts packages whose extraction reached 1. InstallPackage stops the chain once it reaches
    /// packages.Count.
    /// </summary>
    private int totalPackagesInstalled;

    public UICheckbox checkboxShortcut;
    public UICheckbox checkboxTermsOfUse;

    public UILabel progressSingleLabel;
    public UILabel progressTotalLabel;
    public UILabel progressInfoLabel;

    public UISlider progressSingle;
    public UISlider progressTotal;

    public GameObject modeStartGO;
    public GameObject modeRunningGO;
    public GameObject modeFinishGO;

    public GameObject progressTotalGO;

    public GameObject finishButtonsSingleGO;
    public GameObject finishButtonsPackGO;
    public GameObject installButtonsSingleGO;
    public GameObject installButtonsPackGO;

    public GUISkin termsOfUseSkin;
    public GUISkin termsOfUseSkinNoBG;
    public GUISkin selectPackagesSkin;

    public Texture2D popupCloseButtonTexture;
    public Texture2D popupBlankTexture;
    public Texture2D popupCheckboxActive;
    public Texture2D popupCheckboxDeactive;

    public GameObject popupWindowBlackScreenGO;
    public GameObject dialogMessageBlackScreenGO;

    private Rect popupAreaRect;

    private GUILayoutOption popupAreaWidth;
    private GUILayoutOption popupAreaHeight;

    private GUILayoutOption termsOfUseExitWidth;
    private GUILayoutOption termsOfUseExitHeight;

    private GUILayoutOption termsOfUseAcceptWidth;
    private GUILayoutOption termsOfUseAcceptHeight;

    private GUILayoutOption selectPackageExitWidth;
    private GUILayoutOption selectPackageExitHeight;

    private GUILayoutOption selectPackageAcceptWidth;
    private GUILayoutOption selectPackageAcceptHeight;

    private GUILayoutOption selectPackageButtonBoxHeight;

    /// <summary>
    /// The vertical step between rows in the select-packages list. It matches the 80-pixel row
    /// background plus margin set in SetupSelectPackages.
    /// </summary>
    private float selectPackageHeightDistance;
    /// <summary>
    /// The alpha used to dim the logo of a deselected package.
    /// </summary>
    private float selectPackageAlphaFactor;

    public Color selectPackageBackgroundColor;

    /// <summary>
    /// Both timers grow every frame in Update and are reset when a download or decompression
    /// starts, so the analytics events report seconds per package.
    /// </summary>
    private float analyticsDownloadingTime;
    private float analyticsDecompressingTime;

    /// <summary>
    /// Set when the select-packages popup is accepted with nothing selected. OnGUI reopens the
    /// popup once the dialog about it has been closed.
    /// </summary>
    private bool handleActionPackagesNotSelected;

    /// <summary>
    /// One scroll position shared by the terms, select-packages and dialog scroll views. SetupPopUp
    /// resets it.
    /// </summary>
    private Vector2 popupScrollPosition = Vector2.zero;

    #endregion

    #region Awake / Update

    /// <summary>
    /// The order matters. Packages must load before language text, because SetupMessageLabels reads
    /// the package count and the first name. SetupTermsOfUse and SetupDialogMessages must run after
    /// LoadLanguageConfig, because they copy button and dialog text from languageMessages.
    /// </summary>
    private void Start()
    {
        AnalyticsManager.OnApplicationOpen();
        AnalyticsManager.OnEvent("Installer: System", "Open");

        SetupFolders();
        SetMode(Mode.Start);

        LoadLogoImage();
        LoadPackagesConfig();
        LoadLanguageConfig();
        SetupExtractFolder();

        SetupTermsOfUse();
        SetupDynamicElements();

        SetupDialogMessages();

        AnalyticsManager.OnEvent("Installer: System", "Loaded");
        AnalyticsManager.SendHardwareDataToServer(null);
    }

    private void Update()
    {
        // Revalidates the path only while the field is not focused and its text differs from the
        // accepted folder. This covers both user edits and the reset that CheckExtractFolder
        // writes back.
        if (!extractFolderInput.selected & extractFolderInput.text != extractFolder)
        {
            CheckExtractFolder(extractFolderInput.text);
        }
        analyticsDownloadingTime += Time.deltaTime;
        analyticsDecompressingTime += Time.deltaTime;
    }

    #endregion

    #region External

    /// <summary>
    /// Substituted for %color% in label messages.
    /// </summary>
    public string termsOfUseColor = "[7094B4]";
    /// <summary>
    /// Substituted for %website% in label messages.
    /// </summary>
    public string copyrightWebSite = "WWW.INSTALLER-SITE.EXAMPLE";

    private string termsOfUseExitText = string.Empty;
    private string termsOfUseAcceptText = string.Empty;
    private string termsOfUseLanguageEula = string.Empty;

    private string selectPackagesExitText = string.Empty;
    private string selectPackagesAcceptText = string.Empty;
    /// <summary>
    /// A snapshot of every package's canInstall, taken when the select-packages popup opens.
    /// Closing without accepting restores it index by index.
    /// </summary>
    private List<bool> selectPackagesInstallCached = new List<bool>();

    /// <summary>
    /// Message text keyed by the id attribute of each message element in the language file.
    /// </summary>
    private Dictionary<string, string> languageMessages = new Dictionary<string, string>();
    /// <summary>
    /// UI labels keyed by message id. Repeat ids get _duplicated suffixes added by
    /// RegisterLabelMessage.
    /// </summary>
    private Dictionary<string, UILabel> languageLabels = new Dictionary<string, UILabel>();

    /// <summary>
    /// A non-empty value makes OnGUI draw the dialog, so clearing it is what closes the dialog.
    /// </summary>
    private string dialogMessageContentText = string.Empty;
    private string dialogMessageExitText = string.Empty;

    private string dialogMessageActionTermsOfUseNotRead = string.Empty;
    private string dialogMessageActionInternetConnectionFailed = string.Empty;
    private string dialogMessageActionPackagesNotSelected = string.Empty;

    /// <summary>
    /// All paths use backslashes, so the later string concatenation and the drive-root checks in
    /// CheckExtractFolder assume Windows-style paths. The persistent data path is converted from
    /// forward slashes to match.
    /// </summary>
    private void SetupFolders()
    {
        currentFolder = XEnvironment.currentDirectory;
        validExtractFolders.Add(XEnvironment.programFilesPath + "\\DradeVo");
        validExtractFolders.Add(XPath.GetRoot(currentFolder) + "DradeVo");
        validExtractFolders.Add(Application.persistentDataPath.Replace("/", "\\") + "\\DradeVo");
        resourcesFolder = currentFolder + "\\resources";
        packagesFolder = resourcesFolder + "\\packages";
        logosFolder = resourcesFolder + "\\logos";
        languagesFolder = resourcesFolder + "\\languages";
        eulasFolder = resourcesFolder + "\\eulas";
    }

    /// <summary>
    /// Picks the first candidate that passes the write test and puts it in the input field, the
    /// default and the accepted folder. If no candidate passes, all three stay empty.
    /// </summary>
    private void SetupExtractFolder()
    {
        for (int i = 0; i < validExtractFolders.Count; i++)
        {
            if (IsValidExtractFolder(validExtractFolders[i]))
            {
                extractFolderInput.text = validExtractFolders[i];
                defaultExtractFolder = validExtractFolders[i];
                extractFolder = validExtractFolders[i];
                break;
            }
        }
    }

    /// <summary>
    /// Each text keeps its empty default when the language file lacks the key.
    /// </summary>
    private void SetupDialogMessages()
    {
        if (languageMessages.ContainsKey("dialog_messages_button_exit"))
        {
            dialogMessageExitText = languageMessages["dialog_messages_button_exit"];
        }
        if (languageMessages.ContainsKey("dialog_messages_action_terms_not_read"))
        {
            dialogMessageActionTermsOfUseNotRead = languageMessages["dialog_messages_action_terms_not_read"];
        }
        if (languageMessages.ContainsKey("dialog_messages_action_internet_connection_failed"))
        {
            dialogMessageActionInternetConnectionFailed = languageMessages["dialog_messages_action_internet_connection_failed"];
        }
        if (languageMessages.ContainsKey("dialog_messages_action_packages_not_selected"))
        {
            dialogMessageActionPackagesNotSelected = languageMessages["dialog_messages_action_packages_not_selected"];
        }
    }

    /// <summary>
    /// Chooses a language and then loads its messages and licence. Nothing is loaded when
    /// languages.xml is missing or empty.
    /// </summary>
    private void LoadLanguageConfig()
    {
        string file = resourcesFolder + "\\languages.xml";
        if (!XFile.Exists(file)) { return; }
        string xml = XFile.ReadAllText(file);
        if (eXtendsString.IsEmpty(xml)) { return; }

        // A sentinel meaning no language flag was given. It can never match a real language file
        // name.
        string language = "pt-BR (tmp)";
        string[] commands = XEnvironment.commandLineArguments;
        // The command-line flags are checked in this order, so -enUS wins if several are passed.
        if (commands.Contains("-enUS"))
        {
            language = "en-US";
        }
        else if (commands.Contains("-ptBR"))
        {
            language = "pt-BR";
        }
        else if (commands.Contains("-esES"))
        {
            language = "es-ES";
        }

        // With no flag, the first language element with non-empty text is used. If none has text,
        // the code falls back to pt-BR.
        if (language == "pt-BR (tmp)")
        {
            language = "pt-BR";
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);
            XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("language");
            for (int i = 0; i < xmlNodeList.Count; ++i)
            {
                if (eXtendsString.IsEmpty(xmlNodeList[i].InnerText)) { continue; }

                language = xmlNodeList[i].InnerText;
                break;
            }
        }
        LoadLanguageMessages(language);
        LoadEulaFile(language);
    }

    #region Language Messages

    /// <summary>
    /// Reads languages\&lt;language&gt;.xml. A missing or empty file leaves languageMessages empty,
    /// and every text that depends on it stays blank.
    /// </summary>
    private void LoadLanguageMessages(string language)
    {
        string file = languagesFolder + "\\" + language + ".xml";
        if (!XFile.Exists(file)) { return; }
        string xml = XFile.ReadAllText(file);
        if (eXtendsString.IsEmpty(xml)) { return; }
        OnLoadLanguageMessages(xml);
    }

    /// <summary>
    /// Every message element needs an id attribute. Elements with an empty id are skipped, and
    /// because Dictionary.Add is used, a repeated id throws.
    /// </summary>
    private void OnLoadLanguageMessages(string _languageMessages)
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(_languageMessages);
        XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("message");
        for (int i = 0; i < xmlNodeList.Count; ++i)
        {
            string id = xmlNodeList[i].Attributes["id"].Value;
            string message = xmlNodeList[i].InnerText;
            if (!eXtendsString.IsEmpty(id))
            {
                languageMessages.Add(id, message);
            }
        }
        // Labels are filled right after parsing. Labels registered after this call keep whatever
        // text they had.
        SetupMessageLabels();
    }

    /// <summary>
    /// Reads eulas\&lt;language&gt;.xml. The licence text stays empty when the file is missing.
    /// </summary>
    private void LoadEulaFile(string language)
    {
        string file = eulasFolder + "\\" + language + ".xml";
        if (!XFile.Exists(file)) { return; }
        string xml = XFile.ReadAllText(file);
        if (eXtendsString.IsEmpty(xml)) { return; }
        OnLoadLanguageEula(xml);
    }

    /// <summary>
    /// Only the first eula element with non-empty text is kept.
    /// </summary>
    private void OnLoadLanguageEula(string _languageEula)
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(_languageEula);
        XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("eula");
        for (int i = 0; i < xmlNodeList.Count; ++i)
        {
            if (eXtendsString.IsEmpty(xmlNodeList[i].InnerText)) { continue; }

            termsOfUseLanguageEula = xmlNodeList[i].InnerText;
            break;
        }
    }

    /// <summary>
    /// "More than one package" switches to the _pack variant of a message when one exists. For
    /// example, with three packages, a label registered as title uses title_pack if that key is
    /// present.
    /// </summary>
    private void SetupMessageLabels()
    {
        bool hasPackages = packages.Count > 1;
        string packageName = string.Empty;
        if (packages.Count > 0)
        {
            packageName = packages[0].name;
        }

        foreach (KeyValuePair<string, UILabel> item in languageLabels)
        {
            // The suffixes added by RegisterLabelMessage are stripped here, so every label
            // registered under the same id gets the same message.
            string id = eXtendsString.Remove(item.Key, "_duplicated");
            if (languageMessages.ContainsKey(id))
            {
                if (hasPackages && languageMessages.ContainsKey(id + "_pack"))
                {
                    id = id + "_pack";
                }
                string message = languageMessages[id];

                message = message.Replace("%color%", termsOfUseColor);
                message = message.Replace("%name%", packageName);
                message = message.Replace("%website%", copyrightWebSite);

                item.Value.text = message;
            }
        }
    }

    #endregion

    /// <summary>
    /// The finish buttons and total bar depend on how many packages are selected, while the install
    /// buttons depend on how many exist. For example, three packages with one selected show the
    /// pack install buttons, the single finish buttons and no total bar.
    /// </summary>
    private void SetupDynamicElements()
    {
        int countCanInstallPackages = 0;
        foreach (Package package in packages)
        {
            if (package.canInstall)
            {
                countCanInstallPackages++;
            }
        }

        finishButtonsSingleGO.SetActive(countCanInstallPackages <= 1);
        finishButtonsPackGO.SetActive(countCanInstallPackages > 1);

        progressTotalGO.SetActive(countCanInstallPackages > 1);

        installButtonsSingleGO.SetActive(packages.Count <= 1);
        installButtonsPackGO.SetActive(packages.Count > 1);
    }

    #region Extract Folder

    /// <summary>
    /// Tests whether a folder can be written to. It creates the folder if needed, writes and
    /// deletes a probe file, and then removes a folder it created itself with a non-recursive
    /// delete. A failure to create the folder returns false at once, and a failed probe returns
    /// false after cleanup.
    /// </summary>
    private bool IsValidExtractFolder(string validExtractFolder)
    {
        bool result = false;
        bool dirAlreadyExists = XDirectory.Exists(validExtractFolder);
        if (!dirAlreadyExists)
        {
            try
            {
                XDirectory.Create(validExtractFolder);
            }
            catch
            {
                return false;
            }
        }

        try
        {
            string file = validExtractFolder + "\\test.exe";
            XFile.WriteAllText(file, "test");
            XFile.Delete(file);
            result = true;
        }
        catch
        {
        }

        if (!dirAlreadyExists)
        {
            try
            {
                XDirectory.Delete(validExtractFolder, false);
            }
            catch
            {
            }
        }

        return result;
    }

    /// <summary>
    /// Normalises a typed path, writes it back and accepts it, then replaces the field text with
    /// the default when the path is not writable or shorter than three characters. On the next
    /// Update the field no longer matches extractFolder, so this runs again with the default, and
    /// extractFolder ends up as the default one frame later.
    /// </summary>
    private void CheckExtractFolder(string newExtractFolder)
    {
        newExtractFolder = newExtractFolder.Replace("/", "\\");
        // Trailing backslashes are trimmed, so "C:/Games/" becomes "C:\Games".
        while (newExtractFolder.EndsWith("\\"))
        {
            newExtractFolder = newExtractFolder.Substring(0, newExtractFolder.Length - 1);
        }
        // A path of three or more characters without a drive prefix such as "C:\" has its colons
        // removed and is put under the current directory's drive root. With a root of "D:\", the
        // input "Games\App" becomes "D:\Games\App".
        if (newExtractFolder.Length >= 3)
        {
            if (newExtractFolder[1] != ':' || newExtractFolder[2] != '\\')
            {
                newExtractFolder = newExtractFolder.Remove(":");
                newExtractFolder = XPath.GetRoot(currentFolder) + newExtractFolder;
            }
        }
        // Collapses a doubled backslash, such as one left where the root and a path starting with
        // a backslash meet.
        newExtractFolder = newExtractFolder.Replace("\\\\", "\\");

        extractFolderInput.text = newExtractFolder;
        extractFolder = extractFolderInput.text;
        if (!IsValidExtractFolder(newExtractFolder))
        {
            newExtractFolder = defaultExtractFolder;
        }
        if (newExtractFolder.Length < 3)
        {
            newExtractFolder = defaultExtractFolder;
        }
        extractFolderInput.text = newExtractFolder;
    }

    #endregion

    #region Load Config

    /// <summary>
    /// The default logo sizes the select-packages layout, so SetupSelectPackages needs logo.png to
    /// have loaded here.
    /// </summary>
    private void LoadLogoImage()
    {
        string file = resourcesFolder + "\\logo.png";
        if (!XFile.Exists(file)) { return; }

        // A 0x0 texture is created first, and LoadImage resizes it to the decoded image.
        Texture2D texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
        texture.LoadImage(XFile.ReadAllBytes(file));
        if (texture != null)
        {
            logoDefault = texture;
        }
    }

    /// <summary>
    /// With no packages.xml, or an empty one, the list stays empty and InstallDelayed does nothing.
    /// </summary>
    private void LoadPackagesConfig()
    {
        string file = resourcesFolder + "\\packages.xml";
        if (!XFile.Exists(file)) { return; }

        string xml = XFile.ReadAllText(file);
        if (eXtendsString.IsEmpty(xml)) { return; }

        OnLoadPackagesConfig(xml);
    }

    /// <summary>
    /// Expects package elements with name, category, shortcut and logo children and a file child
    /// holding offline and online. Unknown children are ignored, and a repeated child overwrites
    /// the earlier value.
    /// </summary>
    private void OnLoadPackagesConfig(string packagesConfig)
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(packagesConfig);
        XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("package");
        for (int i = 0; i < xmlNodeList.Count; ++i)
        {
            XmlNodeList xmlNodeItemList = xmlNodeList[i].ChildNodes;
            Package package = new Package();
            for (int j = 0; j < xmlNodeItemList.Count; ++j)
            {
                if (xmlNodeItemList[j].LocalName == "name")
                {
                    package.name = xmlNodeItemList[j].InnerText;
                    continue;
                }

                if (xmlNodeItemList[j].LocalName == "category")
                {
                    package.category = xmlNodeItemList[j].InnerText;
                    continue;
                }

                if (xmlNodeItemList[j].LocalName == "shortcut")
                {
                    package.shortcut = xmlNodeItemList[j].InnerText;
                    continue;
                }

                if (xmlNodeItemList[j].LocalName == "logo")
                {
                    package.logoPath = xmlNodeItemList[j].InnerText;
                    continue;
                }

                if (xmlNodeItemList[j].LocalName == "file")
                {
                    XmlNodeList xmlNodeItemSubList = xmlNodeItemList[j].ChildNodes;
                    for (int k = 0; k < xmlNodeItemSubList.Count; ++k)
                    {
                        if (xmlNodeItemSubList[k].LocalName == "offline")
                        {
                            package.fileOffline = xmlNodeItemSubList[k].InnerText;
                            continue;
                        }

                        if (xmlNodeItemSubList[k].LocalName == "online")
                        {
                            package.fileOnline = xmlNodeItemSubList[k].InnerText;
                            continue;
                        }
                    }
                }
            }
            CheckPackage(package);
        }
        // Sorting happens before the cleanup, so RemoveTmpPackages builds its temporary names from
        // the name-sorted indices.
        OrderPackagesByName();
        RemoveTmpPackages();
    }

    /// <summary>
    /// "", "null" and "false", in any case, count as no file. A package with neither an online nor
    /// an offline file is dropped and never added to the list.
    /// </summary>
    private void CheckPackage(Package package)
    {
        string fileOnline = package.fileOnline.ToLower();
        string fileOffline = package.fileOffline.ToLower();
        if (eXtendsString.IsEmpty(fileOnline) || fileOnline == "null" || fileOnline == "false")
        {
            fileOnline = string.Empty;
        }
        if (eXtendsString.IsEmpty(fileOffline) || fileOffline == "null" || fileOffline == "false")
        {
            fileOffline = string.Empty;
        }
        if (eXtendsString.IsEmpty(fileOnline) && eXtendsString.IsEmpty(fileOffline))
        {
            return;
        }

        // The existence check uses the original fileOffline text, not the lowered copy.
        if (XFile.Exists(packagesFolder + "\\" + package.fileOffline))
        {
            package.hasOfflineFile = true;
        }
        package.shortcut = package.shortcut.Replace("%name%", package.name);
        package.shortcut = package.shortcut.Replace("%category%", package.category);

        packages.Add(package);
    }

    /// <summary>
    /// Deletes downloads left behind by an earlier run. It first removes the exact temporary names
    /// DownloadPackage would use for each index, then any file in the packages folder whose path
    /// contains download_. Files that cannot be deleted are left in place.
    /// </summary>
    private void RemoveTmpPackages()
    {
        // remove the exact file of each package
        for (int i = 0; i < packages.Count; i++)
        {
            string fileName = XPath.GetFileName(packages[i].fileOnline);
            string tmpFilePath = "download_" + eXtendsConvert.ToFloat(i).ToPad(2, 0, ".") + "_" + fileName;
            string tmpFile = packagesFolder + "\\" + tmpFilePath;
            if (XFile.Exists(tmpFile))
            {
                try
                {
                    XFile.Delete(tmpFile);
                }
                catch
                {
                    // has no permission
                    // it just will remains on folder
                }
            }
        }

        // remove all "download_" files
        if (!XDirectory.Exists(packagesFolder)) { return; }
        string[] files = XDirectory.GetFiles(packagesFolder);
        foreach (string file in files)
        {
            if ((file.Contains("download_")) && XFile.Exists(file))
            {
                try
                {
                    XFile.Delete(file);
                }
                catch
                {
                    // has no permission
                    // it just will remains on folder
                }
            }
        }
    }

    /// <summary>
    /// OrderBy is a stable sort, so packages with equal names keep their file order.
    /// </summary>
    private void OrderPackagesByName()
    {
        List<Package> orderPackages = packages.OrderBy(x => x.name).ToList();
        packages = orderPackages;
    }

    /// <summary>
    /// Puts packages with local archives first and downloads after them, keeping the relative order
    /// within each group. When every package is local, the list is left as it is.
    /// </summary>
    private void OrderPackagesByDownload()
    {
        List<Package> orderPackages = new List<Package>();
        foreach (Package package in packages)
        {
            if (package.hasOfflineFile)
            {
                orderPackages.Add(package);
            }
        }

        if (orderPackages.Count == packages.Count)
        {
            return;
        }

        foreach (Package package in packages)
        {
            if (!package.hasOfflineFile)
            {
                orderPackages.Add(package);
            }
        }
        packages = orderPackages;
    }

    #endregion

    #region Install

    /// <summary>
    /// currentMode keeps the popup state for OnGUI, while finalMode picks which NGUI panel is
    /// visible.
    /// </summary>
    private void SetMode(Mode mode)
    {
        currentMode = mode;

        Mode finalMode = mode;
        if (currentMode == Mode.TermsOfUse || currentMode == Mode.SelectPackages)
        {
            finalMode = Mode.Start;
        }

        modeStartGO.SetActive(finalMode == Mode.Start);
        modeRunningGO.SetActive(finalMode == Mode.Running);
        modeFinishGO.SetActive(finalMode == Mode.Finish);

        // Both sliders are reset on entering Running, so a new run does not start from the bars of
        // an earlier one.
        if (finalMode == Mode.Running)
        {
            progressSingle.sliderValue = 0;
            progressTotal.sliderValue = 0;
        }
    }

    /// <summary>
    /// Requires a connection even when every package is local. The terms check can be skipped with
    /// ignoreTermsOfUse. The list is reordered before the UI is rebuilt, so downloads run after the
    /// local installs.
    /// </summary>
    public void Install(bool ignoreTermsOfUse = false)
    {
        if (!XConnection.hasConnection)
        {
            SetDialogMessageMode(true, dialogMessageActionInternetConnectionFailed);
            return;
        }

        if (!checkboxTermsOfUse.isChecked && !ignoreTermsOfUse)
        {
            AnalyticsManager.OnEvent("Installer: Fail", "Try install without accept 'Terms Of Use'");
            SetDialogMessageMode(true, dialogMessageActionTermsOfUseNotRead);
            return;
        }
        OrderPackagesByDownload();
        SetupDynamicElements();
        SetMode(Mode.Running);

        AnalyticsManager.OnEvent("Installer: Extract Folder", extractFolder);
        StartCoroutine(InstallDelayed());
    }

    /// <summary>
    /// Lets two frames pass after the switch to the running panel before the first package starts.
    /// </summary>
    private IEnumerator InstallDelayed()
    {
        yield return XCoroutine.WaitForFrames(2);
        if (packages.Count >= 1)
        {
            InstallPackage(0);
        }
    }

    /// <summary>
    /// Advances through the packages one at a time, and the async callbacks call it again.
    /// Unselected indices are skipped recursively, and reaching the end or the installed count
    /// finishes the run.
    /// </summary>
    private void InstallPackage(int packageID)
    {
        if (totalPackagesInstalled >= packages.Count || packageID > packages.Count - 1)
        {
            OnFinishExtraction();
            return;
        }

        currentPackageID = packageID;
        if (!packages[packageID].canInstall)
        {
            InstallPackage(packageID + 1);
            return;
        }
        SetLogoTexture(packageID);
        // A package that has just finished downloading has downloadProgress 1, so the second call
        // for the same index takes the decompress path. It then reads the temporary file name that
        // DownloadPackage stored in fileOffline.
        if (packages[currentPackageID].hasOfflineFile || (packages[currentPackageID].downloadProgress == 1))
        {
            analyticsDecompressingTime = 0;
            XCompression.Decompress(packagesFolder + "\\" + packages[packageID].fileOffline, extractFolder, true, ExtractAsync);
        }
        else
        {
            analyticsDownloadingTime = 0;
            DownloadPackage(packageID);
        }
    }

    /// <summary>
    /// Loads the package logo on first use. When there is no logo file, the method returns early
    /// and the widget keeps its current texture.
    /// </summary>
    private void SetLogoTexture(int packageID)
    {
        if (packages[packageID].logoTexture == null)
        {
            LoadLogoTexture(packageID);
        }
        if (packages[packageID].logoTexture == null) { return; }

        logoTexture.mainTexture = packages[packageID].logoTexture != null ? packages[packageID].logoTexture : logoDefault;
        StartCoroutine(BypassLogoTexture());
    }

    private void LoadLogoTexture(int packageID)
    {
        string file = logosFolder + "\\" + packages[packageID].logoPath;
        if (!XFile.Exists(file)) { return; }

        Texture2D texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
        texture.LoadImage(XFile.ReadAllBytes(file));
        packages[packageID].logoTexture = texture;
    }

    /// <summary>
    /// Disables the widget for one frame and re-enables it, so it redraws with the new texture.
    /// </summary>
    private IEnumerator BypassLogoTexture()
    {
        logoTexture.enabled = false;
        yield return null;
        logoTexture.enabled = true;
    }

    #region Download

    private void DownloadPackage(int packageID)
    {
        if (!XDirectory.Exists(packagesFolder))
        {
            XDirectory.Create(packagesFolder);
        }
        string fileName = XPath.GetFileName(packages[packageID].fileOnline);
        string tmpFilePath = "download_" + eXtendsConvert.ToFloat(packageID).ToPad(2, 0, ".") + "_" + fileName;
        string tmpFile = packagesFolder + "\\" + tmpFilePath;

        int tmpIndentification = 0;
        while (XFile.Exists(tmpFile))
        {
            try
            {
                XFile.Delete(tmpFile);
            }
            catch
            {
                // Deny Access
            }
            tmpFilePath = "download_" + eXtendsConvert.ToFloat(packageID).ToPad(2, 0, ".") + "_" + tmpIndentification + "_" + fileName;
            tmpIndentification++;
            tmpFile = packagesFolder + "\\" + tmpFilePath;
        }

        // note: start the file download
        new XConnection.Download(packages[packageID].fileOnline, XConnection.Mode.Default, true, packagesFolder + "\\" + tmpFilePath, DownloadPackageAsync);

        // Stores the relative temporary name so the decompress step in InstallPackage finds the
        // downloaded file under the packages folder.
        packages[currentPackageID].fileOffline = tmpFilePath;
    }

    /// <summary>
    /// The download progress callback. On an error it shows the connection dialog, reports zero
    /// progress and starts polling for the connection, and the polling later restarts the whole
    /// download.
    /// </summary>
    private void DownloadPackageAsync(float currentProgress, byte[] bytes, string error)
    {
        if (!eXtendsString.IsEmpty(error))
        {
            SetDialogMessageMode(true, dialogMessageActionInternetConnectionFailed);
            currentProgress = 0;
            StartCoroutine(WaitForInternetConnection());
        }

        int packagesCount = 0;
        float totalBarProgress = 0;

        packages[currentPackageID].downloadProgress = currentProgress;
        // A local package counts only its extraction, while a downloaded one averages download and
        // extraction. For two selected packages, the first local and fully extracted and the
        // second at 0.5 download, the total is (1 + 0.25) / 2 = 0.625.
        foreach (Package package in packages)
        {
            if (!package.canInstall) { continue; }
            totalBarProgress += package.hasOfflineFile ? package.extractProgress : (package.extractProgress + package.downloadProgress) / 2;
            packagesCount++;
        }
        totalBarProgress /= packagesCount;
        // Download fills the first half of the single bar: 0.5 downloaded with nothing extracted
        // shows 0.25.
        float singleBarProgress = (packages[currentPackageID].extractProgress + packages[currentPackageID].downloadProgress) / 2;

        UpdateProgressBars(singleBarProgress, totalBarProgress, "package_downloading", packages[currentPackageID].name);

        // note: download finished
        if (currentProgress == 1 && eXtendsString.IsEmpty(error))
        {
            AnalyticsManager.OnEvent("Installer: Download", "'" + packages[currentPackageID].name + "' with '" + eXtendsConvert.ToInt32(analyticsDownloadingTime) + "' seconds");
            InstallPackage(currentPackageID);
        }
    }

    /// <summary>
    /// Repeats a web request until one returns without error, showing the waiting message each
    /// round. It then closes the dialog and restarts the download of the current package from
    /// scratch.
    /// </summary>
    private IEnumerator WaitForInternetConnection()
    {
        bool error = true;
        while (error)
        {
            WWW pingConnection = new WWW("http://google.com");
            yield return pingConnection;
            error = !eXtendsString.IsEmpty(pingConnection.error);

            if (languageMessages.ContainsKey("package_waiting"))
            {
                progressInfoLabel.text = languageMessages["package_waiting"];
            }
        }
        SetDialogMessageMode(false);
        DownloadPackage(currentPackageID);
    }

    #endregion

    #region Extract

    /// <summary>
    /// The decompression callback, called with the current file name and progress. Every extracted
    /// .exe becomes the package executable and gets shortcuts, so when several are extracted the
    /// last one is kept.
    /// </summary>
    private void ExtractAsync(string currentFile, float currentProgress)
    {
        int packagesCount = 0;
        if (currentFile.EndsWith(".exe"))
        {
            packages[currentPackageID].executable = XPath.Combine(extractFolder, currentFile);
            CreateShortcut(packages[currentPackageID].executable, currentPackageID);
        }

        float totalBarProgress = 0;
        packages[currentPackageID].extractProgress = currentProgress;
        foreach (Package package in packages)
        {
            if (!package.canInstall) { continue; }
            totalBarProgress += package.hasOfflineFile ? package.extractProgress : (package.extractProgress + package.downloadProgress) / 2;
            packagesCount++;
        }
        totalBarProgress /= packagesCount;
        // For a downloaded package the single bar shows the average of download and extraction, so
        // extraction fills its second half. The completion test below uses this averaged value.
        currentProgress = packages[currentPackageID].hasOfflineFile ? currentProgress : (packages[currentPackageID].extractProgress + packages[currentPackageID].downloadProgress) / 2;

        UpdateProgressBars(currentProgress, totalBarProgress, "package_installing", packages[currentPackageID].name);

        // note: extraction finished
        if (currentProgress == 1)
        {
            totalPackagesInstalled++;
            AnalyticsManager.OnEvent("Installer: Extract", "'" + packages[currentPackageID].name + "' with '" + eXtendsConvert.ToInt32(analyticsDecompressingTime) + "' seconds");
            // A total below 1 means some selected package is unfinished, so the next index is
            // tried. InstallPackage skips unselected indices and finishes when it passes the end.
            if (totalBarProgress < 1)
            {
                InstallPackage(currentPackageID + 1);
            }
            else
            {
                OnFinishExtraction();
            }
        }
    }

    /// <summary>
    /// Message is a key into languageMessages. An unknown key leaves the info label empty, and
    /// %name% is replaced with the package name.
    /// </summary>
    private void UpdateProgressBars(float singleBarProgress, float totalBarProgress, string message, string name)
    {
        // set progress bar percent
        progressSingle.sliderValue = singleBarProgress;
        progressTotal.sliderValue = totalBarProgress;

        // set progress label percent
        progressSingleLabel.text = eXtendsConvert.ToInt32(singleBarProgress * 100).ToString() + "%";
        progressTotalLabel.text = eXtendsConvert.ToInt32(totalBarProgress * 100).ToString() + "%";

        // get message and replace tags to real values
        string messageStatus = string.Empty;
        if (languageMessages.ContainsKey(message))
        {
            messageStatus = languageMessages[message];
        }
        messageStatus = messageStatus.Replace("%name%", name);

        // set progress label message
        progressInfoLabel.text = messageStatus;
    }

    #endregion

    /// <summary>
    /// A desktop shortcut is made only when its checkbox is ticked. A start-menu shortcut in a
    /// named category is always made, and both point at the executable recorded on the current
    /// package.
    /// </summary>
    private void CreateShortcut(string executable, int packageID)
    {
        if (checkboxShortcut.isChecked)
        {
            XShortcut.Create(packages[currentPackageID].executable, packages[packageID].shortcut, XShortcut.Type.Desktop, string.Empty); // Category
        }
        XShortcut.Create(packages[currentPackageID].executable, packages[packageID].shortcut, XShortcut.Type.Start, "DradeVo"); // Category
    }

    private void OnFinishExtraction()
    {
        progressInfoLabel.text = string.Empty;
        AnalyticsManager.OnEvent("Installer: System", "Finish");
        StartCoroutine(OnFinishExtractionDelayed());
    }

    /// <summary>
    /// Waits one second after the last package before switching to the finish panel.
    /// </summary>
    private IEnumerator OnFinishExtractionDelayed()
    {
        yield return new WaitForSeconds(1);
        SetMode(Mode.Finish);
    }

    /// <summary>
    /// Launches the first package in list order that has a recorded executable and writes the
    /// success code to the installer service's output file. The application quits only after the
    /// analytics data has been sent. When no executable was found, nothing happens.
    /// </summary>
    public void OpenApplication()
    {
        string executable = string.Empty;
        foreach (Package package in packages)
        {
            if (eXtendsString.IsEmpty(package.executable)) { continue; }
            executable = package.executable;
            break;
        }

        if (!eXtendsString.IsEmpty(executable))
        {
            XProcess.Start(executable, string.Empty);
            XFile.WriteAllText(InstallerService.outputFilePath, InstallerService.CODE_TRUE);

            AnalyticsManager.SendEventsDataToServer(() =>
            {
                Application.Quit();
            });
        }
    }

    #region Packages Terms Of Use

    /// <summary>
    /// Snapshots the selection so it can be discarded later and loads every package logo. The row
    /// sizes are derived from the default logo, so logo.png must have loaded.
    /// </summary>
    private void SetupSelectPackages()
    {
        SetupPopUp();
        if (languageMessages.ContainsKey("select_packages_button_exit"))
        {
            selectPackagesExitText = languageMessages["select_packages_button_exit"];
        }
        if (languageMessages.ContainsKey("select_packages_button_accept"))
        {
            selectPackagesAcceptText = languageMessages["select_packages_button_accept"];
        }

        selectPackagesInstallCached.Clear();
        for (int i = 0; i < packages.Count; i++)
        {
            LoadLogoTexture(i);
            selectPackagesInstallCached.Add(packages[i].canInstall);
        }

        selectPackageHeightDistance = 84.0f;
        selectPackageAlphaFactor = 0.5f;
        selectPackageButtonBoxHeight = GUILayout.Height(logoDefault.height * 0.8f);
        selectPackageDrawBoxTexRect = new Rect(22, 25, 36, 36);
        selectPackageDrawLogoTexRect = new Rect(75, 10, logoDefault.width * 0.7f, logoDefault.height * 0.7f);
        selectPackageDrawBoxBackgroundRect = new Rect(5, 5, 495, 80);
        selectPackageAreaBackgroundRect = new Rect(0, 0, Screen.width, Screen.height * 10);

        selectPackageExitWidth = GUILayout.Width(247);
        selectPackageExitHeight = GUILayout.Height(44);
        selectPackageAcceptWidth = GUILayout.Width(247);
        selectPackageAcceptHeight = GUILayout.Height(44);
    }

    /// <summary>
    /// Template rectangles for one row. DrawSelectPackages shifts them down by the row offset for
    /// each package.
    /// </summary>
    private Rect selectPackageAreaBackgroundRect;
    private Rect selectPackageDrawBoxBackgroundRect;
    private Rect selectPackageDrawBoxTexRect;
    private Rect selectPackageDrawLogoTexRect;

    /// <summary>
    /// Runs on every OnGUI pass while the popup is open. Each logo button toggles its package, and
    /// the checkbox, background and dimmed logo are drawn with rectangles offset by 84 pixels per
    /// row.
    /// </summary>
    private void DrawSelectPackages()
    {
        Color guiDefaultColor = GUI.color;
        popupWindowBlackScreenGO.SetActive(true);

        if (termsOfUseSkin != null)
        {
            GUI.skin = termsOfUseSkin;
        }

        GUILayout.BeginArea(popupAreaRect);
        popupScrollPosition = GUILayout.BeginScrollView(popupScrollPosition, false, true, popupAreaWidth, popupAreaHeight);
        GUI.skin.box.wordWrap = true;

        GUI.color = selectPackageBackgroundColor;
        GUI.DrawTexture(selectPackageAreaBackgroundRect, popupBlankTexture);
        GUI.color = guiDefaultColor;

        float currentHeight = 0;

        foreach (Package package in packages)
        {
            if (GUILayout.Button(package.logoTexture, selectPackageButtonBoxHeight))
            {
                package.canInstall = !package.canInstall;
                AnalyticsManager.OnEvent("Installer: Select Packages", "'" + package.name + "' turn " + (package.canInstall ? "ON" : "OFF"));
            }
            guiDefaultColor = GUI.color;
            GUI.DrawTexture(selectPackageDrawBoxBackgroundRect.AddY(currentHeight), popupBlankTexture);
            GUI.DrawTexture(selectPackageDrawBoxTexRect.AddY(currentHeight), package.canInstall ? popupCheckboxActive : popupCheckboxDeactive);
            if (!package.canInstall)
            {
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, selectPackageAlphaFactor);
            }
            GUI.DrawTexture(selectPackageDrawLogoTexRect.AddY(currentHeight), package.logoTexture);
            GUI.color = guiDefaultColor;

            currentHeight += selectPackageHeightDistance;
        }

        GUILayout.EndScrollView();
        GUILayout.BeginHorizontal();
        bool discart = false;
        if (GUILayout.Button(selectPackagesExitText, selectPackageExitWidth, selectPackageExitHeight))
        {
            discart = true;
            SetMode(Mode.Start);
            AnalyticsManager.OnEvent("Installer: Select Packages", "Close and discart changes");
        }
        bool accept = false;
        if (GUILayout.Button(selectPackagesAcceptText, selectPackageAcceptWidth, selectPackageAcceptHeight))
        {
            accept = true;
            AnalyticsManager.OnEvent("Installer: Select Packages", "Close and save");
        }
        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        if (termsOfUseSkinNoBG != null)
        {
            GUI.skin = termsOfUseSkinNoBG;
        }

        if (currentMode != Mode.SelectPackages)
        {
            popupWindowBlackScreenGO.SetActive(false);
        }

        // Accepting with nothing selected shows a dialog, discards the changes and sets the flag
        // that makes OnGUI reopen the popup after the dialog closes. Any other accept keeps the
        // new selection.
        if (accept)
        {
            int packagesInstallCount = 0;
            foreach (Package package in packages)
            {
                if (package.canInstall)
                {
                    packagesInstallCount++;
                }
            }

            if (packagesInstallCount <= 0)
            {
                SetDialogMessageMode(true, dialogMessageActionPackagesNotSelected);
                handleActionPackagesNotSelected = true;
                discart = true;
                AnalyticsManager.OnEvent("Close 'Select Packages'", "Discart Changes");
            }
            SetMode(Mode.Start);
        }

        // Restores canInstall from the snapshot, so the snapshot must have one entry per package.
        // SetupSelectPackages rebuilds it each time the popup opens.
        if (discart)
        {
            for (int i = 0; i < packages.Count; i++)
            {
                packages[i].canInstall = selectPackagesInstallCached[i];
            }
        }

        if (currentMode != Mode.SelectPackages)
        {
            popupWindowBlackScreenGO.SetActive(false);
        }
    }

    /// <summary>
    /// There are three ways out: exit, accept, which also ticks the terms checkbox, and the close
    /// texture button at the top right. Each returns to Start, so OnGUI stops calling this method.
    /// </summary>
    private void DrawTermsOfUse()
    {
        popupWindowBlackScreenGO.SetActive(true);

        if (termsOfUseSkin != null)
        {
            GUI.skin = termsOfUseSkin;
        }

        GUILayout.BeginArea(popupAreaRect);
        popupScrollPosition = GUILayout.BeginScrollView(popupScrollPosition, popupAreaWidth, popupAreaHeight);
        GUI.skin.box.wordWrap = true;

        GUILayout.Box(termsOfUseLanguageEula); // text box

        GUILayout.EndScrollView();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button(termsOfUseExitText, termsOfUseExitWidth, termsOfUseExitHeight))
        {
            SetMode(Mode.Start);
            AnalyticsManager.OnEvent("Installer: Terms Of Use", "Close");
        }
        if (GUILayout.Button(termsOfUseAcceptText, termsOfUseAcceptWidth, termsOfUseAcceptHeight))
        {
            SetMode(Mode.Start);
            checkboxTermsOfUse.isChecked = true;
            AnalyticsManager.OnEvent("Installer: Terms Of Use", "Accept and close");
        }
        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        if (termsOfUseSkinNoBG != null)
        {
            GUI.skin = termsOfUseSkinNoBG;
        }
        if (GUI.Button(new Rect(Screen.width - 210, 10, 130, 130), popupCloseButtonTexture))
        {
            SetMode(Mode.Start);
            AnalyticsManager.OnEvent("Installer: Terms Of Use", "Close");
        }

        if (currentMode != Mode.TermsOfUse)
        {
            popupWindowBlackScreenGO.SetActive(false);
        }
    }

    /// <summary>
    /// The dialog reuses the exit button sizes set here, so this must run before any dialog is
    /// drawn. Start calls it before SetupDialogMessages.
    /// </summary>
    private void SetupTermsOfUse()
    {
        SetupPopUp();
        termsOfUseExitWidth = GUILayout.Width(125);
        termsOfUseExitHeight = GUILayout.Height(44);
        termsOfUseAcceptWidth = GUILayout.Width(370);
        termsOfUseAcceptHeight = GUILayout.Height(44);
        if (languageMessages.ContainsKey("terms_button_exit"))
        {
            termsOfUseExitText = languageMessages["terms_button_exit"];
        }
        if (languageMessages.ContainsKey("terms_button_accept"))
        {
            termsOfUseAcceptText = languageMessages["terms_button_accept"];
        }
    }

    /// <summary>
    /// Sizes come from the screen at call time. At 1280x720 the area is 100,50,1180,640 and the
    /// scroll view is 1080 by 590. The Show methods call this again, so each opening uses the
    /// current screen size.
    /// </summary>
    private void SetupPopUp()
    {
        popupScrollPosition = Vector2.zero;
        popupAreaRect = new Rect(100, 50, Screen.width - 100, Screen.height - 80);
        popupAreaWidth = GUILayout.Width(Screen.width - 200);
        popupAreaHeight = GUILayout.Height(Screen.height - 130);
    }

    /// <summary>
    /// Sets currentMode directly instead of calling SetMode, so the panels stay as they are and
    /// OnGUI starts drawing the popup on its next pass.
    /// </summary>
    public void ShowTermsOfUse()
    {
        AnalyticsManager.OnEvent("Installer: Terms Of Use", "Open");
        SetupTermsOfUse();
        currentMode = Mode.TermsOfUse;
    }

    public void ShowSelectPackages()
    {
        AnalyticsManager.OnEvent("Installer: Select Packages", "Open");
        SetupSelectPackages();
        currentMode = Mode.SelectPackages;
    }

    /// <summary>
    /// The dialog is drawn after any popup, so it appears on top.
    /// </summary>
    private void OnGUI()
    {
        if (currentMode == Mode.SelectPackages)
        {
            DrawSelectPackages();
        }
        else if (currentMode == Mode.TermsOfUse)
        {
            DrawTermsOfUse();
        }

        if (!eXtendsString.IsEmpty(dialogMessageContentText))
        {
            DrawDialogMessage();
        }

        // Waits until the dialog text has been cleared, then reopens the select-packages popup
        // once and clears the flag.
        if (handleActionPackagesNotSelected && eXtendsString.IsEmpty(dialogMessageContentText))
        {
            // after dialog message packages not selected we show select packages options
            handleActionPackagesNotSelected = false;
            ShowSelectPackages();
        }
    }

    #endregion

    #region Dialog Message

    private Rect dialogMessageAreaRect;
    private GUILayoutOption dialogMessageAreaHeight;

    /// <summary>
    /// Reuses the terms exit button size and the shared scroll position. Closing it clears the
    /// message, so OnGUI stops drawing it.
    /// </summary>
    private void DrawDialogMessage()
    {
        if (termsOfUseSkin != null)
        {
            GUI.skin = termsOfUseSkin;
        }

        GUILayout.BeginArea(dialogMessageAreaRect);
        popupScrollPosition = GUILayout.BeginScrollView(popupScrollPosition, popupAreaWidth, dialogMessageAreaHeight);
        GUI.skin.box.wordWrap = true;

        GUILayout.Box(dialogMessageContentText); // text box

        GUILayout.EndScrollView();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button(dialogMessageExitText, termsOfUseExitWidth, termsOfUseExitHeight))
        {
            SetDialogMessageMode(false);
        }
        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        if (termsOfUseSkinNoBG != null)
        {
            GUI.skin = termsOfUseSkinNoBG;
        }
    }

    /// <summary>
    /// The area rectangle is recomputed on every call, so it follows the current screen size.
    /// Disabling passes the empty default message, which also stops OnGUI from drawing the dialog.
    /// </summary>
    private void SetDialogMessageMode(bool enabled, string message = "")
    {
        dialogMessageAreaRect = new Rect(100, 150, Screen.width - 100, Screen.height + 500);
        dialogMessageAreaHeight = GUILayout.Height(112);
        dialogMessageBlackScreenGO.SetActive(enabled);
        dialogMessageContentText = message;
    }

    #endregion

    /// <summary>
    /// Repeat ids get one more _duplicated per repeat: a second "title" is stored as
    /// "title_duplicated" and a third as "title_duplicated_duplicated". SetupMessageLabels strips
    /// the suffixes so they all get the same text.
    /// </summary>
    public void RegisterLabelMessage(string id, UILabel label)
    {
        if (!languageLabels.ContainsKey(id))
        {
            languageLabels.Add(id, label);
        }
        else
        {
            string key = id + "_duplicated";
            while (languageLabels.ContainsKey(key)) { key += "_duplicated"; }
            languageLabels.Add(key, label);
        }
    }

    #endregion

    #endregion
}
