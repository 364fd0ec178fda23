/*
 * Lets a user edit a step's notes in a full-screen PowerUI page, with a Unity IMGUI text area
 * drawn on top of it; in the text, bracket markers ([+ +] bold, [= =] italic, [_ _] underscore)
 * stand in for HTML tags. EditNoteForCurrentStep stores the HTML notes and title and asks the
 * message helper to show the editor page, handing it SetupNoteEditor by name. SetupNoteEditor
 * wires the page's buttons, rescales fonts, converts the stored HTML into marker text and only
 * then turns on drawing in OnGUI. Toolbar clicks just raise request flags, which OnGUI applies at
 * the caret on a later pass, while the style flags it computes drive the button colors in Update.
 * Save balances the markers, turns them back into HTML and hands the result to the side content
 * manager; Initialize must run first because every later step relies on the references it stores.
 */
using Wrench;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StepNotesEditorHandler : MonoBehaviour {

	// Attached objects
	private MessageHtmlHelper messager;
	private SideHtmlContentManager sideManager;

	// Needed info references
	private TextAsset[] editorHtmls;
	/// <summary>
	/// Its font and text-area size are overwritten by AdjustFullScreenSizes before OnGUI assigns it
	/// to GUI.skin.
	/// </summary>
	private GUISkin mySkin;
	private Font[] myFonts;

	// Internal vars
	private bool showGUI = false;
	private string currentNotes = string.Empty;
	private string notesTitle = string.Empty;
	/// <summary>
	/// Request flags are set by toolbar clicks and consumed and cleared by OnGUI, so each click
	/// applies once.
	/// </summary>
	private bool userRequestedBold = false;
	private bool userRequestedItalic = false;
	private bool userRequestedUnderscore = false;
	/// <summary>
	/// Recomputed by CheckSpecialTextAttributes; they say whether the caret sits inside an open
	/// style, and they decide both toggle-off in OnGUI and button colors in Update.
	/// </summary>
	private bool isBold = false;
	private bool isItalic = false;
	private bool isUnderscore = false;
	/// <summary>
	/// Parallel to myFonts: the entry at index i is the GUI size used with myFonts[i], so myFonts
	/// needs at least six entries for the nearest-size search.
	/// </summary>
	private List<int> fontSizes = new List<int>( new int[] { 12, 18, 24, 30, 36, 42 } );
	private PowerUI.Element boldButton;
	private PowerUI.Element italicButton;
	private PowerUI.Element underscoreButton;
	/// <summary>
	/// Caret and selection anchor copied from the TextEditor on each normal pass, so they can be
	/// put back after the text area regains focus.
	/// </summary>
	private int editorPos;
	private int editorSelPos;
	/// <summary>
	/// After focus is forced this is set to 1, and the next two focused passes count it down
	/// through 0 to -1 while restoring the saved caret; normal editing resumes on the third.
	/// </summary>
	private int focusCounter = -1;
	/// <summary>
	/// The page's text area element, used by HtmlNotesToUINotes to have PowerUI parse HTML into
	/// plain text.
	/// </summary>
	private PowerUI.Element myElement; // used for html to ui parsing

	// Static vars
	private static int origTextFontSize = -1;
	/// <summary>
	/// -1 means the page's authored size has not been read yet; being static, the sizes read from
	/// the first editor page shown are reused by every later one.
	/// </summary>
	private static int origTitleFontSize = -1;
	public static float fontMultiplyer = 1.4f;
	public static float fontTitleMultiplyer = 1.45f;


	// Use this for initialization
	public void Initialize ( TextAsset[] editorHtmls, GUISkin skin, Font[] fonts ) {
		this.editorHtmls = editorHtmls;
		this.myFonts = fonts;
		this.mySkin = skin;

		// Both helpers must be components on the same GameObject, otherwise EditNoteForCurrentStep
		// and the click handler fail on null.
		sideManager = this.gameObject.GetComponent<SideHtmlContentManager>();
		messager = this.gameObject.GetComponent<MessageHtmlHelper>();
	}


	/// <summary>
	/// Takes the notes as stored HTML; they stay HTML until AdjustFullScreenSizes converts them.
	/// The page is picked from editorHtmls by the current language index.
	/// </summary>
	public void EditNoteForCurrentStep ( string currentNotes, string stepTitle ) {
		this.currentNotes = currentNotes;
		this.notesTitle = stepTitle;
		messager.ShowFullScreenHtmlMessage( editorHtmls[ GlobalSettings.languageIndex ], 60000.0f, this.gameObject, "SetupNoteEditor" );
	}
	
	public void SetupNoteEditor ( PowerUI.WorldUI ui ) {
		AdjustFullScreenSizes( ui );
		// Every div with a non-empty action attribute gets the click handler; the three formatting
		// buttons are also kept so Update can highlight them.
		foreach ( PowerUI.Element e in ui.document.body.getElementsByTagName( "div" ) ) {
			if ( ( e[ "action" ] != null ) && ( e[ "action" ] != string.Empty ) ) {
				e.OnMouseUp += new PowerUI.EventHandler( HandleClickOnProMessage );
				if ( e[ "action" ] == "requestBold" ) {
					boldButton = e;
				} else if ( e[ "action" ] == "requestItalic" ) {
					italicButton = e;
				} else if ( e[ "action" ] == "requestUnderscored" ) {
					underscoreButton = e;
				}
			}
		}

		// Titles over 26 characters are cut to 23 plus "...", so a 30-character title becomes
		// exactly 26.
		if ( this.notesTitle.Length > 26 ) {
			this.notesTitle = this.notesTitle.Substring( 0, 23 ) + "...";
		}
		ui.document.getElementById( "NotesTitle" ).innerHTML = this.notesTitle;

		// Set last, so OnGUI never draws before the notes are converted to marker text.
		showGUI = true;
	}

	/// <summary>
	/// Dismiss drops the edits; Save stores the converted HTML under the currently selected step.
	/// Formatting actions only raise flags for OnGUI.
	/// </summary>
	public void HandleClickOnProMessage ( PowerUI.UIEvent myEvent ) {
		if ( myEvent.target[ "action" ] == "dismiss" ) {
			messager.DoneWithMessage();
			showGUI = false;
		} else if ( myEvent.target[ "action" ] == "Save" ) {
			string htmlerized = UINotesToHtml( currentNotes );
			sideManager.CreateStepNotes( htmlerized, HtmlManager.Instance.GetSelectedStepID() );
			messager.DoneWithMessage();
			showGUI = false;
		} else if ( myEvent.target[ "action" ] == "requestBold" ) {
			userRequestedBold = true;
		} else if ( myEvent.target[ "action" ] == "requestItalic" ) {
			userRequestedItalic = true;
		} else if ( myEvent.target[ "action" ] == "requestUnderscored" ) {
			userRequestedUnderscore = true;
		}
	}

	private void AdjustFullScreenSizes( PowerUI.WorldUI ui ) {
		// The authored pixel sizes are read once from the first contentText and contentTitle divs,
		// stopping when both are known, so rescaling always starts from the page's own sizes.
		// Int32.Parse needs a value like "16px".
		if ( origTextFontSize == -1 ) {
			foreach ( PowerUI.Element e in ui.document.body.getElementsByTagName( "div" ) ) {
				if ( ( e[ "class" ] != null ) && ( e[ "class" ] == "contentText" ) ) {
					origTextFontSize = Int32.Parse( e.style.fontSize.Replace( "px", string.Empty ) );
					if ( origTitleFontSize != -1 ) {
						break;
					}
				} else if ( ( e[ "class" ] != null ) && ( e[ "class" ] == "contentTitle" ) ) {
					origTitleFontSize = Int32.Parse( e.style.fontSize.Replace( "px", string.Empty ) );
					if ( origTextFontSize != -1 ) {
						break;
					}
				}
			}
		}
		// Sizes scale with screen height against a 752-pixel reference: a 16px text at height 1080
		// gives (int)(16*1.4*1080/752) = 32px and padding (int)(16*0.4*1080/752) = 9px. Titles get
		// the same padding as text.
		string newFontSize = string.Empty + (int) ( origTextFontSize * fontMultiplyer * Screen.height / 752.0f ) + "px";
		string newPadding = string.Empty + (int) ( origTextFontSize * 0.4f * Screen.height / 752.0f ) + "px";
		string newTitleFontSize = string.Empty + (int) ( origTitleFontSize * fontTitleMultiplyer * Screen.height / 752.0f ) + "px";
		foreach ( PowerUI.Element e in ui.document.body.getElementsByTagName( "div" ) ) {
			if ( ( e[ "class" ] != null ) && ( e[ "class" ] == "contentText" ) ) {
				e.style.fontSize = newFontSize;
				e.style.padding = newPadding;
			} else if ( ( e[ "class" ] != null ) && ( e[ "class" ] == "contentTitle" ) ) {
				e.style.fontSize = newTitleFontSize;
				e.style.padding = newPadding;
			}
		}

		// Picks the entry of fontSizes nearest the scaled text size, with the matching font; ties
		// keep the earlier, smaller entry because the test is strict. 32 picks 30; 27 is 3 away
		// from both 24 and 30 and keeps 24.
		int newSize = (int) ( origTextFontSize * fontMultiplyer * Screen.height / 752.0f );
		int guiFontSize = fontSizes[ 0 ];
		mySkin.font = myFonts[ 0 ];
		int bestSoFar = Mathf.Abs( guiFontSize - newSize );
		for ( int i = 1; i < fontSizes.Count; ++i ) {
			if ( Mathf.Abs( fontSizes[ i ] - newSize ) < bestSoFar ) {
				bestSoFar = Mathf.Abs( fontSizes[ i ] - newSize );
				guiFontSize = fontSizes[ i ];
				mySkin.font = myFonts[ i ];
			}
		}
		mySkin.textArea.fontSize = guiFontSize;

		// myElement must be set before HtmlNotesToUINotes, which parses through it; from here on
		// currentNotes holds marker text.
		myElement = ui.document.getElementById( "theTextArea" );
		currentNotes = HtmlNotesToUINotes( currentNotes );
	}
	

	void OnGUI () {
		if ( !showGUI ) return;
		
		GUI.skin = mySkin;
		GUIStyle style = new GUIStyle( GUI.skin.textArea );
		// A fully transparent background lets the HTML page show through behind the text area.
		GUI.backgroundColor = new Color( 1, 1, 1, 0 );

		GUI.SetNextControlName( "notesInput" );
		// The text area covers 72% by 56% of the screen, starting 14% from the left and 21% from
		// the top.
		this.currentNotes = GUI.TextArea( new Rect( Screen.width * 0.14f, Screen.height * 0.21f, Screen.width * 0.72f, Screen.height * 0.56f ), this.currentNotes );

		TextEditor editor = null;
		// If focus was lost, it is forced back and the saved caret is restored before returning;
		// GUIUtility.keyboardControl identifies the text area's editor state.
		if ( GUI.GetNameOfFocusedControl() != "notesInput" ) {
			GUI.FocusControl( "notesInput" );
			editor = (TextEditor) GUIUtility.GetStateObject( typeof(TextEditor), GUIUtility.keyboardControl );
			editor.pos = editorPos;
			editor.selectPos = editorSelPos;
			focusCounter = 1;
			return;
		} else {
			editor = (TextEditor) GUIUtility.GetStateObject( typeof ( TextEditor ), GUIUtility.keyboardControl );
			if ( focusCounter >= 0 ) {
				--focusCounter;
				editor.pos = editorPos;
				editor.selectPos = editorSelPos;
				return;
			}
			
			// The caret is saved before any formatting, so the edits below work on this pass's
			// positions.
			editorPos = editor.pos;
			editorSelPos = editor.selectPos;
			if ( userRequestedBold || userRequestedItalic || userRequestedUnderscore ) {
				// Bold markers are the default; italic takes precedence over underscore, and
				// underscore over bold, if several flags are raised together.
				string start = "[+", end = "+]";
				if ( userRequestedItalic ) {
					start = "[=";
					end = "=]";
				} else if ( userRequestedUnderscore ) {
					start = "[_";
					end = "_]";
				}
				// Inside the requested style this toggles it off: the last opener before the caret
				// is removed, plus the first closer after it unless an opener of the same kind
				// comes first. For "a[+bc+]d" with the caret at 4, the result is "abcd" with the
				// caret at 2.
				if ( ( isBold && userRequestedBold ) || ( isItalic && userRequestedItalic ) || ( isUnderscore && userRequestedUnderscore ) ) {
					// remove start
					string tmpStart = this.currentNotes.Substring( 0, editor.pos );
					string tmpEnd = this.currentNotes.Substring( editor.pos );
					tmpStart = tmpStart.Substring( 0, tmpStart.LastIndexOf( start ) ) + tmpStart.Substring( tmpStart.LastIndexOf( start ) + 2 );
					// remove end
					if ( tmpEnd.IndexOf( end ) >= 0 ) {
						if ( ( tmpEnd.IndexOf( end ) < tmpEnd.IndexOf( start ) ) || ( tmpEnd.IndexOf( start ) < 0 ) ) {
							tmpEnd = tmpEnd.Substring( 0, tmpEnd.IndexOf( end ) ) + tmpEnd.Substring( tmpEnd.IndexOf( end ) + 2 );
						}
					}
					editor.pos -= 2;
					editor.selectPos = editor.pos;
					this.currentNotes = tmpStart + tmpEnd;
					userRequestedBold = false;
					userRequestedItalic = false;
					userRequestedUnderscore = false;
				} else {
					// With a selection the markers wrap it; pos and selectPos are ordered first
					// because the selection may have been made in either direction.
					int startPos, endPos;
					if ( editorPos < editorSelPos ) {
						startPos = editorPos;
						endPos = editorSelPos;
					} else if ( editorPos > editorSelPos ) {
						endPos = editorPos;
						startPos = editorSelPos;
					} else {
						// Without a selection a localized placeholder is inserted between the
						// markers and left selected, so typing replaces it; a 4-character
						// placeholder at caret 5 selects positions 7 to 11.
						string content = string.Empty;
						if ( userRequestedBold ) {
							content = LanguageManager.GetMessage( "NOTES_EDITOR_BOLD_PLACEHOLDER" );
						}
						if ( userRequestedItalic ) {
							content = LanguageManager.GetMessage( "NOTES_EDITOR_ITALIC_PLACEHOLDER" );
						}
						if ( userRequestedUnderscore ) {
							content = LanguageManager.GetMessage( "NOTES_EDITOR_UNDERSCORE_PLACEHOLDER" );
						}
						startPos = editorPos;
						endPos = startPos;
						this.currentNotes = this.currentNotes.Substring( 0, startPos ) + start + content + end + this.currentNotes.Substring( endPos );
						editor.pos = startPos + 2;
						editor.selectPos = endPos + content.Length + 2;
						userRequestedBold = false;
						userRequestedItalic = false;
						userRequestedUnderscore = false;
						return;
					}
					// Wrapping "hello world" with 0 to 5 selected gives "[+hello+] world", and pos
					// 2 with selectPos 7 keep "hello" selected.
					this.currentNotes = this.currentNotes.Substring( 0, startPos ) + start + this.currentNotes.Substring( startPos, endPos - startPos ) + end + this.currentNotes.Substring( endPos );
					editor.pos = startPos + 2;
					editor.selectPos = endPos + 2;
					userRequestedBold = false;
					userRequestedItalic = false;
					userRequestedUnderscore = false;
				}
			} else {
				// With no request pending, the style flags are refreshed and the markers are
				// redrawn as red overlays.
				CheckSpecialTextAttributes( editor );

				GUI.contentColor = Color.red;
				int backupPos = editor.pos;
				int backupSelected = editor.selectPos;
				Vector2 backupScroll = editor.scrollOffset;
				// Walks left from the caret at most 1000 steps, stopping at the start or when a
				// move changes the scroll offset, and draws any marker found at each position.
				for ( int i = 0; i < 1000; ++i ) {
					if ( ( editor.pos == 0 ) || ( editor.scrollOffset != backupScroll ) ) {
						break;
					}
					editor.MoveLeft();
					// The last character is skipped because ProcessToken reads the character after
					// pos.
					if ( editor.pos == ( this.currentNotes.Length - 1 ) ) {
						continue;
					}

					ProcessToken( editor, style, backupScroll );
				}

				editor.pos = backupPos;
				editor.scrollOffset = backupScroll;
				for ( int i = 0; i < 1000; ++i ) {
					// Stops before Length-1 so ProcessToken's two-character read stays in range.
					if ( ( editor.pos > ( this.currentNotes.Length - 2 ) ) || ( editor.scrollOffset != backupScroll ) ) {
						break;
					}
					ProcessToken( editor, style, backupScroll );
					editor.MoveRight();
				}

				// Restores the caret, selection and scroll, so the overlay scan leaves the user's
				// editing state unchanged.
				editor.pos = backupPos;
				editor.selectPos = backupSelected;
				editor.scrollOffset = backupScroll;
			}
		}
	}

	/// <summary>
	/// Requires pos+1 &lt; Length. If the two characters at pos form a marker, draws it in a
	/// 120x120 text field at the caret's pixel position, corrected for the style border and the
	/// current scroll, in the red content color set by OnGUI.
	/// </summary>
	private void ProcessToken( TextEditor editor, GUIStyle style, Vector2 backupScroll ) {
		string tmp = this.currentNotes[ editor.pos ].ToString() + this.currentNotes[ editor.pos + 1 ].ToString();
		if ( ( tmp == "[=" ) || ( tmp == "=]" ) || ( tmp == "[+" ) || ( tmp == "+]" ) || ( tmp == "[_" ) || ( tmp == "_]") ) {
			Vector2 pos = style.GetCursorPixelPosition( editor.position, editor.content, editor.pos );
			GUI.TextField( new Rect( pos.x - style.border.left - 1, pos.y - style.border.top + 1 - backupScroll.y, 120, 120 ), tmp );
		}
	}

	/// <summary>
	/// A style is active when its last opener before the caret comes after its last closer;
	/// LastIndexOf gives -1 when none is found, so "[+ab" with the caret at 4 counts as bold. A
	/// caret under 2 can't follow a whole marker.
	/// </summary>
	private void CheckSpecialTextAttributes ( TextEditor editor ) {
		isBold = false;
		isItalic = false;
		isUnderscore = false;
		if ( editor.pos < 2 ) {
			return;
		}
		string tmp = this.currentNotes.Substring( 0, editor.pos );
		if ( tmp.LastIndexOf( "[+" ) > tmp.LastIndexOf( "+]" ) ) {
			isBold = true;
		}
		if ( tmp.LastIndexOf( "[=" ) > tmp.LastIndexOf( "=]" ) ) {
			isItalic = true;
		}
		if ( tmp.LastIndexOf( "[_" ) > tmp.LastIndexOf( "_]" ) ) {
			isUnderscore = true;
		}
	}

	void Update () {
		// Nothing is colored until SetupNoteEditor has found all three buttons.
		if ( ( boldButton == null ) || ( italicButton == null ) || ( underscoreButton == null ) ) {
			return;
		}
		if ( boldButton != null ) {
			if ( isBold && boldButton.style.color != "##E96043" ) {
				// An active style gets the accent color on the button, its first child and its
				// border; an inactive one gets black text with a grey-blue child and border.
				boldButton.style.color = "#E96043";
				boldButton.firstChild.style.color = "#E96043";
				boldButton.style.borderColor = "#E96043";
			} else if ( ( !isBold ) && ( boldButton.style.color != "#000000" ) ) {
				boldButton.style.color = "#000000";
				boldButton.firstChild.style.color = "#9CB7C2";
				boldButton.style.borderColor = "#9CB7C2";
			}
		}
		if ( italicButton != null ) {
			if ( isItalic && italicButton.style.color != "#E96043" ) {
				italicButton.style.color = "#E96043";
				italicButton.firstChild.style.color = "#E96043";
				italicButton.style.borderColor = "#E96043";
			} else if ( ( !isItalic ) && ( italicButton.style.color != "#000000" ) ) {
				italicButton.style.color = "#000000";
				italicButton.firstChild.style.color = "#9CB7C2";
				italicButton.style.borderColor = "#9CB7C2";
			}
		}
		if ( underscoreButton != null ) {
			if ( isUnderscore && underscoreButton.style.color != "#E96043" ) {
				underscoreButton.style.color = "#E96043";
				underscoreButton.firstChild.style.color = "#E96043";
				underscoreButton.style.borderColor = "#E96043";
			} else if ( ( !isUnderscore ) && ( underscoreButton.style.color != "#000000" ) ) {
				underscoreButton.style.color = "#000000";
				underscoreButton.firstChild.style.color = "#9CB7C2";
				underscoreButton.style.borderColor = "#9CB7C2";
			}
		}
	}

	// Converts the UI dependant string into an html friendly string
	private string UINotesToHtml ( string edited ) {
		// Escaping runs before any tags are inserted, so the <br/> and style tags added below are
		// left as written. Newlines become <br/>, which HtmlNotesToUINotes maps back.
		string rtrn = Text.Escape( edited );
		rtrn = rtrn.Replace( "\n", "<br/>" );
		// Balancing runs while the markers are still plain text, so each opener has a closer and
		// nesting is proper before they become tags.
		rtrn = BalanceTags( rtrn );
		rtrn = rtrn.Replace( "[=", "<i>" ).Replace( "=]", "</i>" );
		rtrn = rtrn.Replace( "[+", "<b>" ).Replace( "+]", "</b>" );
		rtrn = rtrn.Replace( "[_", "<u>" ).Replace( "_]", "</u>" );
		return rtrn;
	}

	// Makes sure that all opened tags are closed
	private string BalanceTags ( string text ) {
		// Flags track which styles are open while scanning marker pairs; the first test is a cheap
		// filter for characters that can start a marker.
		bool bold = false;
		bool italic = false;
		bool underscore = false;
		int i = 0;
		while ( i < text.Length - 1 ) {
			if ( ( text[ i ] == '[' ) || ( text[ i + 1 ] == ']' ) ) {
				if ( ( text[ i ] == '[' ) && ( text[ i + 1 ] == '+' ) ) {
					// An opener for a style that is already open is deleted, and i stays put to
					// recheck the shifted text.
					if ( bold ) {
						// Problem
						if ( i + 2 < text.Length ) {
							text = text.Substring( 0, i ) + text.Substring( i + 2 );
						} else {
							text = text.Substring( 0, i );
						}
					} else {
						// update tags
						bold = true;
						i += 2;
					}
				} else if ( ( text[ i ] == '[' ) && ( text[ i + 1 ] == '=' ) ) {
					if ( italic ) {
						// Problem
						if ( i + 2 < text.Length ) {
							text = text.Substring( 0, i ) + text.Substring( i + 2 );
						} else {
							text = text.Substring( 0, i );
						}
					} else {
						// update tags
						italic = true;
						i += 2;
					}
				} else if ( ( text[ i ] == '[' ) && ( text[ i + 1 ] == '_' ) ) {
					if ( underscore ) {
						// Problem
						if ( i + 2 < text.Length ) {
							text = text.Substring( 0, i ) + text.Substring( i + 2 );
						} else {
							text = text.Substring( 0, i );
						}
					} else {
						// update tags
						underscore = true;
						i += 2;
					}
				} else if ( ( text[ i ] == '+' ) && ( text[ i + 1 ] == ']' ) ) {
					// Closing a style that has later-opened styles still open closes those first
					// and reopens them afterward. "[+a[=b+]c=]" becomes "[+a[=b=]+][=c=]", which
					// nests properly.
					string beforeTmp = text.Substring( 0, i );
					if ( bold ) {
						if ( italic && ( beforeTmp.LastIndexOf( "[=" ) > beforeTmp.LastIndexOf( "[+" ) ) && underscore && ( beforeTmp.LastIndexOf( "[_" ) > beforeTmp.LastIndexOf( "[+" ) ) ) {
							if ( i + 2 < text.Length ) {
								// With both other styles opened after bold, the one opened last
								// closes first and reopens last, keeping their original order.
								if ( ( beforeTmp.LastIndexOf( "[=" ) ) > ( beforeTmp.LastIndexOf( "[_" ) ) ) {
									text = text.Substring( 0, i ) + "=]_]+][_[=" + text.Substring( i + 2 );
								} else {
									text = text.Substring( 0, i ) + "_]=]+][=[_" + text.Substring( i + 2 );
								}
							} else {
								if ( ( beforeTmp.LastIndexOf( "[=" ) ) > ( beforeTmp.LastIndexOf( "[_" ) ) ) {
									text = text.Substring( 0, i ) + "=]_]+][_[=";
								} else {
									text = text.Substring( 0, i ) + "_]=]+][=[_";
								}
							}
							i += 9; // Update tags
						} else if ( italic && ( beforeTmp.LastIndexOf( "[=" ) > beforeTmp.LastIndexOf( "[+" ) ) ) {
							if ( i + 2 < text.Length ) {
								text = text.Substring( 0, i ) + "=]+][=" + text.Substring( i + 2 );
							} else {
								text = text.Substring( 0, i ) + "=]+][=";
							}
							i += 6; // Update tags
						} else if ( underscore && ( beforeTmp.LastIndexOf( "[_" ) > beforeTmp.LastIndexOf( "[+" ) ) ) {
							if ( i + 2 < text.Length ) {
								text = text.Substring( 0, i ) + "_]+][_" + text.Substring( i + 2 );
							} else {
								text = text.Substring( 0, i ) + "_]+][_";
							}
							i += 6; // Update tags
						} else {
							// update tags
							i += 2;
						}
						bold = false;
					} else {
						// A closer for a style that isn't open is deleted; continue skips
						// advancing so the character now at i is checked.
						if ( i + 2 < text.Length ) {
							text = text.Substring( 0, i ) + text.Substring( i + 2 );
						} else {
							text = text.Substring( 0, i );
						}
						continue;
					}
				} else if ( ( text[ i ] == '=' ) && ( text[ i + 1 ] == ']' ) ) {
					string beforeTmp = text.Substring( 0, i );
					if ( italic ) {
						if ( bold && ( beforeTmp.LastIndexOf( "[+" ) > beforeTmp.LastIndexOf( "[=" ) ) && underscore && ( beforeTmp.LastIndexOf( "[_" ) > beforeTmp.LastIndexOf( "[=" ) ) ) {
							if ( i + 2 < text.Length ) {
								if ( ( beforeTmp.LastIndexOf( "[+" ) ) > ( beforeTmp.LastIndexOf( "[_" ) ) ) {
									text = text.Substring( 0, i ) + "+]_]=][_[+" + text.Substring( i + 2 );
								} else {
									text = text.Substring( 0, i ) + "_]+]=][+[_" + text.Substring( i + 2 );
								}
							} else {
								if ( ( beforeTmp.LastIndexOf( "[+" ) ) > ( beforeTmp.LastIndexOf( "[_" ) ) ) {
									text = text.Substring( 0, i ) + "+]_]=][_[+";
								} else {
									text = text.Substring( 0, i ) + "_]+]=][+[_";
								}
							}
							i += 9; // Update tags
						} else if ( bold && ( beforeTmp.LastIndexOf( "[+" ) > beforeTmp.LastIndexOf( "[=" ) ) ) {
							if ( i + 2 < text.Length ) {
								text = text.Substring( 0, i ) + "+]=][+" + text.Substring( i + 2 );
							} else {
								text = text.Substring( 0, i ) + "+]=][+";
							}
							i += 6; // Update tags
						} else if ( underscore && ( beforeTmp.LastIndexOf( "[_" ) > beforeTmp.LastIndexOf( "[=" ) ) ) {
							if ( i + 2 < text.Length ) {
								text = text.Substring( 0, i ) + "_]=][_" + text.Substring( i + 2 );
							} else {
								text = text.Substring( 0, i ) + "_]=][_";
							}
							i += 6; // Update tags
						} else {
							// update tags
							i += 2;
						}
						italic = false;
					} else {
						if ( i + 2 < text.Length ) {
							text = text.Substring( 0, i ) + text.Substring( i + 2 );
						} else {
							text = text.Substring( 0, i );
						}
						continue;
					}
				} else if ( ( text[ i ] == '_' ) && ( text[ i + 1 ] == ']' ) ) {
					string beforeTmp = text.Substring( 0, i );
					if ( underscore ) {
						if ( bold && ( beforeTmp.LastIndexOf( "[+" ) > beforeTmp.LastIndexOf( "[_" ) ) && italic && ( beforeTmp.LastIndexOf( "[=" ) > beforeTmp.LastIndexOf( "[_" ) ) ) {
							if ( i + 2 < text.Length ) {
								if ( ( beforeTmp.LastIndexOf( "[+" ) ) > ( beforeTmp.LastIndexOf( "[=" ) ) ) {
									text = text.Substring( 0, i ) + "+]=]_][=[+" + text.Substring( i + 2 );
								} else {
									text = text.Substring( 0, i ) + "=]+]_][+[=" + text.Substring( i + 2 );
								}
							} else {
								if ( ( beforeTmp.LastIndexOf( "[+" ) ) > ( beforeTmp.LastIndexOf( "[=" ) ) ) {
									text = text.Substring( 0, i ) + "+]=]_][=[+";
								} else {
									text = text.Substring( 0, i ) + "=]+]_][+[=";
								}
							}
							i += 9; // Update tags
						} else if ( bold && ( beforeTmp.LastIndexOf( "[+" ) > beforeTmp.LastIndexOf( "[_" ) ) ) {
							if ( i + 2 < text.Length ) {
								text = text.Substring( 0, i ) + "+]_][+" + text.Substring( i + 2 );
							} else {
								text = text.Substring( 0, i ) + "+]_][+";
							}
							i += 6; // Update tags
						} else if ( italic && ( beforeTmp.LastIndexOf( "[=" ) > beforeTmp.LastIndexOf( "[_" ) ) ) {
							if ( i + 2 < text.Length ) {
								text = text.Substring( 0, i ) + "=]_][=" + text.Substring( i + 2 );
							} else {
								text = text.Substring( 0, i ) + "=]_][=";
							}
							i += 6; // Update tags
						} else {
							// update tags
							i += 2;
						}
						underscore = false;
					} else {
						if ( i + 2 < text.Length ) {
							text = text.Substring( 0, i ) + text.Substring( i + 2 );
						} else {
							text = text.Substring( 0, i );
						}
						continue;
					}
				} else {
					++i;
				}
			} else {
				++i;
			}
		}

		// Styles still open at the end are closed innermost first: a style is closed only when no
		// other open style was opened after it. "[+a[=b" becomes "[+a[=b=]+]".
		while ( true ) {
			if ( ( !bold ) && ( !italic ) && ( !underscore ) ) {
				break;
			}
			if ( bold && !( ( italic && ( text.LastIndexOf( "[=" ) > text.LastIndexOf( "[+" ) ) ) || ( underscore && ( text.LastIndexOf( "[_" ) > text.LastIndexOf( "[+" ) ) ) ) ) {
				text += "+]";
				bold = false;
				continue;
			}
			if ( italic && !( ( bold && ( text.LastIndexOf( "[+" ) > text.LastIndexOf( "[=" ) ) ) || ( underscore && ( text.LastIndexOf( "[_" ) > text.LastIndexOf( "[=" ) ) ) ) ) {
				text += "=]";
				italic = false;
				continue;
			}
			if ( underscore && !( ( bold && ( text.LastIndexOf( "[+" ) > text.LastIndexOf( "[_" ) ) ) || ( italic && ( text.LastIndexOf( "[=" ) > text.LastIndexOf( "[_" ) ) ) ) ) {
				text += "_]";
				underscore = false;
				continue;
			}
		}

		return text;
	}




	// Converts from the html friendly string into the UI dependant string
	private string HtmlNotesToUINotes ( string edited ) {
		// Tags become markers and <br/> becomes a temporary token; PowerUI then parses the result
		// through myElement, and textContent yields plain text with entities decoded, after which
		// the token becomes a newline. Only the exact forms "<br/>", "<i>", "<b>" and "<u>" and
		// their closing tags are mapped.
		string tmp = edited;
		tmp = tmp.Replace( "<br/>", "[myIntBr]" );
		tmp = tmp.Replace( "<i>", "[=" ).Replace( "</i>", "=]" );
		tmp = tmp.Replace( "<b>", "[+" ).Replace( "</b>", "+]" );
		tmp = tmp.Replace( "<u>", "[_" ).Replace( "</u>", "_]" );
		myElement.innerHTML = tmp;
		tmp = myElement.textContent;
		tmp = tmp.Replace( "[myIntBr]", "\n" );
		return tmp;
	}

}
