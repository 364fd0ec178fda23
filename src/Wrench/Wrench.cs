using System;


using UnityEngine;
using Nitro;



namespace Wrench{
	/// <summary>
	/// A delegate for log events.
	/// </summary>
	/// <param name="text">The logged text.</param>
	public delegate void OnLogEvent(string text);
	
	/// <summary>
	/// Called when language changes.
	/// </summary>
	/// <param name="code">The language that was set.</param>
	public delegate void LanguageChange(string code);
	
	
	/// <summary>
	/// Called when the text context needs to be rebuilt.
	/// </summary>
	public delegate void TextModifierChange();
	
	/// <summary>
	/// A callback for user defined variables. 
	/// Callback should simply return a string!
	/// For example, return a player's name.
	/// </summary>
	public delegate string OnVariableFind(string code);
	
	/// <summary>
	/// When a variable changes. For example, player name changed.
	/// </summary>
	public delegate void OnVariableChange(string code);
	
	/// <summary>
	/// How whitespace should be treated.
	/// </summary>
	public enum WhitespaceMode
	{
		/// <summary>
		/// Normal whitespace sequences will be preserved.
		/// </summary>
		Preserve,
		/// <summary>
		/// Tabs (indent) and newlines will be removed when inside tags.
		/// </summary>
		Normal
	}
	
	
	/// <summary>
	/// Fired when a grouping is found. Use customGroupingResolve.
	/// </summary>
	/// <param name="pieces">The arguments the user provided.</param>
	/// <param name="fullText">The text which caused this group to be resolved.</param>
	/// <returns>The text to use as the return value.</returns>
	public delegate string GroupResolve(string[] pieces,string fullText);
	
	/// <summary>
	/// Language genders!
	/// For example, boy or girl.
	/// </summary>
	public enum Gender{
		Boy,
		Girl,
		/// <summary>
		/// Language which has two genders is labelled as "either" (German for example).
		/// </summary>
		Either
	}
	
	
	/// <summary>
	/// A ML text element, like n or color. Must support an add from <code>TextDocument</code>.
	/// </summary>
	public interface MLTextElement{
		
		/// <summary>
		/// Outputs this element if it is empty. It doesn't do send back to the parent or anything, 
		/// just finalise itself if it hasn't got any children.
		/// lastOne tells you whether or not it's the last.
		/// </summary>
		void DoneWord(bool lastOne);
		
		/// <summary>
		/// Character callbacks.
		/// </summary>
		void AddCharacter(char character);
		
	}
	
	/// <summary>
	/// A ml variable interface.
	/// </summary>
	public interface MLVariableElement{
		
		/// <summary>
		/// Finds an argument on this variable. The id is 0 based, so if you pass i(first,second),
		/// <code>GetArgument(0)</code> returns 'first'.
		/// </summary>
		string GetArgument(int id);
		
		/// <summary>
		/// Once we hit the closing bracket, it should output itself.  
		/// For example, custom html elements could determine how to create themselves based on their arguments.
		/// </summary>
		void LoadNow(bool innerElement);
		
		/// <summary>
		/// Give it a name.
		/// </summary>
		void SetVariableName(string name);
		
		/// <summary>
		/// Note that empty brackets are still considered a single empty argument.
		/// </summary>
		void SetArguments(string[] arguments);
		
	}
	
}
namespace Nitro{
	/// <summary>
	/// A type of <see cref="Nitro.Handler"/>. Those that are primarily used by the
	/// lexer.
	/// </summary>
	public enum Handler{
		/// <summary>
		/// Lexer handler kinds. They are implicitly numbered from 0, so Stop is the default value.
		/// </summary>
		Stop,
		Brackets,
		String,
		Type,
		Operator,
		Number,
		Variable,
		Property
	}
	
	
	/// <summary>
	/// The result of adding a symbol to the current handler.
	/// </summary>
	public enum AddResult{
		/// <summary>
		/// Ok is 0, so an unset AddResult reads as Ok.
		/// </summary>
		Ok,
		Stop
	}
	
	/// <summary>
	/// Represents a variable type. Useful when resolving parameters from NitroFunction objects.
	/// </summary>
	public enum VariableType{
		
		/// <summary>
		/// The var is a local.
		/// </summary>
		Local,
		/// <summary>
		/// The var is a global.
		/// </summary>
		Global,
		/// <summary>
		/// The var is a field.
		/// </summary>
		Field,
		/// <summary>
		/// The var is a parameter.
		/// </summary>
		Parameter,
		/// <summary>
		/// The var may be any of the others.
		/// </summary>
		Any
	}
	
	/// <summary>
	/// A delegate for aotFileEvent.
	/// </summary>
	public delegate void AotFileEvent(string path);
	
	/// <summary>
	/// Both methods write into the NitroIL they are given.
	/// </summary>
	internal interface ISettable{
		void OutputSet(NitroIL into);
		void OutputTarget(NitroIL into);
	}
	
}
namespace UnityHttp{
	
	using PowerUI;
	using Nitro;
	/// <summary>
	/// A delegate for http events.
	/// </summary>
	/// <param name="request">The http request.</param>
	public delegate void OnHttpEvent(HttpRequest request);
	
}

namespace PowerUI.Css{

	using PowerUI;
	/// <summary>
	/// CSS selector types. Includes ID, Tag and Class.
	/// </summary>
	public enum SelectorType{
		/// <summary>
		/// ID is pinned to 0; Tag and Class follow as 1 and 2.
		/// </summary>
		ID=0,
		Tag,
		Class,
	}

	/// <summary>
	/// Fast = Cut off when they overflow.
	/// Clip = Create a render texture and use PURE clipping.  Requires pro for device and webglsupport for WebGL.
	/// </summary>
	public enum TextClipType{
		Fast,
		Clip
	}

	/// <summary>
	/// The type of text line to use.
	/// </summary>
	public enum TextLineType{
		None,
		Overline,
		Underline,
		StrikeThrough
	}

	/// <summary>
	/// Values 0 to 3 run clockwise from top left, so they can index a four-element corner array.
	/// </summary>
	public enum RoundCornerPosition {
		TopLeft = 0,
		TopRight = 1,
		BottomRight = 2,
		BottomLeft = 3,
	}

	/// <summary>
	/// Css value types enumeration.
	/// </summary>
	public enum ValueType{
		// Note: these numbers are given the exact same values 
		// as the rendering engine.
		Pixels = 0,
		Percentage,
		Text,
		Color,
		Rectangle,
		Point,
		Boolean,
		Radians,
		Null,
		Degrees,
		Single,
		Inherit,
		Calc,
		
		/// <summary>
		/// Numbering counts up from Pixels 0 to Calc 12, so Em is 13 and Mixed 14. Inserting or
		/// reordering members shifts every later value away from what the rendering engine expects.
		/// </summary>
		Em,
		
		// For internal usage only:
		Mixed
	}

	/// <summary>
	/// Values: Relative, Fixed or Absolute
	/// </summary>
	public enum PositionType{
		Relative,
		Fixed,
		Absolute
	}


	/// <summary>
	/// Display values: none, block, inline and inline-block, table-cell
	/// </summary>
	public enum DisplayType{
		/// <summary>
		/// None is 0, so an unset DisplayType field reads as None.
		/// </summary>
		None,
		Block,
		Inline,
		InlineBlock,
		TableCell
		//TableCell is the only table type which should exist in a flow.
		//The other non-floating cell is intrinsically a block.
	}

	/// <summary>
	/// Overflow values: hidden, visible, auto and scroll.
	/// </summary>
	public enum OverflowType{
		/// <summary>
		/// Hidden is 0, so an unset OverflowType field reads as Hidden.
		/// </summary>
		Hidden,
		Visible,
		Auto,
		Scroll
	}

	/// <summary>
	/// Visibility values: hidden and visible.
	/// </summary>
	public enum VisibilityType{
		/// <summary>
		/// Hidden is 0, so an unset VisibilityType field reads as Hidden.
		/// </summary>
		Hidden,
		Visible
	}

	/// <summary>
	/// Float values: None, Left and Right.
	/// </summary>
	public enum FloatType{
		None,
		Left,
		Right
	}

	/// <summary>
	/// Vertical align values: Top, Bottom and Middle
	/// Publically, Baseline means Middle.
	/// </summary>
	public enum VerticalAlignType{
		/// <summary>
		/// Top is 0 and Middle is 2.
		/// </summary>
		Top,
		Bottom,
		Middle
	}


	/// <summary>
	/// Horizontal align values: Left, Right, Center or Justify.
	/// </summary>
	public enum HorizontalAlignType{
		/// <summary>
		/// End, Auto and Start come after Justify as 4, 5 and 6, which leaves the first four values
		/// unchanged.
		/// </summary>
		Left,
		Right,
		Center,
		Justify,
		End,
		Auto,
		Start
	}
	/// <summary>
	/// Direction values: RTL and LTR.
	/// </summary>
	public enum DirectionType{
		/// <summary>
		/// RTL is 0, so an unset DirectionType field reads as RTL.
		/// </summary>
		RTL,
		LTR
	}

	/// <summary>
	/// An enumeration of CSS white-space types.
	/// </summary>
	public enum WhiteSpaceType{
		Normal,
		NoWrap
	}

	/// <summary>
	/// Values: Solid or Dashed
	/// </summary>
	public enum BorderStyle{
		Solid,
		Dashed
	}
}
namespace AnimationOrTween{
	/// <summary>
	/// Reverse vs forward animation.
	/// </summary>
	public enum Direction{
		/// <summary>
		/// The values are -1, 0 and 1, so casting to int gives a sign.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
	
	/// <summary>
	/// Whether a collider should be disabled when the tween has finished playing in reverse (or is no longer active).
	/// </summary>
	public enum DisableCondition{
		/// <summary>
		/// These use the same -1, 0 and 1 values as Direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
	
	/// <summary>
	/// What to do if the tween is disabled when the trigger condition happens.
	/// </summary>
	public enum EnableCondition{
		/// <summary>
		/// The values are pinned to 0 and 1.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
	
	/// <summary>
	/// What triggers the tween.
	/// </summary>
	public enum Trigger{
		/// <summary>
		/// Implicitly numbered from 0, so OnClick is the default trigger.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}

namespace PowerUI{
	
	using PowerUI;
	using PowerUI.Css;
	
	/// <summary>
	/// A delegate for on size change events.
	/// </summary>
	public delegate void OnSizeChange();
	
	/// <summary>
	/// A delegate for completion of a UI animation object.
	/// </summary>
	/// <param name="animation">The animation that completed.</param>
	public delegate void AnimationCompleted(UIAnimation animation);
	
	/// <summary>
	/// A delegate for event handlers.
	/// </summary>
	/// <param name="uiEvent">The UI event.</param>
	public delegate void EventHandler(UIEvent uiEvent);
	
	/// <summary>
	/// A delegate for the image ready state. Returns an ImagePackage!
	/// </summary>
	/// <param name="package">The package of the loaded image.</param>
	public delegate void OnImageReady(ImagePackage package);
	
	/// <summary>
	/// A delegate for the text ready state.
	/// </summary>
	/// <param name="package">The package of the loaded html.</param>
	public delegate void OnTextReady(TextPackage package);
	
	
	/// <summary>
	/// Layout progress on an item in a browser file.
	/// </summary>
	/// <param name="frameID">The frame the progress was made on.</param>
	/// <param name="instance">The instance of a running SPA.</param>
	public delegate void OnSPAProgress(int frameID,SPAInstance instance);
	
	/// <summary>
	/// The input type enumeration for suggestions.
	/// </summary>
	public enum InputType{
		/// <summary>
		/// A textbox.
		/// </summary>
		Text,
		/// <summary>
		/// A radio button.
		/// </summary>
		Radio,
		/// <summary>
		/// A checkbox.
		/// </summary>
		Checkbox,
		/// <summary>
		/// A scroll bar.
		/// </summary>
		VScroll,
		/// <summary>
		/// A horizontal scroll bar.
		/// </summary>
		HScroll,
		/// <summary>
		/// A submit button.
		/// </summary>
		Submit,
		/// <summary>
		/// A generic button.
		/// </summary>
		Button,
		/// <summary>
		/// A hidden element.
		/// </summary>
		Hidden
	}

	/// <summary>
	/// UITimer delegate for callbacks.
	/// </summary>
	public delegate void OnUITimer();
	
	/// <summary>
	/// Physics is 0, so an unset InputMode field reads as Physics.
	/// </summary>
	public enum InputMode{
		Physics,
		Screen,
		None,
	}
	
	public delegate bool InputEvent(UIEvent e);
	
	/// <summary>
	/// A mouse > document relationship.
	/// </summary>
	public enum MouseOverState{
		/// <summary>
		/// The mouse is over the document.
		/// </summary>
		Over,
		/// <summary>
		/// The mouse is not over the document.
		/// </summary>
		Out,
		/// <summary>
		/// The mouse is over this document but it has already had this event processed 
		/// (e.g. it's because of another mouse move event).
		/// </summary>
		OverConsumed
	}

	/// <summary>
	/// The document title resolved.
	/// </summary>
	public delegate void TitleChange(Document document);
	
	/// <summary>
	/// Perspective is 0, so an unset CameraMode field reads as Perspective.
	/// </summary>
	public enum CameraMode{
		Perspective,
		Orthographic
	}
	
	/// <summary>
	/// A world ui document has expired (it went off screen).
	/// Handle this event to render it again when it's back in 
	/// view and have that view be updated server side.
	/// </summary>
	public delegate bool WorldUIExpiryEvent(WorldUI ui);
	
	/// <summary>
	/// A new camera was created.
	/// </summary>
	public delegate void CameraCreated(Camera camera);
	
	
	/// <summary>
	/// Event error callback. Note that the <code>document</code> might not always be available!
	/// </summary>
	public delegate void ErrorHandler(ErrorInfo error,Document document);
	
	/// <summary>
	/// Error handlers for not found and elemental exceptions.
	/// </summary>
	public static class ErrorHandlers{
		
		/// <summary>
		/// Called when an HTTP 404 is received.
		/// </summary>
		public static ErrorHandler PageNotFound;
		
	}
	
	/// <summary>
	/// This callback should solve the given hit as the mouse position and return true. 
	/// It should return false otherwise. CSS pos 3d version.
	/// </summary>
	public delegate bool MousePositionResolver3D(out RaycastHit hit,UIEvent uiEvent);
	
	/// <summary>
	/// CSS pos 2d version.
	/// </summary>
	public delegate void MousePositionResolver2D();
	
}
