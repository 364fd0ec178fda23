using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The licence back end of the activation screen: the device ids, the stored product key and
/// registration information, and the key check against the activation server. It sits beside
/// SecurityHtmlCheck and reports every answer back to it.
/// </summary>
public class SecurityHelper : MonoBehaviour {

	const string activationURL = "http://activation.example/authenticator";
	// The same key SecurityHtmlCheck uses for its browser request.
	const string encryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
	const string separator = "<<>>";

	SecurityHtmlCheck securityCheck;

	void Awake() {
		securityCheck = GetComponent<SecurityHtmlCheck>();
	}

	public static List<string> GetUniqueDeviceIds() {
		return new List<string>(new string[]{ SystemInfo.deviceUniqueIdentifier });
	}

	static string DataFile(string name) {
		return Application.persistentDataPath + "/" + name;
	}

	/// <summary>
	/// The product key of the last successful activation, or null.
	/// </summary>
	public static string GetPKFromTxtFile() {
		string path = DataFile("pk.txt");
		return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
	}

	public static string GetAppDisplayName() {
		return GlobalSettings.appDisplayName;
	}

	/// <summary>
	/// True only when the server accepted the stored key for this device and this app: the
	/// validation file holds that answer encrypted with the device id.
	/// </summary>
	public static bool WasValidatedWithKey() {
		string path = DataFile("validation.dat");
		string key = GetPKFromTxtFile();
		if(!File.Exists(path) || string.IsNullOrEmpty(key)) {
			return false;
		}
		string expected = key + separator + GetUniqueDeviceIds()[0] + separator + GlobalSettings.appName;
		return Decrypt(File.ReadAllText(path), GetUniqueDeviceIds()[0]) == expected;
	}

	public bool IsValidated() {
		return WasValidatedWithKey();
	}

	/// <summary>
	/// The "name=value" lines saved by the registration form, or null when it was never saved.
	/// </summary>
	public static List<string> GetKeyInfoFromFile() {
		string path = DataFile("keyinfo.txt");
		if(!File.Exists(path)) {
			return null;
		}
		return new List<string>(File.ReadAllLines(path));
	}

	public static void SaveKeyInfoFromFile(string schoolDistrict, string schoolName, string schoolClass, string schoolState, string schoolCity, string institutionType, string personType, string givenName, string lastName, string email, string phone, string birthDate) {
		string[] lines = new string[]{
			"givenName=" + (givenName + " " + lastName).Trim(),
			"givenEmail=" + email,
			"phone=" + phone,
			"birthDate=" + birthDate,
			"schoolCity=" + schoolCity,
			"schoolState=" + schoolState,
			"school=" + schoolName,
			"personType=" + personType,
			"institutionType=" + institutionType
		};
		File.WriteAllLines(DataFile("keyinfo.txt"), lines);

		AnalyticsManager.AnalyticsData.KeyInformation.InstitutionType institution = AnalyticsManager.AnalyticsData.KeyInformation.InstitutionType.Unknown;
		if(institutionType == "Escola") institution = AnalyticsManager.AnalyticsData.KeyInformation.InstitutionType.School;
		else if(institutionType == "Individuo") institution = AnalyticsManager.AnalyticsData.KeyInformation.InstitutionType.Individual;
		AnalyticsManager.AnalyticsData.KeyInformation.PersonType person = AnalyticsManager.AnalyticsData.KeyInformation.PersonType.Unknown;
		if(personType == "Professor") person = AnalyticsManager.AnalyticsData.KeyInformation.PersonType.Teacher;
		else if(personType == "Aluno") person = AnalyticsManager.AnalyticsData.KeyInformation.PersonType.Student;
		else if(personType == "Outro") person = AnalyticsManager.AnalyticsData.KeyInformation.PersonType.Other;
		AnalyticsManager.OnRegisterInformation(GetPKFromTxtFile(), schoolDistrict, schoolName, schoolClass, schoolState, schoolCity, institution, person, (givenName + " " + lastName).Trim(), email, phone, birthDate);
	}

	public static string Encrypt(string plain, string key) {
		return XCrypto.ToRijndael(plain, key);
	}

	/// <summary>
	/// The plain text, or an empty string when the text was not made by Encrypt with this key.
	/// </summary>
	public static string Decrypt(string cipher, string key) {
		try {
			return XCrypto.FromRijndael(cipher.Trim(), key);
		} catch(Exception) {
			return string.Empty;
		}
	}

	public void CheckKeyOnServer(string key, bool shouldOverride) {
		string request = key + separator + GetUniqueDeviceIds()[0] + separator + GlobalSettings.appName + separator + GlobalSettings.macroVersion + separator + shouldOverride;
		StartCoroutine(AskServer("checkKey", request, key));
	}

	public void CheckBrowserCode(string code, string deviceId, string appName, string productKey) {
		string request = code + separator + deviceId + separator + appName + separator + productKey;
		StartCoroutine(AskServer("checkCode", request, productKey));
	}

	/// <summary>
	/// The server answers "::ERROR::n::" (1 wrong key, 2 too many devices, other numbers their own
	/// page), "::OVERRIDE::" when the key is in use on other devices, or, encrypted, "OK", the
	/// device id, the newest and the oldest allowed version and where to get the update.
	/// </summary>
	IEnumerator AskServer(string action, string request, string key) {
		WWW answer = new WWW(activationURL + "?action=" + action + "&data=" + WWW.EscapeURL(Encrypt(request, encryptionKey)));
		yield return answer;

		string text = string.IsNullOrEmpty(answer.error) ? answer.text.Trim() : string.Empty;
		if(text.Contains("::OVERRIDE::")) {
			AnalyticsManager.OnLoginTry(key, false, AnalyticsManager.AnalyticsData.LoginTry.ErrorType.AskForOverride);
			securityCheck.AskforOverride();
			yield break;
		}
		if(text.Contains("::ERROR::")) {
			int code;
			int.TryParse(text.Replace("::ERROR::", string.Empty).Replace("::", string.Empty), out code);
			AnalyticsManager.OnLoginTry(key, false, code == 1 ? AnalyticsManager.AnalyticsData.LoginTry.ErrorType.IncorrectKey : code == 2 ? AnalyticsManager.AnalyticsData.LoginTry.ErrorType.TooManyDevices : AnalyticsManager.AnalyticsData.LoginTry.ErrorType.Unknown);
			securityCheck.ActivationFailed(code);
			yield break;
		}
		string[] fields = Decrypt(text, encryptionKey).Split(new string[]{ separator }, StringSplitOptions.None);
		if(fields.Length < 5 || fields[0] != "OK" || fields[1] != GetUniqueDeviceIds()[0]) {
			AnalyticsManager.OnLoginTry(key, false, AnalyticsManager.AnalyticsData.LoginTry.ErrorType.Unknown);
			securityCheck.ActivationFailed(0);
			yield break;
		}

		File.WriteAllText(DataFile("pk.txt"), key);
		File.WriteAllText(DataFile("validation.dat"), Encrypt(key + separator + GetUniqueDeviceIds()[0] + separator + GlobalSettings.appName, GetUniqueDeviceIds()[0]));

		string version = GlobalSettings.macroVersion + "." + GlobalSettings.microVersion;
		if(new Version(version) < new Version(fields[3])) {
			securityCheck.ShowUpdateMessageBreak();
			yield break;
		}
		securityCheck.ActivationSuccessful();
		if(new Version(version) < new Version(fields[2]) && PlayerPrefs.GetString("IgnoredUpdate") != fields[2]) {
			securityCheck.HoldForMessage();
			securityCheck.ShowUpdateMessage(fields[4], fields[2]);
		}
	}
}
