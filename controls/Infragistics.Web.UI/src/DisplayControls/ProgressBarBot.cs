/*
 * Server-side bot for WebProgressBar that prepares what the browser-side widget receives. It names
 * the client type on the script descriptor, registers the animation and progress bar scripts and
 * supplies the styling roles. It also writes the bar's height, width and a serialized token table
 * as client-only properties. The token table is built once per bot in the constructor and
 * serialized on each SaveClientProperties call, through a serializer that all bots share.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Web;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using AppStyling = Infragistics.Web.UI.Framework.AppStyling;
using System.Web.Script.Serialization;

namespace Infragistics.Web.UI.DisplayControls
{
    /// <summary>
    /// Bot for the <see cref="WebProgressBar"/> control.
    /// </summary>
    public class ProgressBarBot : RunBot
    {
        #region Private Variables

        /// <summary>
        /// Six slots, one per label token; each holds a two-key dictionary, so the JSON serializer
        /// emits it as an object with key and value members.
        /// </summary>
        private ListDictionary[] _tokens = new ListDictionary[6];
        private WebProgressBar _progressBar;
        /// <summary>
        /// Static, so a single serializer instance is shared by every ProgressBarBot instead of one
        /// per control.
        /// </summary>
        private static JavaScriptSerializer _jsSerializer;

        #endregion // Private Variables

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="iControlMain"></param>
        public ProgressBarBot(IControlMain iControlMain)
            : base(iControlMain)
        {
            // Kept as the typed control so SaveClientProperties can read its Height and Width.
            _progressBar = iControlMain as WebProgressBar;

            // Each key wraps a localized token name in braces, and each value is the positional
            // placeholder {n} whose n equals the slot index, so slot 0 pairs with {0} and slot 5
            // with {5}.
            this._tokens[0] = new ListDictionary();
            this._tokens[0].Add("key", "{" + SR.GetString("LD_ProgressValue") + "}");
            this._tokens[0].Add("value", "{0}");

            this._tokens[1] = new ListDictionary();
            this._tokens[1].Add("key", "{" + SR.GetString("LD_PercentProgress") + "}");
            this._tokens[1].Add("value", "{1}");

            this._tokens[2] = new ListDictionary();
            this._tokens[2].Add("key", "{" + SR.GetString("LD_RemainingProgress") + "}");
            this._tokens[2].Add("value", "{2}");

            this._tokens[3] = new ListDictionary();
            this._tokens[3].Add("key", "{" + SR.GetString("LD_PercentageRemaining") + "}");
            this._tokens[3].Add("value", "{3}");

            this._tokens[4] = new ListDictionary();
            this._tokens[4].Add("key", "{" + SR.GetString("LD_Min") + "}");
            this._tokens[4].Add("value", "{4}");

            this._tokens[5] = new ListDictionary();
            this._tokens[5].Add("key", "{" + SR.GetString("LD_Max") + "}");
            this._tokens[5].Add("value", "{5}");
        }

        #endregion // Constructor

        #region Internal Properties

        internal static JavaScriptSerializer JavaScriptSerializer
        {
            get
            {
                // Created on first access while the field is still null, then reused by later
                // calls.
                if (_jsSerializer == null)
                {
                    _jsSerializer = new JavaScriptSerializer();
                }
                return _jsSerializer;
            }
        }

        #endregion Internal Properties

        #region Protected / Public Methods

        /// <summary> 
        /// When implemented by an inheriting class, lets that class specify its client behaviors.
        /// </summary> 
        /// <param name="descriptor">A ScriptBehaviorDescriptor instance, which will be initialized by a ScriptControl descendant.</param> 
        protected internal override void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor)
        {
            // Name and Type are assigned after the base call, so these are the values this method
            // leaves on the descriptor: the control's server ID and the client class name.
            base.PopulateScriptDescriptor(descriptor);

            descriptor.Name = Control.ID;
            descriptor.Type = "Infragistics.Web.UI.WebProgressBar";
        }

        /// <summary>
        /// Override this method to make your scripts available to the client. The script paths added here will be written
        /// in the RenderControl method.
        /// </summary>
        /// <param name="scriptReferences"></param>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            // shared animation scripts
            scriptReferences.Add(this.ResolveScriptReference("Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igAnimation.js"));

            // progress bar
            scriptReferences.Add(this.ResolveScriptReference("Infragistics.Web.UI.DisplayControls.WebProgressBar.js", "Infragistics.Web.UI.DisplayControls.WebProgressBar.js_obf", "igProgressBar.js"));
        }

        /// <summary>
        /// Writes the client properties for the progress bar and passes them to the client UI control.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // Unit.ToString yields an empty string for an unset Unit, so pbh and pbw are empty
            // when no size was given, the same case in which the renderer falls back to default
            // pixel sizes.
            this.WriteClientOnlyProperty("pbh", this._progressBar.Height.ToString());
            this.WriteClientOnlyProperty("pbw", this._progressBar.Width.ToString());
            // The whole six-entry token array becomes a JSON array of key/value objects; all three
            // client-only properties are written before the base class saves its own.
            this.WriteClientOnlyProperty("pbt", JavaScriptSerializer.Serialize(_tokens));
            base.SaveClientProperties();
        }

        #endregion // Protected / Public Methods

        #region Base Class Overrides

        #region PropCount

        /// <summary>
        /// Gets the number of properties to track
        /// </summary>
        /// <value></value>
        protected override int PropCount
        {
            get
            {
                return 16;
            }
        }

        #endregion //PropCount

        #region AppStyleInfo
        /// <summary>
        /// Returns the application styling information
        /// </summary>
        /// <returns></returns>
        protected override AppStyling.AppStyleInfo AppStyleInfo()
        {
            // Describes the control's styling: its name, the style-sheet file, the igpb_ class
            // prefix and ten roles, of which only the Control role carries the extra argument 0.
            return new AppStyling.AppStyleInfo("WebProgressBar",
                                            "ig_progressbar.css",
                                            "igpb_",
                                            new AppStyling.RoleInfo[] {
						new AppStyling.RoleInfo( "Control", 0 ),
						new AppStyling.RoleInfo( "Container" ),
						new AppStyling.RoleInfo( "InnerDiv" ),
						new AppStyling.RoleInfo( "BaseLabel" ),
						new AppStyling.RoleInfo( "ForegroundLabel" ),
						new AppStyling.RoleInfo( "BackgroundLabel" ),						
						new AppStyling.RoleInfo( "Fill_Horiz" ),
						new AppStyling.RoleInfo( "Fill_Vert" ),
						new AppStyling.RoleInfo( "Background_Horiz" ),
						new AppStyling.RoleInfo( "Background_Vert" )					
						});
        }
        	
        #endregion //AppStyleInfo
        #endregion //Base Class Overrides     
    }
}
