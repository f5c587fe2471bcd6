using System;
using Infragistics.WebUI.WebControls;
using System.ComponentModel;
using Infragistics.WebUI.WebSpellChecker;

namespace Infragistics.WebUI.WebSpellChecker
{
	/// <summary>
	/// Contains all "onclient" events available for the WebSpellChecker
	/// </summary>
	public class WebSpellCheckerClientEvents : Infragistics.WebUI.WebControls.SmartClientEvents
	{
        /// <summary>
		/// Instantiates an instance of the <see cref="WebSpellCheckerClientEvents"/>.
		/// </summary>
		/// <param name="owner">The IAppearanceHolder object that owns the property.</param>
		/// <param name="trackViewState">Indicates whether view state changes are tracked.</param>
		internal WebSpellCheckerClientEvents(object owner, bool trackViewState) : base(owner, trackViewState){}

		/// <summary>
		/// This event is raised after the text in the source element has been compared to the spelling dictionary.
		/// </summary>
		/// <REMARKS>
		/// <BR/>
		/// Topic = WebSpellChecker.Properties.Design.GetText&nbsp;Event<BR/>
		/// <P>
		/// Exposed in the UltraWebSpellChecker in ASP.NET, this event is raised after the text in the source element has been compared to the spelling dictionary.</P>
		/// </REMARKS>
		[System.ComponentModel.DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("oWebSpellChecker, oEvent, uncheckedText")]
		[System.ComponentModel.Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.NotifyParentProperty(true)]
		[LocalizedDescription("LD_WebSpellCheckerClientEvents_P_GetText")]
		public System.String GetText
		{
			// Returns the empty string when no handler has been assigned, never null, so callers
			// can test for an unset event with a length check.
			get
			{
				// Index 0 must stay paired with "GetText" in clientNames; reordering that array
				// silently swaps which client handler each property reads and writes.
				return GetValue(clientNames[0], string.Empty);
			}
			set
			{
				// Writes under the same key the getter reads, so the value persists through the
				// base class store; a null or empty value is passed through unchanged.
				SetValue(clientNames[0], value);
			}
		}
		/// <summary>
		/// This event is raised after the text in the source element has been compared to the spelling dictionary.
		/// </summary>
		/// <REMARKS>
		/// <BR/>
		/// Topic = WebSpellChecker.Properties.Design.SetText&nbsp;Event<BR/>
		/// <P>
		/// Exposed in the UltraWebSpellChecker in ASP.NET, this event is raised after the text in the source element has been compared to the spelling dictionary.</P>
		/// </REMARKS>
		[System.ComponentModel.DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("oWebSpellChecker, oEvent, checkedText ")]
		[System.ComponentModel.Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.NotifyParentProperty(true)]
		[LocalizedDescription("LD_WebSpellCheckerClientEvents_P_SetText")]
		public System.String SetText
		{
			// Reads from the same store as the other events; only the key name distinguishes them.
			get
			{
				// Uses index 1, which must match "SetText" in clientNames; the getter and setter
				// of one property must always share an index.
				return GetValue(clientNames[1], string.Empty);
			}
			set
			{
				SetValue(clientNames[1], value);
			}
		}
		/// <summary>
		/// This event is absorbed, and process the spelling check.
		/// </summary>
		/// <REMARKS>
		/// <BR/>
		/// Topic = WebSpellChecker.Properties.Design.SpellCheckComplete&nbsp;Event<BR/>
		/// <P>
		///Exposed in the UltraWebSpellChecker in ASP.NET, this event is absorbed, and process the spelling check.</P>
		/// </REMARKS>
		[System.ComponentModel.DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("oWebSpellChecker, oEvent, uncheckedText, checkedText")]
		[System.ComponentModel.Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.NotifyParentProperty(true)]
		[LocalizedDescription("LD_WebSpellCheckerClientEvents_P_SpellCheckComplete")]
		public System.String SpellCheckComplete
		{
			get
			{
				// Index 2 must match "SpellCheckComplete"; an unset handler comes back as an empty
				// string, matching the DefaultValue of "", so the designer does not persist it.
				return GetValue(clientNames[2], string.Empty);
			}
			set
			{
				SetValue(clientNames[2], value);
			}
		}
		/// <summary>
		/// This event is raised after a word that failed the spelling check has been corrected.
		/// Access the elements SpellCheckedText, UncheckedText and NumberOfReplacedWords
		/// of the _sEvent object model to use this client event.
		/// </summary>
		/// <REMARKS>
		/// <BR/>
		/// Topic = WebSpellChecker.Properties.Design.WordCorrected&nbsp;Event<BR/>
		/// <P>
		/// Exposed in the UltraWebSpellChecker in ASP.NET, this event is raised after a word that failed the spelling check has been corrected. 
		/// Access the elements SpellCheckedText, UncheckedText and NumberOfReplacedWords
		/// of the _sEvent object model to use this client event.</P>
		/// </REMARKS>
		[System.ComponentModel.DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("oWebSpellChecker, oEvent, uncheckedWord, checkedWord")]
		[System.ComponentModel.Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.NotifyParentProperty(true)]
		[LocalizedDescription("LD_WebSpellCheckerClientEvents_P_WordCorrected")]
		public System.String WordCorrected
		{
			get
			{
				// Index 3 must match "WordCorrected"; adding a new event means appending a name to
				// clientNames and using the next index, not inserting one in the middle.
				return GetValue(clientNames[3], string.Empty);
			}
			set
			{
				SetValue(clientNames[3], value);
			}
		}
		/// <summary>
		/// This event is raised before the spelling check begins.
		/// </summary>
		/// <REMARKS>
		/// <BR/>
		/// Topic = WebSpellChecker.Properties.Design.BeforeSpellCheckBegins&nbsp;Event<BR/>
		/// <P>
		/// Exposed in the UltraWebSpellChecker in ASP.NET, this event is raised before the spelling check begins.</P>
		/// </REMARKS>
		[System.ComponentModel.DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("oWebSpellChecker, oEvent, uncheckedText")]
		[System.ComponentModel.Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.NotifyParentProperty(true)]
		[LocalizedDescription("LD_WebSpellCheckerClientEvents_P_BeforeSpellCheckBegins")]
		public System.String BeforeSpellCheckBegins
		{
			get
			{
				// Index 4 is the last entry in clientNames; an index past the end of the array
				// would throw IndexOutOfRangeException on every read.
				return GetValue(clientNames[4], string.Empty);
			}
			set
			{
				// As with the other setters, the stored string is the name of a browser script
				// function, not script code, and is kept in the page state between requests.
				SetValue(clientNames[4], value);
			}
		}
		/// <SUMMARY>
		/// Returns a string array of the client event method key names.
		///</SUMMARY>
		protected override string[] GetClientEventNameList() 
		{
			// The same array instance is returned, not a copy, so a caller that writes into it
			// changes the keys every property reads and writes for the life of the process.
			return clientNames;
		}
		/// <SUMMARY>
		/// Static string array containing the names of the client events for the control.
		///</SUMMARY>
		static readonly private string[] clientNames = new string[] {
																		"GetText",
																		"SetText",
																		"SpellCheckComplete",
																		"WordCorrected",
																		"BeforeSpellCheckBegins"
																	};
	}
}
