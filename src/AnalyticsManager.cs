/*
 * Collects usage analytics in one component that is kept across scene loads. Static On* methods
 * record launches, step dwell times, tool uses, events, login attempts, quiz answers, registration
 * details and any log message above plain Log level. Everything goes into a single AnalyticsData
 * object, which is saved as encrypted XML on a 30-second timer, on focus loss and on disable, and
 * is reloaded two seconds after enable. SendAllDataToServer starts a staged upload that Update
 * advances about once a second; each stage posts baseData plus one category to one URL and clears
 * that category when the reply contains the success marker.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Net.NetworkInformation;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using eXtends;

/// <summary>
/// Singleton component: the public static entry points reach the single component through the lazy
/// instance getter, and Unity callbacks drive its timers, saves and uploads.
/// </summary>
public class AnalyticsManager : MonoBehaviour {
  /// <summary>
  /// Sent with every request as security|version through baseData.
  /// </summary>
  const   int                         ANALYTICS_CODE_VERSION          = 2;
  const   bool                        ANALYTICS_RUN_IN_EDITOR         = false;
  /// <summary>
  /// Every sender posts to this one address. The server tells requests apart only by the form keys
  /// each stage adds to baseData.
  /// </summary>
  const   string                      ANALYTICS_SUBMIT_URL            = "https://analytics.example/oauth/analytics/app/index2.php";

  /// <summary>
  /// Backing field for the instance getter. It stays null in the editor because the getter refuses
  /// to create a component there.
  /// </summary>
  static  AnalyticsManager            _instance;

  /// <summary>
  /// Part of the key for step records. The same scene and step reached by a different select type
  /// becomes a separate StepUse entry.
  /// </summary>
  public  enum                        StepSelectType                  { DirectClick, Navigation, Other}
  /// <summary>
  /// OnUseTool keeps one counter per combination of scene, step and tool type.
  /// </summary>
  public  enum                        ToolType                        { Unknown, Snapshot, FreeHand, Writer, Highlight, Joystick, LaserPointer, Save, Load, FullScreen, Windowed}
  /// <summary>
  /// The declaration order must match GlobalSettings.languageIndex, because indices 0 to 2 are cast
  /// straight to this enum; any other index reports Unknown.
  /// </summary>
  private enum                        Languages                       { EN, PT, ES, Unknown }
  /// <summary>
  /// All persisted analytics state. Each list grows between uploads and is emptied only after its
  /// stage gets a success reply, so failed uploads are retried with the accumulated data on the
  /// next chain.
  /// </summary>
  [Serializable] public class AnalyticsData {
    /// <summary>
    /// One entry per attempt with no merging. The date is taken when the entry is constructed, not
    /// when it is sent.
    /// </summary>
    [Serializable] public class LoginTry                                              { public enum ErrorType               { None, IncorrectKey, AskForOverride, TooManyDevices, Unknown } public string productKey = string.Empty; public bool sucessfull = true; public ErrorType error; public DateTime date = DateTime.Now; public LoginTry() {} public LoginTry(string productKey, bool sucessfull, ErrorType error) { this.productKey = productKey; this.sucessfull = sucessfull; this.error = error; }}
    /// <summary>
    /// collapse counts repeats after the first occurrence. Three identical messages give one entry
    /// with collapse 2.
    /// </summary>
    [Serializable] public class Log                                                  { public int collapse; public string log = string.Empty; public string stackTrace = string.Empty; public LogType type = LogType.Log; public DateTime date = DateTime.Now; public Log() {} public Log(string log, string stackTrace, LogType type = LogType.Log) { this.log = log; this.stackTrace = stackTrace; this.type = type; }}
    /// <summary>
    /// time holds accumulated seconds and count holds closed periods. UpdateLaunchTime picks
    /// launchOpen or launchResume from currentLaunchType.
    /// </summary>
    [Serializable] public class Launch                                               { public enum LaunchType               { Open, Resume } public float time; public int count; }
    /// <summary>
    /// count starts at 1 because an entry is built only on the first use of a tool; later uses
    /// increment it.
    /// </summary>
    [Serializable] public class Tool                                                 { public string scene = "#"; public string step = "#"; public ToolType type; public int count = 1; public Tool() {} public Tool(string scene, string step, ToolType type) { this.scene = scene; this.step = step; this.type = type; } }
    /// <summary>
    /// Built with the dwell time of the first visit, so count 1 matches that time; later visits add
    /// to both fields.
    /// </summary>
    [Serializable] public class StepUse                                              { public string scene = "#"; public string step = "#"; public float time; public int count = 1; public StepSelectType type = StepSelectType.Other; public StepUse() {} public StepUse(string scene, string step, float time, StepSelectType type) { this.scene = scene; this.step = step; this.time = time; this.type = type; }}
    /// <summary>
    /// The constructor takes step before scene. OnEvent overwrites count right after construction.
    /// </summary>
    [Serializable] public class Event                                                { public string scene = "#"; public string step = "#"; public string name = "#"; public string param = "#"; public int count = 1; public DateTime date = DateTime.Now; public Event() {} public Event(string step, string scene, string name, string param) { this.step = step; this.scene = scene; this.name = name; this.param = param; }}
    /// <summary>
    /// Filled by OnRegisterInformation and uploaded by the register stage only when baseData has a
    /// real product key.
    /// </summary>
    [Serializable] public class KeyInformation                                       { public enum InstitutionType          { Unknown, School, Individual } public enum PersonType { Unknown, Teacher, Student, Other } public string key = "#"; public InstitutionType schoolInstitution; public string schoolDistrict = string.Empty; public string schoolName = string.Empty; public string schoolClass = string.Empty; public string schoolState = string.Empty; public string schoolCity = string.Empty; public PersonType person; public string name = string.Empty; public string email = string.Empty; public string phone = string.Empty; public string birth = string.Empty; }
    /// <summary>
    /// Answers for one quiz, keyed by question ID.
    /// </summary>
    [Serializable] public class Quizz                                                { 
      /// <summary>
      /// Which response field gets uploaded depends on type. responseSingle stays -1 until a Single
      /// answer is stored.
      /// </summary>
      [Serializable] public class Question                                           { public enum Type                     { Single, Multiple, FillSpaces, Unknown } public Type type = Type.Unknown; public float time; public float score; public bool leftFromApp; public int responseSingle = -1; public List<bool> responseMultiple = new List<bool>(); public List<string> responseFillSpaces = new List<string>(); }
      public Dictionary<string, Question> questions = new Dictionary<string, Question>();
    }
    /// <summary>
    /// Null means no crash is pending. OnCrash sets it, and OnSendCrashDataToServer clears it after
    /// a successful send.
    /// </summary>
    public  byte[]                      crashLog;
    public  List<LoginTry>              loginTries                    = new List<LoginTry>();
    public  List<Log>                   logs                          = new List<Log>();
    public  List<Tool>                  tools                         = new List<Tool>();
    public  List<StepUse>               stepUses                      = new List<StepUse>();
    public  List<Event>                 events                        = new List<Event>();
    /// <summary>
    /// Totals for periods that began with a fresh open.
    /// </summary>
    public  Launch                      launchOpen                    = new Launch();
    /// <summary>
    /// Totals for periods that began after a later focus gain.
    /// </summary>
    public  Launch                      launchResume                  = new Launch();
    public  KeyInformation              keyInformation                = new KeyInformation();
    // XmlSerializer can't write a Dictionary, so quiz results go out with the next send but are not
    // kept in the local file; the other entries need the parameterless constructors it calls.
    [XmlIgnore]
    public  Dictionary<string, Quizz>   quizzs                        = new Dictionary<string, Quizz>();
  }
  /// <summary>
  /// Busy flag that a sender holds while its request is outstanding. UpdateSendAllData waits on it,
  /// so at most one chained stage is active at a time.
  /// </summary>
  bool                                isSendingData           = false;
  /// <summary>
  /// Set by SendAllDataToServer. Once the chain reaches FINISH, Update stops advancing it through
  /// the FINISH check, while this flag stays true.
  /// </summary>
  bool                                isSendingAllData        = false;
  /// <summary>
  /// The launch and step timers in Update advance only while this is true, so time spent in the
  /// background is not counted.
  /// </summary>
  bool                                isApplicationFocused    = true;
  /// <summary>
  /// The first focus gain after start is skipped. That way a fresh launch is not counted as a
  /// resume and does not start a second upload alongside the one EnableData starts.
  /// </summary>
  bool                                isFirstFocus            = true;
  /// <summary>
  /// Starts as Open. OnApplicationFocus switches it to Resume on the second and later focus gains,
  /// and nothing here sets it back to Open.
  /// </summary>
  AnalyticsData.Launch.LaunchType     currentLaunchType       = AnalyticsData.Launch.LaunchType.Open;
  AnalyticsData                       analyticsData           = new AnalyticsData();
  /// <summary>
  /// Seconds since UpdateLaunchTime last closed a period.
  /// </summary>
  float                               currentLaunchTime       = 0f;
  /// <summary>
  /// Seconds on the current scene and step since UpdateStepTime last ran.
  /// </summary>
  float                               currentStepTime         = 0f;
  /// <summary>
  /// Builds up frame time toward the one-second tick that advances the upload chain.
  /// </summary>
  float                               currentSendingDataTime  = 0f;
  /// <summary>
  /// Name of the last stage started. START means nothing has been sent yet, and FINISH means the
  /// chain is done.
  /// </summary>
  string                              currentSendingData      = string.Empty;
  /// <summary>
  /// "#" is also the default scene and step on the record classes, so entries made before any
  /// selection carry that marker.
  /// </summary>
  string                              currentStep             = "#";
  string                              currentScene            = "#";
  StepSelectType                      currentSelectType       = StepSelectType.Other;
  /// <summary>
  /// Lazy accessor. It returns null in the editor, reuses a component already in the scene when one
  /// exists, and otherwise creates one. Callers dereference the result directly, so every static
  /// entry point checks ANALYTICS_CAN_RUN before touching it.
  /// </summary>
  static AnalyticsManager             instance { get { 
    if (_instance != null) return _instance;
    
    if (!ANALYTICS_CAN_RUN) { _instance = null; return _instance; }

    // A component placed in a scene is adopted first, so a second manager is not created next to
    // it.
    AnalyticsManager existing = FindObjectOfType(typeof(AnalyticsManager)) as AnalyticsManager;
    GameObject g = existing != null ? existing.gameObject : null;
    AnalyticsManager _instantiated = null;
    if (g != null) {
      _instantiated = g.GetComponent<AnalyticsManager>();
      if (g != null && _instantiated != null) { _instance = _instantiated; return _instance; }
    }
    
    // The new object is named "#" plus the type name, giving "#AnalyticsManager".
    g = new GameObject("#" + typeof(AnalyticsManager).ToString());
    _instantiated = g.AddComponent<AnalyticsManager>();
    // Keeps the object alive across scene changes so accumulated data and running timers are not
    // lost.
    DontDestroyOnLoad(g);
    _instance = _instantiated;
    return _instance; 
  } }
  /// <summary>
  /// False in the editor. This gate is why nothing is recorded, saved or sent when the project runs
  /// from the editor.
  /// </summary>
  static bool                         ANALYTICS_CAN_RUN { get { return XApplication.isEditor == false; } }

  void                                HardcodedTestInformationLogs() {
  }

  #region Unity Events Methods
  /// <summary>
  /// Registers the log hook and starts the timed coroutines. Loading the saved file replaces the
  /// in-memory data object, so anything recorded before the delayed load is replaced when a file
  /// exists.
  /// </summary>
  void                                OnEnable() {
    Application.RegisterLogCallback(OnLog);

    HardcodedTestInformationLogs();

    // Writes a snapshot every 30 seconds so a hard kill loses at most about that much data.
    XCoroutine.Call(AutoSaveData(30.0f));
    // After two seconds, loads the saved state and then starts the full upload chain with it.
    XCoroutine.Call(EnableData(2.0f));
  }

  /// <summary>
  /// On focus loss, closes the current launch period and saves. On each focus gain after the first,
  /// opens a Resume period and starts a full upload.
  /// </summary>
  void                                OnApplicationFocus(bool focus) {
    if (!ANALYTICS_CAN_RUN) return;

    isApplicationFocused = focus;
    
    // Pausou
    if (!focus) {
      // Credits the elapsed seconds to the Open or Resume totals before saving, so the snapshot
      // includes this period.
      UpdateLaunchTime();
      SaveDataLocal();
    } else {
      if (isFirstFocus) { isFirstFocus = false; return; }
      currentLaunchType = AnalyticsData.Launch.LaunchType.Resume;
      SendAllDataToServer();
    }
  }

  /// <summary>
  /// Advances the dwell timers while focused and drives the staged upload at a one-second cadence.
  /// </summary>
  void                                Update() {
    if (isApplicationFocused) {
      currentLaunchTime += Time.deltaTime;
      currentStepTime   += Time.deltaTime;
    }

    if (isSendingAllData && currentSendingData != "FINISH") {
      currentSendingDataTime += Time.deltaTime;
      // The chain has twelve transitions from START to FINISH. Each one needs a tick where
      // isSendingData is clear, so a full pass takes at least about 12 seconds.
      if (currentSendingDataTime >= 1f) {
        currentSendingDataTime = 0f;
        UpdateSendAllData();
      }
    }
  }

  /// <summary>
  /// Flushes both open timers into the data and saves the field by reference. The instance getter
  /// is not used here during teardown.
  /// </summary>
  void                                OnDisable() {
    UpdateLaunchTime();
    UpdateStepTime();
    SaveDataLocal(analyticsData, true);
  }
  #endregion

  /// <summary>
  /// Does work only before any instance exists. Going through the instance getter creates the
  /// component, which starts logging, autosave and the delayed load and send from its OnEnable.
  /// </summary>
  public static void                  OnApplicationOpen() {
    if (!ANALYTICS_CAN_RUN || _instance != null) return;
    instance.InternalSetup();
  }

  /// <summary>
  /// Adds currentLaunchTime to the bucket chosen by currentLaunchType and counts one period. For
  /// example, 120 s after opening gives launchOpen 120 s and 1; a later 30 s resume gives
  /// launchResume 30 s and 1.
  /// </summary>
  private void                        UpdateLaunchTime() {
    if (currentLaunchType == AnalyticsData.Launch.LaunchType.Open) { analyticsData.launchOpen.time += currentLaunchTime; analyticsData.launchOpen.count++; } 
    else if (currentLaunchType == AnalyticsData.Launch.LaunchType.Resume) { analyticsData.launchResume.time += currentLaunchTime; analyticsData.launchResume.count++; }
    currentLaunchTime = 0f;
  }

  /// <summary>
  /// Runs once from OnEnable: it waits, loads the saved file and then arms the upload chain.
  /// </summary>
  private IEnumerator                 EnableData(float delaySeconds) {
    yield return XCoroutine.WaitForSeconds(delaySeconds);
    LoadDataLocal();
    SendAllDataToServer();
  }

  /// <summary>
  /// Saves every secondsDelay seconds for as long as the component's GameObject exists. It stops at
  /// once in the editor.
  /// </summary>
  private IEnumerator                 AutoSaveData(float secondsDelay) {
    if (!ANALYTICS_CAN_RUN) yield break;
    while(gameObject != null) {
      yield return XCoroutine.WaitForSeconds(secondsDelay);
      SaveDataLocal();
    }
  }

  private void                        UpdateSendAllData() {
    // When a request is still outstanding the tick is skipped. Update has already reset its timer,
    // so the next try comes a second later.
    if (isSendingData) return;

         // Staged upload driven by Update about once per second: each call starts the next sender
         // only when the previous one has cleared isSendingData, so at most one request of the
         // chain is in flight. The order is launch, login, quiz, step, hardware, events, tools,
         // logs, support, register, crash, then FINISH. A stage whose sender sets no busy flag, such as
         // crash with no crash log stored, lets the chain move on at the next tick.
         if (currentSendingData == "START")                             { XCoroutine.Call(instance.OnSendLaunchDataToServer());                               currentSendingData = "OnSendLaunchDataToServer"; }
    else if (currentSendingData == "OnSendLaunchDataToServer")          { XCoroutine.Call(instance.OnSendLoginDataToServer());                                currentSendingData = "OnSendLoginDataToServer"; }
    else if (currentSendingData == "OnSendLoginDataToServer")           { XCoroutine.Call(instance.OnSendQizzDataToServer());                                 currentSendingData = "OnSendQizzDataToServer"; }
    else if (currentSendingData == "OnSendQizzDataToServer")            { XCoroutine.Call(instance.OnSendStepDataToServer());                                 currentSendingData = "OnSendStepDataToServer"; }
    else if (currentSendingData == "OnSendStepDataToServer")            { XCoroutine.Call(instance.OnSendHardwareDataToServer());                             currentSendingData = "OnSendHardwareDataToServer"; }
    else if (currentSendingData == "OnSendHardwareDataToServer")        { XCoroutine.Call(instance.OnSendEventsDataToServer());                               currentSendingData = "OnSendEventsDataToServer"; }
    else if (currentSendingData == "OnSendEventsDataToServer")          { XCoroutine.Call(instance.OnSendToolDataToServer());                                 currentSendingData = "OnSendToolDataToServer"; }
    else if (currentSendingData == "OnSendToolDataToServer")            { XCoroutine.Call(instance.OnSendLogErrorDataToServer());                             currentSendingData = "OnSendLogErrorDataToServer"; }
    else if (currentSendingData == "OnSendLogErrorDataToServer")        { XCoroutine.Call(instance.OnSendSupportDataToServer());                              currentSendingData = "OnSendSupportDataToServer"; }
    else if (currentSendingData == "OnSendSupportDataToServer")         { XCoroutine.Call(instance.OnSendRegisterInformationDataToServer());                  currentSendingData = "OnSendRegisterInformationDataToServer"; }
    else if (currentSendingData == "OnSendRegisterInformationDataToServer") {  XCoroutine.Call(instance.OnSendCrashDataToServer());                            currentSendingData = "OnSendCrashDataToServer"; }
    else if (currentSendingData == "OnSendCrashDataToServer")           { currentSendingData = "FINISH"; }
  }

  /// <summary>
  /// Ignores plain Log messages and records warnings, errors, asserts and exceptions. An entry
  /// matching message, stack trace and type is merged by raising its collapse count. The search is
  /// linear, so each log costs one pass over the stored logs.
  /// </summary>
  void                                OnLog(string log, string stackTrace, LogType type) {
    if (type == LogType.Log) return;

    AnalyticsData.Log _log = new AnalyticsData.Log(log, stackTrace, type);
    AnalyticsData.Log existing = analyticsData.logs.Find(find => find.log == _log.log && find.stackTrace == _log.stackTrace && find.type == _log.type);
    if (existing != null) { existing.collapse++; return; }
    analyticsData.logs.Add(_log);
  }

  /// <summary>
  /// Closes the current dwell period. A stretch of 2.5 s or less is dropped and not carried
  /// forward. Longer stretches merge into the entry with the same scene, step and select type; for
  /// example, 4 s and then 3 s on one step give time 7 and count 2.
  /// </summary>
  private void                        UpdateStepTime() {
    if (!ANALYTICS_CAN_RUN) return;
    if (currentStepTime <= 2.5f) { currentStepTime = 0f; return; }

    foreach (AnalyticsData.StepUse stepUse in analyticsData.stepUses) {
      if (stepUse.scene == currentScene && stepUse.step == currentStep && stepUse.type == currentSelectType) {
        stepUse.time += currentStepTime;
        stepUse.count++;
        currentStepTime = 0f;
        return;
      }
    }

    analyticsData.stepUses.Add(new AnalyticsData.StepUse(currentScene, currentStep, currentStepTime, currentSelectType));
    currentStepTime = 0f;
  }

  /// <summary>
  /// Records time spent under the old scene before switching. The current step is not cleared, so
  /// it carries over into the new scene until OnSelectStep runs.
  /// </summary>
  public static void                  OnSelectScene(string scene) {
    if (!ANALYTICS_CAN_RUN) return;
    instance.UpdateStepTime();
    instance.currentScene = scene;
  }

  /// <summary>
  /// Closes timing for the previous step before the new step and select type take effect, so the
  /// time goes to the step it was spent on.
  /// </summary>
  public static void                  OnSelectStep(string step, StepSelectType select = StepSelectType.Other) {
    if (!ANALYTICS_CAN_RUN) return;
    instance.UpdateStepTime();
    instance.currentStep = step;
    instance.currentSelectType = select;
  }

  /// <summary>
  /// Increments the counter for the current scene, step and tool, or adds a new entry starting at
  /// 1.
  /// </summary>
  public static void                  OnUseTool(ToolType tool) {
    if (!ANALYTICS_CAN_RUN) return;

    foreach (AnalyticsData.Tool _tool in instance.analyticsData.tools) {
      if (_tool.scene == instance.currentScene && _tool.step == instance.currentStep && _tool.type == tool) {
        _tool.count++;
        return;
      }
    }

    instance.analyticsData.tools.Add(new AnalyticsData.Tool(instance.currentScene, instance.currentStep, tool));
  }

  /// <summary>
  /// Appends every attempt, including repeats of the same key. The list is cleared only after a
  /// successful login upload.
  /// </summary>
  public static void                  OnLoginTry(string productKey, bool sucessfull = true, AnalyticsData.LoginTry.ErrorType error = AnalyticsData.LoginTry.ErrorType.None) {
    if (!ANALYTICS_CAN_RUN) return;
    instance.analyticsData.loginTries.Add(new AnalyticsData.LoginTry(productKey, sucessfull, error));
  }

  /// <summary>
  /// Merges by event name and parameter only. A repeat from another step adds to the first entry
  /// and keeps that entry's scene and step, while its date moves to the latest call. The given
  /// count is added as it is.
  /// </summary>
  public static void                  OnEvent(string eventName, string parameter, int count) {
    if (!ANALYTICS_CAN_RUN) return;
    if (eXtendsString.IsEmpty(eventName)) eventName = "Unknown";
    foreach (AnalyticsData.Event _event in instance.analyticsData.events) {
      if (_event.name == eventName && _event.param == parameter) {
        _event.date = DateTime.Now;
        _event.count += count;
        return;
      }
    }

    AnalyticsData.Event newEvent = new AnalyticsData.Event(instance.currentStep, instance.currentScene, eventName, parameter);
    newEvent.count = count;
    instance.analyticsData.events.Add(newEvent);
  }
  /// <summary>
  /// The shorter overloads fill in "#" as the parameter and 1 as the count.
  /// </summary>
  public static void                  OnEvent(string eventName)                                   { OnEvent(eventName, "#", 1); }
  public static void                  OnEvent(string eventName, string parameter)                 { OnEvent(eventName, parameter, 1); }
  public static void                  OnEvent(string eventName, int count)                        { OnEvent(eventName, "#", count); }

  /// <summary>
  /// Replaces any crash log still pending. With sendImmediate the crash sender starts at once,
  /// outside the staged chain. If crashLogBytes is null the sender does nothing and the callback is
  /// not invoked.
  /// </summary>
  public static void                  OnCrash(byte[] crashLogBytes, bool sendImmediate = true, Action delegateCrashSubmited = null){
    if (!ANALYTICS_CAN_RUN) return;
    instance.analyticsData.crashLog = crashLogBytes;
    if (sendImmediate) XCoroutine.Call(instance.OnSendCrashDataToServer(delegateCrashSubmited));
  }

  /// <summary>
  /// Overwrites every registration field on each call. The values persist in the local file and are
  /// uploaded by the register stage.
  /// </summary>
  public static void                  OnRegisterInformation(string key, string schoolDistrict, string schoolName, string schoolClass, string schoolState, string schoolCity, AnalyticsData.KeyInformation.InstitutionType schoolInstitution, AnalyticsData.KeyInformation.PersonType person, string name, string email, string phone, string birth) {
    if (!ANALYTICS_CAN_RUN) return;
    instance.analyticsData.keyInformation.key                = key;
    instance.analyticsData.keyInformation.schoolDistrict     = schoolDistrict;
    instance.analyticsData.keyInformation.schoolName         = schoolName;
    instance.analyticsData.keyInformation.schoolClass        = schoolClass;
    instance.analyticsData.keyInformation.schoolState        = schoolState;
    instance.analyticsData.keyInformation.schoolCity         = schoolCity;
    instance.analyticsData.keyInformation.schoolInstitution  = schoolInstitution;
    instance.analyticsData.keyInformation.person             = person;
    instance.analyticsData.keyInformation.name               = name;
    instance.analyticsData.keyInformation.email              = email;
    instance.analyticsData.keyInformation.phone              = phone;
    instance.analyticsData.keyInformation.birth              = birth;
  }

  /// <summary>
  /// Creates the quiz and question entries on first use, then overwrites type, time, score and
  /// leftFromApp. Answering a question again replaces its earlier answer rather than adding one.
  /// </summary>
  private static void                 OnQizzQuestionResponse(string quizzID, AnalyticsData.Quizz.Question.Type type, string questionID, float responseScore, float responseTime, bool leftFromApp) {
    if (!ANALYTICS_CAN_RUN) return;
    if (!instance.analyticsData.quizzs.ContainsKey(quizzID))                    instance.analyticsData.quizzs.Add(quizzID, new AnalyticsData.Quizz());
    if (!instance.analyticsData.quizzs[quizzID].questions.ContainsKey(questionID)) instance.analyticsData.quizzs[quizzID].questions.Add(questionID, new AnalyticsData.Quizz.Question());
    instance.analyticsData.quizzs[quizzID].questions[questionID].type = type;
    instance.analyticsData.quizzs[quizzID].questions[questionID].time = responseTime;
    instance.analyticsData.quizzs[quizzID].questions[questionID].score = responseScore;
    instance.analyticsData.quizzs[quizzID].questions[questionID].leftFromApp = leftFromApp;
  }
  /// <summary>
  /// The shared helper ensures the entry exists first, so the dictionary lookups that follow cannot
  /// miss.
  /// </summary>
  public static void                  OnQizzQuestionResponseSingle(string quizzID, string questionID, int responseID, float responseScore, float responseTime, bool leftFromApp = false) { 
    if (!ANALYTICS_CAN_RUN) return;
    OnQizzQuestionResponse(quizzID, AnalyticsData.Quizz.Question.Type.Single, questionID, responseScore, responseTime, leftFromApp);
    instance.analyticsData.quizzs[quizzID].questions[questionID].responseSingle = responseID;
  }
  public static void                  OnQizzQuestionResponseMultiple(string quizzID, string questionID, List<bool> responses, float responseScore, float responseTime, bool leftFromApp = false) { 
    if (!ANALYTICS_CAN_RUN) return;
    OnQizzQuestionResponse(quizzID, AnalyticsData.Quizz.Question.Type.Multiple, questionID, responseScore, responseTime, leftFromApp);
    // Stores the caller's list itself, so later changes to that list show up in the upload.
    instance.analyticsData.quizzs[quizzID].questions[questionID].responseMultiple = responses;
  }
  /// <summary>
  /// Converts the array and forwards it to the list overload.
  /// </summary>
  public static void                  OnQizzQuestionResponseMultiple(string quizzID, string questionID, bool[] responses, float responseScore, float responseTime, bool leftFromApp = false) { OnQizzQuestionResponseMultiple(quizzID, questionID, responses.ToList(), responseScore, responseTime, leftFromApp); }
  public static void                  OnQizzQuestionResponseFillSpaces(string quizzID, string questionID, List<string> responses, float responseScore, float responseTime, bool leftFromApp = false) { 
    if (!ANALYTICS_CAN_RUN) return;
    OnQizzQuestionResponse(quizzID, AnalyticsData.Quizz.Question.Type.FillSpaces, questionID, responseScore, responseTime, leftFromApp);
    instance.analyticsData.quizzs[quizzID].questions[questionID].responseFillSpaces = responses;
  }
  public static void                  OnQizzQuestionResponseFillSpaces(string quizzID, string questionID, string[] responses, float responseScore, float responseTime, bool leftFromApp = false) { OnQizzQuestionResponseFillSpaces(quizzID, questionID, responses.ToList(), responseScore, responseTime, leftFromApp); }
  /// <summary>
  /// Builds a new dictionary on each access with the identity fields every request carries. Senders
  /// add their own keys with Dictionary.Add, so a key that repeats one already here would throw.
  /// </summary>
  private Dictionary<string, string>  baseData {
    get {
      Dictionary<string, string> result = new Dictionary<string, string>();
      result.Add("security|key", "YOUR_ANALYTICS_KEY");
      result.Add("security|hash", "YOUR_ANALYTICS_HASH");
      result.Add("security|version", ANALYTICS_CODE_VERSION.ToString());
      result.Add("users|app", GlobalSettings.appName);
      result.Add("users|deviceId", SecurityHelper.GetUniqueDeviceIds()[0]);
      result.Add("users|productKey", SecurityHelper.GetPKFromTxtFile());
      result.Add("users|unityUid", SystemInfo.deviceUniqueIdentifier);
      result.Add("users|genuine", Application.genuine.ToString().ToLower());
      result.Add("users|lastUse", DateTime.Now.ToDateTimeSQL());
      // An empty product key becomes "Unknown". The register stage checks for that value to decide
      // whether to send personal fields.
      if (result.ContainsKey("users|productKey") && string.IsNullOrEmpty(result["users|productKey"])) { result["users|productKey"] = "Unknown"; }
      return result;
    }
  }

  #region Send Methods
  

  /// <summary>
  /// Arms the chain from the beginning. Calling this while a chain is running restarts it at the
  /// launch stage.
  /// </summary>
  public static void                 SendAllDataToServer() {
    if (!ANALYTICS_CAN_RUN) return;
     
    instance.currentSendingData = "START";
    instance.isSendingAllData = true;
  }

  /// <summary>
  /// Starts the quiz upload directly, outside the staged chain. That upload covers every stored
  /// quiz.
  /// </summary>
  public static void                 SendQizzDataToServer(string quizzID) {
    if (!ANALYTICS_CAN_RUN) return;
    XCoroutine.Call(instance.OnSendQizzDataToServer());
  }

  /// <summary>
  /// Sends hardware data outside the chain. The callback runs once the request returns, whatever
  /// the reply.
  /// </summary>
  public static void                 SendHardwareDataToServer(Action delegateSubmitHardware = null) {
    if (!ANALYTICS_CAN_RUN) return;
    XCoroutine.Call(instance.OnSendHardwareDataToServer(delegateSubmitHardware));
  }

  /// <summary>
  /// Sends events outside the chain. The callback runs after the request returns, whether or not
  /// the events were cleared.
  /// </summary>
  public static void                 SendEventsDataToServer(Action delegateSubmitEvents = null) {
    if (!ANALYTICS_CAN_RUN) return;
    XCoroutine.Call(instance.OnSendEventsDataToServer(delegateSubmitEvents));
  }

  /// <summary>
  /// Posts the stored crash bytes as a binary field. It holds the busy flag only when a crash log
  /// exists, and it clears the log only on a success reply.
  /// </summary>
  private IEnumerator                 OnSendCrashDataToServer(Action delegateCrashSubmited = null, string next = "") {
    if (!ANALYTICS_CAN_RUN) yield break;
    if (analyticsData.crashLog != null) {
      isSendingData = true;
      
      Dictionary<string,string> data = baseData;
      WWWForm form = data.ToWWWForm();
      form.AddBinaryData("security|crash", analyticsData.crashLog);
      WWW sendData = new WWW(ANALYTICS_SUBMIT_URL, form);
      yield return sendData;
      if (sendData.text.Contains("SUCESSFULLY")) { analyticsData.crashLog = null; }
      
      isSendingData = false;
      if (delegateCrashSubmited != null) delegateCrashSubmited();
    }
  }

  /// <summary>
  /// Flattens the quiz dictionary into numbered keys. Quiz and question indices restart at 0 and
  /// follow the dictionary's enumeration order; for example, the first quiz's second question is
  /// sent under users|quizz|0|question|1|.
  /// </summary>
  private IEnumerator                 OnSendQizzDataToServer(string next = "") {
    if (!ANALYTICS_CAN_RUN) yield break;

    isSendingData = true;
    Dictionary<string,string> data = baseData;
    int quizzId = 0;
    foreach(var quizz in analyticsData.quizzs) {
      string prefix = "users|quizz|" + quizzId + "|";
      data.Add(prefix + "id", quizz.Key);

      int questionId = 0;
      foreach(var question in quizz.Value.questions) {
        string _prefix = prefix + "question|" + questionId + "|";
        data.Add(_prefix + "id", question.Key);
        data.Add(_prefix + "type", question.Value.type.ToString());
        data.Add(_prefix + "score", question.Value.score.ToString());
        data.Add(_prefix + "time", question.Value.time.ToString());
        data.Add(_prefix + "left", question.Value.leftFromApp.ToString().ToLower());
        
        // Single sends one response value. Multiple and FillSpaces send indexed values, so
        // Multiple [true, false] becomes response|0=true and response|1=false. Unknown sends no
        // response.
        if (question.Value.type == AnalyticsData.Quizz.Question.Type.Single) data.Add(_prefix + "response", question.Value.responseSingle.ToString());
        else if (question.Value.type == AnalyticsData.Quizz.Question.Type.Multiple || question.Value.type == AnalyticsData.Quizz.Question.Type.FillSpaces) {
          List<string> genericResponses = new List<string>();
          if (question.Value.type == AnalyticsData.Quizz.Question.Type.Multiple) 
            foreach (bool _response in question.Value.responseMultiple)
              genericResponses.Add(_response.ToString().ToLower());
          if (question.Value.type == AnalyticsData.Quizz.Question.Type.FillSpaces) 
            foreach (string _response in question.Value.responseFillSpaces)
              genericResponses.Add(_response);
          for(int i=0; i<genericResponses.Count; i++)
            data.Add(_prefix + "response|" + i.ToString(), genericResponses[i]);
        }
        questionId++;
      }
      quizzId++;
    }

    WWW sendData = new WWW(ANALYTICS_SUBMIT_URL, data.ToWWWForm());
    yield return sendData;
    // Clears quizzes on success, then saves so the other categories' snapshot is refreshed too.
    if (sendData.text.Contains("SUCESSFULLY")) { analyticsData.quizzs.Clear(); SaveDataLocal(); }
    isSendingData = false;
  }

  /// <summary>
  /// Reads the hardware values fresh each time, so nothing is cleared afterwards.
  /// </summary>
  private IEnumerator                 OnSendHardwareDataToServer(Action delegateSubmitHardware = null) {
    if (!ANALYTICS_CAN_RUN) yield break;

    isSendingData = true;
    Dictionary<string,string> data = baseData;
    data.Add("users|hardware|platform", XApplicationPlatform.platform.ToString());
    data.Add("users|hardware|version", GlobalSettings.macroVersion.ToString() + "." + GlobalSettings.microVersion.ToString());
    data.Add("users|hardware|deviceName", SystemInfo.deviceName);
    data.Add("users|hardware|deviceModel", SystemInfo.deviceModel);
    data.Add("users|hardware|operatingSystem", SystemInfo.operatingSystem);
    data.Add("users|hardware|processorType", SystemInfo.processorType);
    data.Add("users|hardware|graphicsDevice", SystemInfo.graphicsDeviceName);
    data.Add("users|hardware|systemMemory", SystemInfo.systemMemorySize.ToString());
    data.Add("users|hardware|graphicsMemory", SystemInfo.graphicsMemorySize.ToString());
    data.Add("users|hardware|resolution", Screen.width.ToString() + "x" + Screen.height.ToString());
    data.Add("users|hardware|fullscreen", Screen.fullScreen.ToString().ToLower());
    data.Add("users|hardware|graphicsVersion", SystemInfo.graphicsDeviceVersion);
    data.Add("users|hardware|graphicsShader", SystemInfo.graphicsShaderLevel.ToString());
    data.Add("users|hardware|deviceType", SystemInfo.deviceType.ToString());
    data.Add("users|hardware|processorCount", SystemInfo.processorCount.ToString());
    data.Add("users|hardware|maxTextureSize", SystemInfo.maxTextureSize.ToString());

    // Drops the device name when the platform only reports "<unknown>".
    if (data.ContainsKey("users|hardware|deviceName") && data["users|hardware|deviceName"] == "<unknown>") data.Remove("users|hardware|deviceName");
    // Turns the numeric shader level into a label: 45 gives Shader Model 4.1, 35 gives 3.0 and 25
    // gives 2.x. Levels under 20 are sent as "Level #" plus the number, such as Level #10.
    if (data.ContainsKey("users|hardware|graphicsShader")) { int level = data["users|hardware|graphicsShader"].ToInt32();
      if      (level >= 20) { if      (level >= 50) data["users|hardware|graphicsShader"] = "Shader Model 5.0";
                              else if (level >= 41) data["users|hardware|graphicsShader"] = "Shader Model 4.1";
                              else if (level >= 40) data["users|hardware|graphicsShader"] = "Shader Model 4.0";
                              else if (level >= 30) data["users|hardware|graphicsShader"] = "Shader Model 3.0";
                              else                  data["users|hardware|graphicsShader"] = "Shader Model 2.x"; } 
      else data["users|hardware|graphicsShader"] = "Level #" + level.ToString();
    }
    
    Languages language = Languages.Unknown;
    // Indices 0, 1 and 2 map to EN, PT and ES; anything else stays Unknown.
    if (GlobalSettings.languageIndex >= 0 & GlobalSettings.languageIndex <= 2) language = (Languages)GlobalSettings.languageIndex.ToEnum(typeof(Languages), true);
    data.Add("users|hardware|language", language.ToString());

    WWW sendData = new WWW(ANALYTICS_SUBMIT_URL, data.ToWWWForm());
    yield return sendData;

    isSendingData = false;
    if (delegateSubmitHardware != null) delegateSubmitHardware();
  }

  /// <summary>
  /// Sends capability flags as lowercase "true" or "false". Like the hardware stage, it clears
  /// nothing afterwards.
  /// </summary>
  private IEnumerator                 OnSendSupportDataToServer() {
    if (!ANALYTICS_CAN_RUN) yield break;

    isSendingData = true;
    Dictionary<string,string> data = baseData;
    data.Add("users|support|shaders",       (SystemInfo.graphicsShaderLevel > 0).ToString().ToLower());
    data.Add("users|support|imageEffects",  SystemInfo.supportsImageEffects.ToString().ToLower());
    data.Add("users|support|renderAll",     SystemInfo.supportsRenderTextures.ToString().ToLower());
    data.Add("users|support|3dTextures",    SystemInfo.supports3DTextures.ToString().ToLower());
    data.Add("users|support|shadows",       SystemInfo.supportsShadows.ToString().ToLower());
    data.Add("users|support|vibration",     SystemInfo.supportsVibration.ToString().ToLower());
    data.Add("users|support|instancing",    SystemInfo.supportsInstancing.ToString().ToLower());
    data.Add("users|support|npot",          SystemInfo.npotSupport.ToString().ToLower());
    data.Add("users|support|vertex",        SystemInfo.supportsVertexPrograms.ToString().ToLower());
    data.Add("users|support|stencil",       SystemInfo.supportsStencil.ToString().ToLower());

    WWW sendData = new WWW(ANALYTICS_SUBMIT_URL, data.ToWWWForm());
    yield return sendData;

    isSendingData = false;
  }

  /// <summary>
  /// Sends every stored attempt under numbered keys and clears the list only on a success reply.
  /// </summary>
  private IEnumerator                 OnSendLoginDataToServer() {
    if (!ANALYTICS_CAN_RUN) yield break;

    isSendingData = true;
    Dictionary<string,string> data = baseData;
    for(int i=0 ;i<instance.analyticsData.loginTries.Count; i++) {
      AnalyticsData.LoginTry loginTry = instance.analyticsData.loginTries[i];
      string prefix = "users|login|" + i.ToString() + "|";
      data.Add(prefix + "productKey", loginTry.productKey);
      data.Add(prefix + "sucessfull", loginTry.sucessfull.ToString().ToLower());
      data.Add(prefix + "error",      loginTry.error.ToString());
      data.Add(prefix + "date",       loginTry.date.ToDateTimeSQL());
    }

    WWW sendData = new WWW(ANALYTICS_SUBMIT_URL, data.ToWWWForm());
    yield return sendData;
    if (sendData.text.Contains("SUCESSFULLY")) { analyticsData.loginTries.Clear(); SaveDataLocal(); }
    isSendingData = false;
  }

  /// <summary>
  /// Sends the collapsed log entries with their repeat counts, then clears them on a success reply.
  /// </summary>
  private IEnumerator                 OnSendLogErrorDataToServer() {
    if (!ANALYTICS_CAN_RUN) yield break;

    isSendingData = true;
    Dictionary<string,string> data = baseData;
    if(!XApplication.isEditor) for(int i=0 ;i<instance.analyticsData.logs.Count; i++) {
      AnalyticsData.Log log = instance.analyticsData.logs[i];
      string prefix = "users|log|" + i.ToString() + "|";
      data.Add(prefix + "log", log.log);
      data.Add(prefix + "strackTrace", log.stackTrace);
      data.Add(prefix + "type", log.type.ToString());
      data.Add(prefix + "collapse", log.collapse.ToString());
      data.Add(prefix + "date",       log.date.ToDateTimeSQL());
    }

    WWW sendData = new WWW(ANALYTICS_SUBMIT_URL, data.ToWWWForm());
    yield return sendData;
    if (sendData.text.Contains("SUCESSFULLY")) { analyticsData.logs.Clear(); SaveDataLocal(); }
    isSendingData = false;
  }

  /// <summary>
  /// Sends the Open and Resume totals and resets both to zero on success, so the server receives
  /// each period once.
  /// </summary>
  private IEnumerator                 OnSendLaunchDataToServer() {
    if (!ANALYTICS_CAN_RUN) yield break;

    isSendingData = true;
    Dictionary<string,string> data = baseData;
    data.Add("users|launch|open|time", analyticsData.launchOpen.time.ToString());
    data.Add("users|launch|open|count", analyticsData.launchOpen.count.ToString());
    data.Add("users|launch|resume|time", analyticsData.launchResume.time.ToString());
    data.Add("users|launch|resume|count", analyticsData.launchResume.count.ToString());

    WWW sendData = new WWW(ANALYTICS_SUBMIT_URL, data.ToWWWForm());
    yield return sendData;
    if (sendData.text.Contains("SUCESSFULLY")) { analyticsData.launchOpen.time = 0f; analyticsData.launchOpen.count = 0; analyticsData.launchResume.time = 0f; analyticsData.launchResume.count = 0; SaveDataLocal(); }

    isSendingData = false;
  }

  /// <summary>
  /// The scene and step travel together in one "scene|step" field.
  /// </summary>
  private IEnumerator                 OnSendToolDataToServer() {
    if (!ANALYTICS_CAN_RUN) yield break;

    isSendingData = true;
    Dictionary<string,string> data = baseData;
    for(int i=0; i<instance.analyticsData.tools.Count; i++) {
      AnalyticsData.Tool tool = instance.analyticsData.tools[i];
      string prefix = "users|tool|" + i.ToString() + "|";
      data.Add(prefix + "step",   tool.scene + "|" + tool.step);
      data.Add(prefix + "tool",   tool.type.ToString());
      data.Add(prefix + "count",  tool.count.ToString());
    }

    WWW sendData = new WWW(ANALYTICS_SUBMIT_URL, data.ToWWWForm());
    yield return sendData;
    if (sendData.text.Contains("SUCESSFULLY")) { analyticsData.tools.Clear(); SaveDataLocal(); }

    isSendingData = false;
  }

  /// <summary>
  /// Sends the accumulated dwell records and clears them on a success reply.
  /// </summary>
  private IEnumerator                 OnSendStepDataToServer() {
    if (!ANALYTICS_CAN_RUN) yield break;

    isSendingData = true;
    Dictionary<string,string> data = baseData;
    for(int i=0; i<instance.analyticsData.stepUses.Count; i++) {
      AnalyticsData.StepUse stepUse = instance.analyticsData.stepUses[i];
      string prefix = "users|stepuse|" + i.ToString() + "|";
      data.Add(prefix + "step",   stepUse.scene + "|" + stepUse.step);
      data.Add(prefix + "type",   stepUse.type.ToString());
      data.Add(prefix + "count",  stepUse.count.ToString());
      data.Add(prefix + "time",   stepUse.time.ToString());
    }

    WWW sendData = new WWW(ANALYTICS_SUBMIT_URL, data.ToWWWForm());
    yield return sendData;
    if (sendData.text.Contains("SUCESSFULLY")) { analyticsData.stepUses.Clear(); SaveDataLocal(); }

    isSendingData = false;
  }

  /// <summary>
  /// Sends the merged events and clears them on a success reply. The callback runs afterwards in
  /// either case.
  /// </summary>
  private IEnumerator                 OnSendEventsDataToServer(Action delegateSubmitEvents = null) {
    if (!ANALYTICS_CAN_RUN) yield break;

    isSendingData = true;
    Dictionary<string,string> data = baseData;
    for(int i=0; i<instance.analyticsData.events.Count; i++) {
      AnalyticsData.Event _event = instance.analyticsData.events[i];
      string prefix = "users|event|" + i.ToString() + "|";
      data.Add(prefix + "step",   _event.scene + "|" + _event.step);
      data.Add(prefix + "event",  _event.name);
      data.Add(prefix + "param",  _event.param);
      data.Add(prefix + "count",  _event.count.ToString());
      data.Add(prefix + "date",   _event.date.ToDateTimeSQL());
    }

    WWW sendData = new WWW(ANALYTICS_SUBMIT_URL, data.ToWWWForm());
    yield return sendData;
    if (sendData.text.Contains("SUCESSFULLY")) { analyticsData.events.Clear(); SaveDataLocal(); }

    isSendingData = false;    
    if (delegateSubmitEvents != null) delegateSubmitEvents();
  }
  
  /// <summary>
  /// Adds the registration fields only when a product key is known. Free-text values are
  /// URL-escaped before they go into the form.
  /// </summary>
  private IEnumerator                 OnSendRegisterInformationDataToServer() {
    if (!ANALYTICS_CAN_RUN) yield break;

    isSendingData = true;
    Dictionary<string,string> data = baseData;
    if (data.ContainsKey("users|productKey") && data["users|productKey"] != "Unknown") {
      data.Add("users|productKey|user|key",              instance.analyticsData.keyInformation.key);
      data.Add("users|productKey|user|person",           instance.analyticsData.keyInformation.person.ToString());
      data.Add("users|productKey|user|name",             WWW.EscapeURL(instance.analyticsData.keyInformation.name));
      data.Add("users|productKey|user|email",            WWW.EscapeURL(instance.analyticsData.keyInformation.email));
      data.Add("users|productKey|user|phone",            WWW.EscapeURL(instance.analyticsData.keyInformation.phone));
      data.Add("users|productKey|user|birth",            WWW.EscapeURL(instance.analyticsData.keyInformation.birth));
      data.Add("users|productKey|school|district",       WWW.EscapeURL(instance.analyticsData.keyInformation.schoolDistrict));
      data.Add("users|productKey|school|name",           WWW.EscapeURL(instance.analyticsData.keyInformation.schoolName));
      data.Add("users|productKey|school|class",          WWW.EscapeURL(instance.analyticsData.keyInformation.schoolClass));
      data.Add("users|productKey|school|state",          WWW.EscapeURL(instance.analyticsData.keyInformation.schoolState));
      data.Add("users|productKey|school|city",           WWW.EscapeURL(instance.analyticsData.keyInformation.schoolCity));
      data.Add("users|productKey|school|institution",    instance.analyticsData.keyInformation.schoolInstitution.ToString());
    }

    WWW sendData = new WWW(ANALYTICS_SUBMIT_URL, data.ToWWWForm());
    yield return sendData;

    isSendingData = false;
  }
  #endregion

  #region Local IO Methods
  /// <summary>
  /// With getReference false, any argument is ignored and the instance's data is saved. With true,
  /// the argument is saved as it is, which is how OnDisable passes its own field. The data is
  /// serialized to UTF-8 XML, encrypted and written over the previous file. Any failure is
  /// swallowed and leaves the old file in place.
  /// </summary>
  public static void                  SaveDataLocal(AnalyticsData analyticsData = null, bool getReference = false) {
    if (!ANALYTICS_CAN_RUN) return;
    if (!getReference) analyticsData = instance.analyticsData;
  
    // step 1: serialization
    string serializationText = string.Empty;
    try {
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer serializer = new XmlSerializer(typeof(AnalyticsData));
        XmlTextWriter writer = new XmlTextWriter(memoryStream, Encoding.UTF8);

        serializer.Serialize(writer, analyticsData);

        // The writer's base stream is the same memory stream, now holding the serialized bytes.
        memoryStream = (MemoryStream)writer.BaseStream;

            UTF8Encoding encoder = new UTF8Encoding();

            serializationText = encoder.GetString(memoryStream.ToArray());
        }
    catch { return; }

    // step 2: save
    if (!serializationText.IsEmpty())
        {
            try
            {
                // The file name carries the MD5 of the app name, so each app has its own file; the
                // same hash is the encryption key.
                string path = Application.persistentDataPath + "/DradeVoAnalytics-" + GlobalSettings.appName.ToMD5();
                if (XApplication.isEditor) path = path.Replace("/Assets/", "/Temp/");
                StreamWriter sw;
                // The file is deleted and recreated, so it holds only the latest snapshot.
                FileInfo fileInf = new FileInfo(path);
                if (fileInf.Exists)
                {
                    fileInf.Delete();
                    sw = fileInf.CreateText();
                }
                else
                {
                    sw = fileInf.CreateText();
                }
                // The XML text is encrypted with Rijndael before it is written; LoadDataLocal
                // reverses this with the same key.
                sw.Write(XCrypto.ToRijndael(serializationText, GlobalSettings.appName.ToMD5()));
                sw.Close();
            }
            catch { }
        }
    }

  /// <summary>
  /// Reads, decrypts and deserializes the saved snapshot into the instance. A missing file, failed
  /// decryption or bad XML returns silently and keeps the current data.
  /// </summary>
  public static void                  LoadDataLocal() {
    if (!ANALYTICS_CAN_RUN) return;
    
    // step 1: read text
      string serializationText = string.Empty;
      try
      {
          string path = Application.persistentDataPath + "/DradeVoAnalytics-" + GlobalSettings.appName.ToMD5();
          if (XApplication.isEditor) path = path.Replace("/Assets/", "/Temp/");
          StreamReader sr = File.OpenText(path);
          serializationText = XCrypto.FromRijndael(sr.ReadToEnd(), GlobalSettings.appName.ToMD5());
          sr.Close();
      }
      catch { return; }

    // step 2: deserialize
    if (!serializationText.IsEmpty()) {
        AnalyticsData analyticsData = null;
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(AnalyticsData));
            UTF8Encoding encoder = new UTF8Encoding();
            byte[] bytes = encoder.GetBytes(serializationText);

            MemoryStream memoryStream = new MemoryStream(bytes);
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // With no resolver, the parser does not fetch external resources named in the
            // document.
            readerSettings.XmlResolver = null;
            analyticsData = (AnalyticsData)serializer.Deserialize(XmlReader.Create(memoryStream, readerSettings));
        }
        catch { return; }
      
      // Replaces the whole in-memory object. Quizzes are not in the file, so this step drops any
      // quiz answers held in memory.
      if (analyticsData != null) instance.analyticsData = analyticsData;
    }
  }
  #endregion

  #region Internal Methods
  /// <summary>
  /// Builds the same "scene|step" form the uploads use, taking the scene from XScene.current.
  /// </summary>
  private string                      InternalStepFormat { get { return XScene.current + "|" + currentStep; } }
  private void                        InternalSetup() {}
  #endregion
}
