/*
 * Sizes and wires two PowerUI HTML dialogs, a registration form and a pro screen, scaling their
 * text to the screen height and hooking every div that has an action attribute to a click handler.
 * On the registration form, text inputs are Unity IMGUI text fields that OnGUI draws over the
 * computed boxes of HTML elements. Checkboxes are HTML divs whose background image records their
 * state. Initialize must run before either setup method, because AdjustFullScreenSizes writes into
 * the skin and picks from the fonts. The showGUI flag is set by SetupRegistrationHtml, read by
 * OnGUI and the Save branch, and cleared by every closing click.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Simple class to adjust sizes of popup dialogs for both register and go pro
/// </summary>
public class RightSideFullScreenHelper : MonoBehaviour {

	public MessageHtmlHelper messager;
	/// <summary>
	/// Skin used by OnGUI; AdjustFullScreenSizes replaces its font and textArea size, so it must be
	/// set through Initialize first.
	/// </summary>
	private GUISkin mySkin;
	/// <summary>
	/// Fonts matched by index to fontSizes; AdjustFullScreenSizes reads myFonts[i] for each index
	/// of fontSizes, so it needs at least as many entries.
	/// </summary>
	private Font[] myFonts;
	/// <summary>
	/// While true, OnGUI draws the text fields and the Save click writes the stored info.
	/// </summary>
	private bool showGUI;
	/// <summary>
	/// HTML placeholders whose computed boxes position the IMGUI text fields in OnGUI.
	/// </summary>
	private PowerUI.Element nameElement;
	private PowerUI.Element lastNameElement;
	private PowerUI.Element emailElement;
	private PowerUI.Element phoneElement;
	private PowerUI.Element birthElement;
	private PowerUI.Element stateElement;
	private PowerUI.Element cityElement;
	private PowerUI.Element schoolElement;
	/// <summary>
	/// Container of the school field; its display value also decides whether OnGUI draws the school
	/// text field.
	/// </summary>
	private PowerUI.Element institutionDiv;

	/// <summary>
	/// Unscaled font sizes read once from the HTML; -1 means not yet read.
	/// </summary>
	private int origTextFontSize = -1;
	private int origTitleFontSize = -1;

	public float fontMultiplyer = 1.6f;
	public float fontTitleMultiplyer = 1.1f;
	/// <summary>
	/// GUI font sizes available in the skin, same order as myFonts; the one closest to the scaled
	/// HTML text size is chosen.
	/// </summary>
	List<int> fontSizes = new List<int>(new int[]{12,18,24,30,36,42});

	/// <summary>
	/// Values edited by the IMGUI fields, prefilled from stored info and passed on when saving.
	/// </summary>
	private string userName = string.Empty;
	private string lastName = string.Empty;
	private string email = string.Empty;
	private string phone = string.Empty;
	private string birth = string.Empty;
	private string state = string.Empty;
	private string city = string.Empty;
	private string school = string.Empty;

	public void Initialize(GUISkin skin, Font[] fonts) {
		myFonts = fonts;
		mySkin = skin;
	}

	/// <summary>
	/// Setups the registration html by turning on the background images that were already on the html file to the user
	/// preference if it is already stored, and fills 
	/// fields with user info if it is already stored
	/// </summary>
	/// <param name="ui">User interface to add the actions and fill the info.</param>
	public void SetupRegistrationHtml(PowerUI.WorldUI ui) {
		// Sizing runs first, so the original font sizes are read before later changes to the
		// document.
		AdjustFullScreenSizes(ui);
		foreach(PowerUI.Element elem in ui.document.body.getElementsByTagName("div")) {
			if(elem["action"] != null && elem["action"] != string.Empty) {
				elem.OnMouseUp += HandleClickOnRegistrationMessage;
			}
		}
		// Cached here because OnGUI looks these up every frame to place its fields.
		nameElement = ui.document.getElementById("NameInput");
		lastNameElement = ui.document.getElementById("LastNameInput");
		emailElement = ui.document.getElementById("EmailInput");
		phoneElement = ui.document.getElementById("PhoneInput");
		birthElement = ui.document.getElementById("BirthInput");
		cityElement = ui.document.getElementById("cityInput");
		stateElement = ui.document.getElementById("stateInput");
		schoolElement = ui.document.getElementById("schoolNameInput");
		institutionDiv = ui.document.getElementById("InstitutionNameField");
		// Each entry is a "key=value" string.
		List<string> res = SecurityHelper.GetKeyInfoFromFile();
		if(res != null) {
			foreach(string s in res) {
				// "First Middle Last" splits at the last space into userName "First Middle" and
				// lastName "Last"; a name with no space goes wholly into userName.
				if(s.StartsWith("givenName")) {
					string name = s.Replace("givenName=", string.Empty);
					int lastIndex = name.LastIndexOf(" ");
					userName = string.Empty;
					lastName = string.Empty;
					if(lastIndex < 0) {
						userName = name;
					} else {
						userName = name.Substring(0,lastIndex).Trim();
						lastName = name.Substring(lastIndex).Trim();
					}
				}
				else if(s.StartsWith("givenEmail")) {
					email = s.Replace("givenEmail=", string.Empty);
				} else if(s.StartsWith("phone")) {
					phone = s.Replace("phone=", string.Empty);
				} else if(s.StartsWith("birthDate")) {
					birth = s.Replace("birthDate=", string.Empty);
				} else if(s.StartsWith("schoolCity")) {
					city = s.Replace("schoolCity=", string.Empty);
				} else if(s.StartsWith("schoolState")) {
					state = s.Replace("schoolState=", string.Empty);
				} else if(s.StartsWith("school")) {
					school = s.Replace("school=", string.Empty);
				} else if(s.StartsWith("personType")) {
					if(s.Contains("Professor")) {
						// Only the background image is set; that image is what the Save click
						// later reads back as the checkbox state.
						ui.document.getElementById("checkBoxPersonType1").style.backgroundImage = "/ExtraHtml/images/FormCheck.png";
					} else if(s.Contains("Aluno")) {
						ui.document.getElementById("checkBoxPersonType2").style.backgroundImage = "/ExtraHtml/images/FormCheck.png";
					} else if(s.Contains("Outro")) {
						ui.document.getElementById("checkBoxPersonType3").style.backgroundImage = "/ExtraHtml/images/FormCheck.png";
					}
				} else if(s.StartsWith("institutionType")) {
					if(s.Contains("Escola")) { 
						ui.document.getElementById("checkBoxInstitutionType1").style.backgroundImage = "/ExtraHtml/images/FormCheck.png";
						// The school-name field is shown only when the school institution type is
						// checked.
						institutionDiv.style.display = "block";
					} else if(s.Contains("Individuo")) {
						ui.document.getElementById("checkBoxInstitutionType2").style.backgroundImage = "/ExtraHtml/images/FormCheck.png";
					}
				}
			}
		} else {
			// With no stored info the form starts with focus on the first name input.
			ui.document.getElementById("NameInput").Focus();
		}

		showGUI = true;
	}

	public void SetupGoProHtml(PowerUI.WorldUI ui) {
		AdjustFullScreenSizes(ui);
		foreach(PowerUI.Element elem in ui.document.body.getElementsByTagName("div")) {
			if(elem["action"] != null && elem["action"] != string.Empty) {
				elem.OnMouseUp += HandleClickOnProMessage;
			}
		}
		PowerUI.Element logoElem = ui.document.getElementById("logo");
		if(logoElem != null) {
			// Keeps the logo's aspect ratio from its laid-out width, e.g. 300px wide gives
			// (int)139.8 = 139px high; the other logos use their own ratios.
			logoElem.style.height = (int)(logoElem.style.Computed.PixelWidth *0.466f) + "px";
		}

		// The in-app activation button is shown only when the app was not validated with a key.
		if(!SecurityHelper.WasValidatedWithKey() && ui.document.getElementById("ActivateInAppBtn") != null) {
			ui.document.getElementById("ActivateInAppBtn").style.display = "block";
		}
		
		PowerUI.Element logoLeftElem = ui.document.getElementById("logoLeft");
		if(logoLeftElem != null) {
			logoLeftElem.style.height = (int)(logoLeftElem.style.Computed.PixelWidth *1.5058f) + "px";
		}

		PowerUI.Element logoBritElem = ui.document.getElementById("logoBrit");
		if(logoBritElem != null) {
			logoBritElem.style.height = (int)(logoBritElem.style.Computed.PixelWidth *0.5f) + "px";
		}

		PowerUI.Element myElem = ui.document.getElementById("AppFieldDisplay");
		if(myElem != null) {
			// The app name with "Apk", "Ios" and "Demo" removed forms the message key, so every
			// platform and demo build shares one "FIELD_" entry.
			myElem.innerHTML = LanguageManager.GetMessage("AppNames","FIELD_"+GlobalSettings.appName.Replace("Apk",string.Empty).Replace("Ios", string.Empty).Replace("Demo",string.Empty));
		}
		
		myElem = ui.document.getElementById("AppNameDisplay");
		if(myElem != null) {
			myElem.innerHTML = LanguageManager.GetMessage("AppNames","DISPLAY_"+GlobalSettings.appName.Replace("Apk",string.Empty).Replace("Ios", string.Empty).Replace("Demo",string.Empty)).ToUpper();
		}
		
		myElem = ui.document.getElementById("AppVersionDisplay");
		if(myElem != null) {
			// Renders as "VERSION: macro.micro:mini" using the localized label.
			myElem.innerHTML = LanguageManager.GetMessage("VERSION")+": "+GlobalSettings.macroVersion+"."+GlobalSettings.microVersion+":"+GlobalSettings.miniVersion;
		}
	}

	public void HandleClickOnRegistrationMessage(PowerUI.UIEvent myEvent) {
		// "dismiss" and "remindLater" must match exactly; the other actions are matched by
		// substring, so "Save" is tested before the checkbox actions.
		if(myEvent.target["action"] == "dismiss") {
			//Hides GUI and dismiss message, avoids bug on gui on position of last input field
			showGUI = false; 
			messager.DoneWithMessage();
			// askInfoKey becomes 10 only when it exists and is nonzero, so a value of 0 set by a
			// save is kept.
			if(PlayerPrefs.HasKey("askInfoKey") && PlayerPrefs.GetInt("askInfoKey") != 0) {
				PlayerPrefs.SetInt("askInfoKey",10);
				PlayerPrefs.Save();
			}
		} else if(myEvent.target["action"] == "remindLater") {
			//Hides GUI and dismiss message, avoids bug on gui on position of last input field
			showGUI = false;
			messager.DoneWithMessage();
			PlayerPrefs.SetInt("askInfoKey",5);
			PlayerPrefs.Save();
		} else if(myEvent.target["action"].Contains("Save")) {
			string personType = string.Empty;
			// "FormCheckOff.png" does not contain "FormCheck.png", so only a checked box matches;
			// when none match the type stays empty.
			if(myEvent.worldUI.document.getElementById("checkBoxPersonType1").style.backgroundImage.Contains("FormCheck.png")) {
				personType = "Professor";
			} else if(myEvent.worldUI.document.getElementById("checkBoxPersonType2").style.backgroundImage.Contains("FormCheck.png")) {
				personType = "Aluno";
			} else if(myEvent.worldUI.document.getElementById("checkBoxPersonType3").style.backgroundImage.Contains("FormCheck.png")) {
				personType = "Outro";
			}
			string instType = string.Empty;
			if(myEvent.worldUI.document.getElementById("checkBoxInstitutionType1").style.backgroundImage.Contains("FormCheck.png")) {
				instType = "Escola";
			} else if(myEvent.worldUI.document.getElementById("checkBoxInstitutionType2").style.backgroundImage.Contains("FormCheck.png")) {
				instType = "Individuo";
			}
			// The save is skipped unless the form's text fields were active, which
			// SetupRegistrationHtml enables.
			if(showGUI) {
				SecurityHelper.SaveKeyInfoFromFile(string.Empty,school,string.Empty,state,city,instType,personType,userName,lastName,email,phone,birth);
			}
			//Hides GUI and dismiss message
			showGUI = false;
			messager.DoneWithMessage();
			PlayerPrefs.SetInt("askInfoKey",0);
			PlayerPrefs.Save();
		} else if(myEvent.target["action"].Contains("checkBoxPersonType1")) {
			// Each person-type click checks one box and clears the other two, so at most one is
			// checked.
			myEvent.worldUI.document.getElementById("checkBoxPersonType1").style.backgroundImage = "/ExtraHtml/images/FormCheck.png";
			myEvent.worldUI.document.getElementById("checkBoxPersonType2").style.backgroundImage = "/ExtraHtml/images/FormCheckOff.png";
			myEvent.worldUI.document.getElementById("checkBoxPersonType3").style.backgroundImage = "/ExtraHtml/images/FormCheckOff.png";
		}  else if(myEvent.target["action"].Contains("checkBoxPersonType2")) {
			myEvent.worldUI.document.getElementById("checkBoxPersonType1").style.backgroundImage = "/ExtraHtml/images/FormCheckOff.png";
			myEvent.worldUI.document.getElementById("checkBoxPersonType2").style.backgroundImage = "/ExtraHtml/images/FormCheck.png";
			myEvent.worldUI.document.getElementById("checkBoxPersonType3").style.backgroundImage = "/ExtraHtml/images/FormCheckOff.png";
		} else if(myEvent.target["action"].Contains("checkBoxPersonType3")) {
			myEvent.worldUI.document.getElementById("checkBoxPersonType1").style.backgroundImage = "/ExtraHtml/images/FormCheckOff.png";
			myEvent.worldUI.document.getElementById("checkBoxPersonType2").style.backgroundImage = "/ExtraHtml/images/FormCheckOff.png";
			myEvent.worldUI.document.getElementById("checkBoxPersonType3").style.backgroundImage = "/ExtraHtml/images/FormCheck.png";
		} else if(myEvent.target["action"].Contains("checkBoxInstitutionType1")) {
			myEvent.worldUI.document.getElementById("checkBoxInstitutionType1").style.backgroundImage = "/ExtraHtml/images/FormCheck.png";
			myEvent.worldUI.document.getElementById("checkBoxInstitutionType2").style.backgroundImage = "/ExtraHtml/images/FormCheckOff.png";
			// Choosing the school type shows the school-name field; the individual type hides it,
			// and OnGUI then stops drawing its text field.
			institutionDiv.style.display = "block";
		} else if(myEvent.target["action"].Contains("checkBoxInstitutionType2")) {
			myEvent.worldUI.document.getElementById("checkBoxInstitutionType1").style.backgroundImage = "/ExtraHtml/images/FormCheckOff.png";
			myEvent.worldUI.document.getElementById("checkBoxInstitutionType2").style.backgroundImage = "/ExtraHtml/images/FormCheck.png";
			institutionDiv.style.display = "none";
		}
	} 

	public void HandleClickOnProMessage(PowerUI.UIEvent myEvent) {
		if(myEvent.target["action"] == "dismiss") {
			messager.DoneWithMessage();
		} else if (myEvent.target["action"].Contains("goToWebsite")) {
			// The action carries the address after the "goToWebsite:" prefix.
			Application.OpenURL(myEvent.target["action"].Replace("goToWebsite:",string.Empty));
			messager.DoneWithMessage();
		} else if (myEvent.target["action"].Contains("ActivateInApp")) {
			// The object survives the load of scene 0 because of DontDestroyOnLoad; only its name
			// is set.
			GameObject myObj = new GameObject("RequestInAppKey");
			DontDestroyOnLoad(myObj);
			Application.LoadLevel(0);
		}
	}

	/// <summary>
	/// Adjusts the size of the main container in the html document, takes the original font sizes caches it
	/// and uses a multiplyer to run the resize effect.
	/// Does the same thing for the gui.
	/// </summary>
	public void AdjustFullScreenSizes(PowerUI.WorldUI ui) {
		// Original sizes are read only on the first call so that repeated calls scale from the
		// HTML values, not from already scaled ones. If no contentText div exists the value stays
		// -1 and the scan repeats next call.
		if(origTextFontSize == -1) {
			foreach(PowerUI.Element elem in ui.document.body.getElementsByTagName("div")) {
				if(elem["class"] != null && elem["class"] == "contentText") {
					origTextFontSize = int.Parse(elem.style.fontSize.Replace("px",string.Empty));
					// Stops once both classes have been seen.
					if(origTitleFontSize != -1) {
						break;
					}
				}
				if(elem["class"] != null && elem["class"] == "contentTitle") {
					origTitleFontSize = int.Parse(elem.style.fontSize.Replace("px",string.Empty));
					if(origTextFontSize != -1) {
						break;
					}
				}
			}
		}
		// Sizes scale with screen height against 752: text 12px, multiplier 1.6 and a 1128px
		// screen give (int)28.8 = 28px; padding is 12*0.4*1.5 = 7px.
		string newTextSize = string.Empty + (int)(origTextFontSize*fontMultiplyer * Screen.height/752f) + "px";
		string newPadding = string.Empty + (int)(origTextFontSize*0.4f * Screen.height/752f) + "px";
		string newTitleSize = string.Empty + (int)(origTitleFontSize*fontTitleMultiplyer * Screen.height/752f) + "px";

		foreach(PowerUI.Element elem in ui.document.body.getElementsByTagName("div")) {
			if(elem["class"] != null && elem["class"] == "contentText") {
				elem.style.fontSize = newTextSize;
				elem.style.padding= newPadding;
			}
			if(elem["class"] != null && elem["class"] == "contentTitle") {
				elem.style.fontSize = newTitleSize;
				elem.style.padding= newPadding;
			}
		}

		foreach(PowerUI.Element elem in ui.document.body.getElementsByTagName("textarea")) {
			if(elem["class"] != null && elem["class"] == "contentText") {
				elem.style.fontSize = newTextSize;
				elem.style.padding= newPadding;
			}
		}

		foreach(PowerUI.Element elem in ui.document.body.getElementsByTagName("textfield")) {
			if(elem["class"] != null && elem["class"] == "contentText") {
				elem.style.fontSize = newTextSize;
				elem.style.padding= newPadding;
			}
		}
		//Gui changes:
		int localTextSize = (int)(origTextFontSize*fontMultiplyer * Screen.height/752f);
		int localSize = fontSizes[0];
		mySkin.font = myFonts[0];
		int diff = Mathf.Abs(localSize - localTextSize);
		for(int i=1;i<fontSizes.Count;i++) {
			if(Mathf.Abs(fontSizes[i] - localTextSize) < diff){
				diff = Mathf.Abs(fontSizes[i] - localTextSize);
				localSize = fontSizes[i];
				mySkin.font = myFonts[i];
			}
		}
		mySkin.textArea.fontSize = localSize;
	}

	void OnGUI() {
		if(!showGUI) {
			return;
		}
		GUI.skin = mySkin;
		// A translucent background lets the HTML placeholders under the fields show through.
		GUI.backgroundColor = new Color(1f,1f,1f,0.2f);
		userName = GUI.TextField(GetElementScreenRect(nameElement),userName);
		lastName = GUI.TextField(GetElementScreenRect(lastNameElement),lastName);
		email = GUI.TextField(GetElementScreenRect(emailElement),email);
		phone = GUI.TextField(GetElementScreenRect(phoneElement),phone);
		// previous holds the text as just typed; comparing lengths after reformatting detects
		// characters the formatting added.
		string previous = phone;
		phone = Regex.Replace(phone,@"[^0-9]",string.Empty);
		if(phone.Length > 2) {
			// Keeps digits only and wraps the first two in parentheses: "119" becomes "(11)9".
			phone = "("+phone[0]+phone[1]+")"+phone.Substring(2);
		}
		// The text grows only on the frame the parentheses first appear, so the caret moves right
		// by their two characters to stay after the typed digit.
		if(previous.Length < phone.Length) {
			TextEditor myState = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor),GUIUtility.keyboardControl);
			myState.pos += 2;//2 additional chars on left side, from adding "(_)"
			myState.selectPos = myState.pos;
		}
		birth = GUI.TextField(GetElementScreenRect(birthElement),birth);
		previous = birth;
		// Digits are reformatted as dd/mm/yyyy: "01012" becomes "01/01/2", and anything past 10
		// characters is dropped.
		birth = Regex.Replace(birth,@"[^0-9]",string.Empty);
		if(birth.Length > 2) {
			birth = birth.Substring(0,2)+"/"+birth.Substring(2);
		}
		if(birth.Length > 5) {
			birth = birth.Substring(0,5)+"/"+birth.Substring(5);
		}
		if(birth.Length > 10) {
			birth = birth.Substring(0,10);
		}
		// The caret advances by one for a newly inserted slash; on frames where the length does
		// not grow it is left alone.
		if(previous.Length < birth.Length) {
			TextEditor myState = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor),GUIUtility.keyboardControl);
			myState.pos ++;//1 additional chars on left side, from adding "_/"
			myState.selectPos = myState.pos;
		}
		city = GUI.TextField(GetElementScreenRect(cityElement),city);
		state = GUI.TextField(GetElementScreenRect(stateElement),state);
		// The school text field is drawn only while its container div is not hidden.
		if(institutionDiv.style.display != "none") {
			school = GUI.TextField(GetElementScreenRect(schoolElement),school);
		}
	}

	/// <summary>
	/// Uses the element's laid-out offset and pixel size as the IMGUI rectangle, so the IMGUI field
	/// lines up with the element only where the two coordinate systems agree.
	/// </summary>
	public Rect GetElementScreenRect(PowerUI.Element element) {
		float x = element.style.Computed.OffsetLeft;
		float y = element.style.Computed.OffsetTop;
		float width = element.style.Computed.PixelWidth;
		float height = element.style.Computed.PixelHeight;
		return new Rect(x,y,width,height);
	}
}
