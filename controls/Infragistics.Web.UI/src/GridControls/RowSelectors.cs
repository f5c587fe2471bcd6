/*
 * Adds a leading selector column to the grid by hooking its rendering events. OnLoad subscribes
 * handlers that write XSL for the header, record and footer selector cells, plus a shared
 * "rowNumber" template, and OnUnload detaches them and clears the stored delegates. Each record
 * cell picks its content from two per-record XML attributes, rowSelectorClass and
 * rowSelectorImageClass, which the IRowSelectorsBehavior methods edit as space-separated class
 * lists. RowNumbering and the CSS class properties live in the state store under short keys, and
 * RowNumbering is also sent to the client as "rn".
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
	/// Provides vertical bars that allow fast selection of rows.
    /// </summary>
    [LocalizedDescription("BHVRD_RowSelectors")]
    [Infragistics.Web.UI.Framework.LocalizedDisplayName("BHVR_RowSelectors")]
    public class RowSelectors: GridBehavior, IRowSelectorsBehavior, IInheritableBehavior
    {
        #region Member Variables

        /// <summary>
        /// Value returned by the Name property to identify this behavior.
        /// </summary>
        internal const string BehaviorName = "RowSelectors";

        /// <summary>
        /// Keys into the GetValue/SetValue store for the properties below; each must stay distinct,
        /// because two properties sharing a key would read and overwrite the same value.
        /// </summary>
        private const string ROWSELECTORCSSCLASS = "RS0";
        private const string HEADERROWSELECTORCSSCLASS = "RS1";
        private const string FOOTERROWSELECTORCSSCLASS = "RS2";
        private const string ROWNUMBERING = "RS3";
        private const string ENABLE_INHERITANCE = "RS4";

        /// <summary>
        /// Elements written with this namespace (choose, when, template, apply-templates) become
        /// XSLT instructions, while elements written without it, such as th and div, are copied to
        /// the output as literal markup.
        /// </summary>
        private const string XslNamespace = "http://www.w3.org/1999/XSL/Transform";

        /// <summary>
        /// Each subscribed delegate is kept so the exact same instance can later be removed; OnLoad
        /// and OnUnload treat null as "not subscribed".
        /// </summary>
        private GridBehaviorEvents.BeforeHeaderCaptionsXslRenderHandler _beforeHeaderCaptionsXslRender = null;
        private GridBehaviorEvents.BeforeRecordItemsXslRenderHandler _beforeRecordItemsXslRender = null;
        private GridBehaviorEvents.BeforeFooterCaptionsXslRenderHandler _beforeFooterCaptionsXslRender = null;
        private GridBehaviorEvents.CreateCustomTemplateHandler _createCustomTemplate = null;
        private GridBehaviorEvents.ContainerGridRowColSpanCalculatingHandler _containerGridRowColSpanCalculating = null;
        private GridBehaviorEvents.BeforeClientRecordTemplateRenderingEventHandler _beforeClientRecordTemplateRendering = null;

        /// <summary>
        /// Styling roles in the order row, header, footer; GetRoleInfo and GetRoleCount read this
        /// array, and the ResolveCssClass calls below pass 0, 1 and 2 in that same order.
        /// </summary>
        private Infragistics.Web.UI.Framework.AppStyling.RoleInfo[] _roleInfos = new Infragistics.Web.UI.Framework.AppStyling.RoleInfo[]
        {
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("RowSelector", 9, null, 0),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("HeaderRowSelector", -1, null, 100),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("FooterRowSelector", -1, null, 100)
        };
        #endregion // Member Variables

        #region Public Methods

        #region GridBehavior - Overrides

        #region Event Handling Methods

        /// <summary>
        /// Called when the behavior is being attached to the owner grid and is 
        /// used to register listeners with events from the owner grid.
        /// </summary>
        protected override void OnLoad()
        {
            // Handlers left from an earlier OnLoad are removed before new ones are attached at the
            // end of this method, so a repeated load does not make the grid call each render
            // handler twice.
            if (null != this._beforeHeaderCaptionsXslRender)
				Grid.BehaviorEvents.BeforeHeaderCaptionsXslRender -= _beforeHeaderCaptionsXslRender;

            if (null != this._beforeRecordItemsXslRender)
				Grid.BehaviorEvents.BeforeRecordItemsXslRender -= _beforeRecordItemsXslRender;

            if (null != this._beforeFooterCaptionsXslRender)
				Grid.BehaviorEvents.BeforeFooterCaptionsXslRender -= _beforeFooterCaptionsXslRender;

            if (null != this._createCustomTemplate)
				Grid.BehaviorEvents.CreateCustomTemplates -= _createCustomTemplate;


            //Add the client side template for rendering row numbering
            if (null == this._beforeClientRecordTemplateRendering)
            {
                // The client-template handler is created only once; the null check keeps a second
                // OnLoad from subscribing it again.
                this._beforeClientRecordTemplateRendering = new Infragistics.Web.UI.GridControls.GridBehaviorEvents.BeforeClientRecordTemplateRenderingEventHandler(BehaviorEvents_BeforeClientRecordTemplateRendering);
                Grid.BehaviorEvents.BeforeClientRecordTemplateRendering += this._beforeClientRecordTemplateRendering;
            }

			// The span handler is needed only when the grid is a ContainerGrid, and it is attached
			// just once.
			if (null != Grid && Grid is ContainerGrid && null == _containerGridRowColSpanCalculating)
            {
                _containerGridRowColSpanCalculating = new GridBehaviorEvents.ContainerGridRowColSpanCalculatingHandler(BehaviorEvents_ContainerGridSpanCalculatingHandler);
				Grid.BehaviorEvents.ContainerGridRowColSpanCalculating += _containerGridRowColSpanCalculating;
            }

			// Each line stores a new delegate in its field and subscribes it in one expression, so
			// OnUnload can later remove that same instance.
			Grid.BehaviorEvents.BeforeHeaderCaptionsXslRender += _beforeHeaderCaptionsXslRender = new GridBehaviorEvents.BeforeHeaderCaptionsXslRenderHandler(RenderHeaderXsl);
			Grid.BehaviorEvents.BeforeRecordItemsXslRender += _beforeRecordItemsXslRender = new GridBehaviorEvents.BeforeRecordItemsXslRenderHandler(RenderRecordXsl);
			Grid.BehaviorEvents.BeforeFooterCaptionsXslRender += _beforeFooterCaptionsXslRender = new GridBehaviorEvents.BeforeFooterCaptionsXslRenderHandler(RenderFooterXsl);
			Grid.BehaviorEvents.CreateCustomTemplates += _createCustomTemplate = new GridBehaviorEvents.CreateCustomTemplateHandler(RenderTemplates);
        }

        /// <summary>
        /// Renders the client record template.
        /// </summary>
        private void BehaviorEvents_BeforeClientRecordTemplateRendering(object sender, StringBuilderEventArgs e)
        {
            // When the behavior is disabled nothing is appended, so the client record template
            // gets no selector cell.
            if (!this.Enabled)
                return;
            // Appends a th carrying the RowSelector style class; for IE an empty HTML comment is
            // written inside the cell, otherwise the cell is left empty.
            e.StrBuilder.Append(string.Format("<th class='{0} '>{1}</th>"
                , Grid.RunBot.StyleBot.GetStyleClassString("RowSelector")
                , Grid.RunBot.UserAgent.IsIE ? "<!---->" : ""));
        }

        /// <summary>
        /// Called when the behavior is being detached from the owner grid and is 
        /// used to remove listeners to events from the owner grid.
        /// </summary>
        protected override void OnUnload()
        {
            // Each subscription is removed and its field set to null, so a later OnLoad starts
            // from a clean state and subscribes afresh.
            if (null != this._beforeHeaderCaptionsXslRender)
            {
				Grid.BehaviorEvents.BeforeHeaderCaptionsXslRender -= _beforeHeaderCaptionsXslRender;
                _beforeHeaderCaptionsXslRender = null;
            }
            if (null != this._beforeRecordItemsXslRender)
            {
				Grid.BehaviorEvents.BeforeRecordItemsXslRender -= _beforeRecordItemsXslRender;
                _beforeRecordItemsXslRender = null;
            }
            if (null != this._beforeFooterCaptionsXslRender)
            {
				Grid.BehaviorEvents.BeforeFooterCaptionsXslRender -= _beforeFooterCaptionsXslRender;
                _beforeFooterCaptionsXslRender = null;
            }
            if (null != this._createCustomTemplate)
            {
				Grid.BehaviorEvents.CreateCustomTemplates -= _createCustomTemplate;
                _createCustomTemplate = null;
            }
			// Uses the same ContainerGrid test as OnLoad, so the span handler is removed only
			// where it could have been added.
			if (null != Grid && Grid is ContainerGrid && null != _containerGridRowColSpanCalculating)
            {
				Grid.BehaviorEvents.ContainerGridRowColSpanCalculating -= _containerGridRowColSpanCalculating;
                _containerGridRowColSpanCalculating = null;
            }
            if (null != this._beforeClientRecordTemplateRendering)
            {
                Grid.BehaviorEvents.BeforeClientRecordTemplateRendering -= this._beforeClientRecordTemplateRendering;
                _beforeClientRecordTemplateRendering = null;
            }
        }

        /// <summary>
        /// Registers client control with the Services.
        /// </summary>
        /// <param name="scriptReferences">List of ScriptReferences</param>
        protected override void RegisterScripts(System.Collections.Generic.List<ScriptReference> scriptReferences)
        {
            // Base scripts are registered first, then the row selector script, resolved through
            // the control's RunBot.
            base.RegisterScripts(scriptReferences);
            scriptReferences.Add(this.ControlRunBot.ResolveScriptReference(
                "Infragistics.Web.UI.GridControls.WebDataGrid.js",
                "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf",
                "igWebDataGridRowSelectors.js"));
        }

        #endregion // Event Handling Methods

        #region Protected Methods


        /// <summary>
        /// Allows the behavior to save its settings to the client properties collection that
        /// are needed on the client side
        /// </summary>
        protected override void SaveClientProperties()
        {

            StyleBot styleBot = Grid.RunBot.StyleBot;

            // RowNumbering is written to the client under the key "rn" before the base class saves
            // its own properties.
            WriteClientOnlyProperty("rn", this.RowNumbering);
            base.SaveClientProperties();
        }
        #endregion //Protected Methods

        #endregion //GridBehavior - Overrides

        #region IBehaviorInterface

        #region Properties

        /// <summary>
        /// Gets the main properties name identifier
        /// </summary>
        public override string Name
        {
            get { return RowSelectors.BehaviorName; }
        }
        #endregion // Properties

        #region Overrides
        #region Protected

        /// <summary>
        /// Creates an object that manages and maintains client events.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected override ClientEventsBase CreateClientEvents()
        {
            // Client events are bound to the owning grid and follow this behavior's view-state
            // tracking.
            return new RowSelectorClientEvents(this.Grid, this.IsTrackingViewState);
        }

        #endregion // Protected

        #endregion // Overrides

        #endregion // IBehaviorInterface

        #endregion // Public Methods
        #region Properties

        #region Public

        /// <summary>
        /// Gets an object that can be used to specify javascript callback functions that will be called
        /// on the client side when certain actions occur.
        /// </summary>
        [LocalizedDescription("LD_P_ClientEvents")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Behavior")]
        public RowSelectorClientEvents RowSelectorClientEvents
        {
            // Because of the 'as' cast, this returns null if ClientEvents holds an object of any
            // other type.
            get { return base.ClientEvents as RowSelectorClientEvents; }
        }

        #endregion // Public

        #endregion // Properties

        #region Methods

        #region Protected Methods

        /// <summary>
        /// Handler for each record row; writes an XSL fragment that the transform evaluates once
        /// per Record.
        /// </summary>
        protected virtual void RenderRecordXsl(object sender, RenderingRowSelectorXslEventArgs e)
        {
            // The base class comes from RowSelectorCssClass resolved as role 0; any class supplied
            // in the event args is appended after a space.
            string className = ResolveCssClass(this.RowSelectorCssClass, 0);

            if (e.CssClass.Length > 0)
                className += " " + e.CssClass;

            string cellAdrString = this.Grid.RunBot.GetXAttributeString("adr", "0");
            // When disabled no cell is written at all, so record rows stay aligned with header and
            // footer, which skip their cells under the same test.
            if (this.Enabled)
            {
                e.Writer.WriteStartElement("th");
                // An attribute value template: the fixed class plus the record's rowSelectorClass
                // attribute. For example, className "rs" and rowSelectorClass "sel" give "rs sel";
                // with no such attribute the result is "rs ".
                e.Writer.WriteAttributeString("class", "{concat('" + className + " ', @rowSelectorClass)}");
                // xsl:choose: if the record has a rowSelectorImageClass, the row number is wrapped
                // in a div with that class; otherwise it is written directly into the cell.
                e.Writer.WriteStartElement("choose", XslNamespace);
                e.Writer.WriteStartElement("when", XslNamespace);
                
				e.Writer.WriteAttributeString("test", "@rowSelectorImageClass");
                e.Writer.WriteStartElement("div");
                e.Writer.WriteAttributeString("class", "{@rowSelectorImageClass}");
                this.RenderRowNumber(e.Writer);
                e.Writer.WriteEndElement();
                e.Writer.WriteEndElement();
                e.Writer.WriteStartElement("otherwise", XslNamespace);

                this.RenderRowNumber(e.Writer);
                // These three end calls close, in order, otherwise, choose and th; their count
                // must match the start calls above.
                e.Writer.WriteEndElement();
                e.Writer.WriteEndElement();
                e.Writer.WriteEndElement();
            }

            
        }

        protected virtual void RenderHeaderXsl(object sender, RenderingXslEventArgs e)
        {
            // Header class joins the resolved row and header selector classes; for example "rs"
            // and "hdr" give "rs hdr", and an empty part is skipped.
            CssClassBuilder headerClass = new CssClassBuilder();
            headerClass.Append(ResolveCssClass(this.RowSelectorCssClass, 0));
            headerClass.Append(ResolveCssClass(this.HeaderRowSelectorCssClass, 1));

            RenderMarginXsl(e.Writer, headerClass.ToString());
        }

        /// <summary>
        /// Footer class built the same way from the row class and the footer class (role 2); it is
        /// internal rather than private.
        /// </summary>
        internal string FooterCssClass
        {
            get
            {
                CssClassBuilder footerClass = new CssClassBuilder();
                footerClass.Append(ResolveCssClass(this.RowSelectorCssClass, 0));
                footerClass.Append(ResolveCssClass(this.FooterRowSelectorCssClass, 2));

                return footerClass.ToString();
            }
        }

        /// <summary>
        /// Footer cell reuses the shared margin cell writer with the footer class.
        /// </summary>
        protected virtual void RenderFooterXsl(object sender, RenderingXslEventArgs e)
        {
            RenderMarginXsl(e.Writer, this.FooterCssClass.ToString());
        }
        #endregion // Protected Methods

        #region Private Methods

        /// <summary>
        /// Writes an xsl:template that matches Record in mode rowNumber, which RenderRowNumber
        /// calls through apply-templates. With RowNumbering, a record with adr &gt;= 0 shows idx +
        /// 1 (idx 0 shows 1) and one with a negative adr shows a non-breaking space; without it
        /// every record shows the space.
        /// </summary>
        protected virtual void RenderRowNumberTemplate(XmlTextWriter writer)
        {
            writer.WriteStartElement("template", XslNamespace);

            writer.WriteAttributeString("match", "Record");
            writer.WriteAttributeString("mode", "rowNumber");

            if (this.RowNumbering)
            {
                writer.WriteStartElement("if", XslNamespace);
                writer.WriteAttributeString("test", "@adr >= 0");

                writer.WriteStartElement("value-of", XslNamespace);
                writer.WriteAttributeString("select", "@idx + 1");
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("if", XslNamespace);
                writer.WriteAttributeString("test", "@adr < 0");

                writer.WriteStartElement("text", XslNamespace);
                // Output escaping is disabled so &nbsp; reaches the page as an entity rather than
                // as literal text.
                writer.WriteAttributeString("disable-output-escaping", "yes");

                // WriteString escapes the ampersand in the stylesheet, the transform reads it back
                // as the text "&nbsp;", and disable-output-escaping writes that text unescaped.
                writer.WriteString("&nbsp;");
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            else
            {
                // With numbering off, every record gets the same non-breaking space that
                // negative-adr records get above.
                writer.WriteStartElement("text", XslNamespace);
                writer.WriteAttributeString("disable-output-escaping", "yes");

                writer.WriteString("&nbsp;");
                writer.WriteEndElement();
            }

            // Closes xsl:template.
            writer.WriteEndElement();

        }

        /// <summary>
        /// Handle span calculating for a child grid when the parent grid is rendering at design time
        /// </summary>
		private void BehaviorEvents_ContainerGridSpanCalculatingHandler(object sender, SpanCalculatingEventArgs e) 
		{
			// The selector takes one extra column, so an enabled behavior widens the span being
			// calculated by one; for example 5 becomes 6.
			if (Enabled) 
			{
				e.ColSpan += 1;
			}
		}
        /// <summary>
        /// Renders row selector template.
        /// </summary>
        private void RenderTemplates(object sender, RenderingXslEventArgs e) 
		{
            // The rowNumber template is written only when enabled, the same condition under which
            // RenderRecordXsl writes the apply-templates that calls it.
            if (Enabled)
            {
                RenderRowNumberTemplate(e.Writer);
            }
		}


        private void RenderRowNumber(XmlTextWriter writer)
        {
            // Applies templates to the current Record in mode rowNumber; the mode must match the
            // one RenderRowNumberTemplate writes, or no template is found for the record.
            writer.WriteStartElement("apply-templates", XslNamespace);
            writer.WriteAttributeString("select", ".");
            writer.WriteAttributeString("mode", "rowNumber");
            writer.WriteEndElement();
        }


        /// <summary>
        /// Shared writer for header and footer cells: an enabled behavior writes one th with the
        /// given class, and for IE an element named xsl:comment is placed inside it.
        /// </summary>
        private void RenderMarginXsl(XmlTextWriter writer, string cssClass)
        {
            if (this.Enabled)
            {
                writer.WriteStartElement("th");
                writer.WriteAttributeString("class", cssClass);
                if (this.Grid.RunBot.UserAgent.IsIE)
                {
                    writer.WriteStartElement("xsl:comment");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
        #endregion // Private Methods

        #endregion // Methods

        #region IRowSelectorBehavior

        /// <summary>
        /// Returns the role infos used to define the roles used for styling the framework components.
        /// </summary>
        /// <param name="index">0-based index of a role for which to return the <see cref="Infragistics.Web.UI.Framework.AppStyling.RoleInfo"/></param>
        protected override Infragistics.Web.UI.Framework.AppStyling.RoleInfo GetRoleInfo(int index)
        {
            // An index outside 0 to GetRoleCount() - 1 returns null instead of throwing.
            if (index < 0 || index >= this.GetRoleCount())
                return null;

            return this._roleInfos[index];
        }

        /// <summary>
        /// Returns number of roles associated with this behavior.
        /// </summary>
        protected override int GetRoleCount()
        {
            return _roleInfos.Length;
        }
        #region Row Selector Classes and Images

        /// <summary>
        /// Adds className to the record's rowSelectorImageClass attribute, creating the attribute
        /// when absent; AddClass keeps duplicates out. This attribute drives the xsl:when branch in
        /// RenderRecordXsl.
        /// </summary>
        void IRowSelectorsBehavior.AddSelectorImage(GridRecord record, string className)
        {
            if (false == record.XmlAttributes.Contains("rowSelectorImageClass"))
            {
                record.XmlAttributes["rowSelectorImageClass"] = className;
            }
            else
            {
                record.XmlAttributes["rowSelectorImageClass"] = AddClass((string)record.XmlAttributes["rowSelectorImageClass"], className);
            }
        }

        /// <summary>
        /// When the last class is removed the attribute is deleted rather than left empty, so the
        /// xsl:when test fails and the row number renders without its div wrapper.
        /// </summary>
        void IRowSelectorsBehavior.RemoveSelectorImage(GridRecord record, string className)
        {
            const string rowSelectorImageClassKey = "rowSelectorImageClass";
                
            if (record.XmlAttributes.Contains( rowSelectorImageClassKey ) )
            {
                string newValue = RemoveClass((string)record.XmlAttributes[rowSelectorImageClassKey], className);

                if (string.IsNullOrEmpty(newValue))
                {
                    record.XmlAttributes.Remove(rowSelectorImageClassKey);
                }
                else
                {
                    record.XmlAttributes[rowSelectorImageClassKey] = newValue;
                }
            }
        }

        /// <summary>
        /// Same add logic for rowSelectorClass, the value RenderRecordXsl appends to the th class.
        /// </summary>
        void IRowSelectorsBehavior.AddSelectorClass(GridRecord record, string className)
        {
            const string rowSelectorClassKey = "rowSelectorClass";

            if (false == record.XmlAttributes.Contains(rowSelectorClassKey))
            {
                record.XmlAttributes[rowSelectorClassKey] = className;
            }
            else
            {
                record.XmlAttributes[rowSelectorClassKey] = AddClass((string)record.XmlAttributes[rowSelectorClassKey], className);
            }
        }

        /// <summary>
        /// Same remove logic for rowSelectorClass; an emptied attribute is deleted.
        /// </summary>
        void IRowSelectorsBehavior.RemoveSelectorClass(GridRecord record, string className)
        {
            if (record.XmlAttributes.Contains( "rowSelectorClass" ) )
            {
                string newValue = RemoveClass((string)record.XmlAttributes["rowSelectorClass"], className);

                if (string.IsNullOrEmpty(newValue))
                {
                    record.XmlAttributes.Remove("rowSelectorClass");
                }
                else
                {
                    record.XmlAttributes["rowSelectorClass"] = newValue;
                }
            }
        }

        /// <summary>
        /// Examples: existing "a b" with "c" gives "a b c"; with "b" it stays "a b"; existing null
        /// or "" gives just "c".
        /// </summary>
        private string AddClass( string existingClasses, string className )
        {
            // Unforunately this is going on client automatically, so we need to handle adding the
            // class if it's always there.
            if (string.IsNullOrEmpty(existingClasses) || existingClasses == className)
            {
                return className;
            }

            // But if it already exists then just return the existing classes
            if ( string.IsNullOrEmpty(className) || Array.IndexOf(existingClasses.Split(' '), className) >= 0 )
            {
                // An empty className or one already among the space-separated names leaves the
                // list unchanged.
                return existingClasses;
            }
            else
            {
                return existingClasses + " " + className;
            }
        }

        /// <summary>
        /// Example: an existing value equal to className gives null; "a b a" without "a" gives "b";
        /// "a a" without "a" gives "", which callers treat like null because they test
        /// IsNullOrEmpty.
        /// </summary>
        private string RemoveClass( string existingClasses, string className )
        {
            // Unforunately this is going on client automatically, so we need to handle removing the
            // class if it's always there.
            if (string.IsNullOrEmpty(existingClasses) || existingClasses == className)
            {
                return null;
            }

            // locate occurence of the class
            StringBuilder newValue = new StringBuilder();
            // Splitting on single spaces lets every occurrence of className be dropped, while the
            // other entries are rejoined in their original order.
            string[] classesArr = existingClasses.Split(' ');

            foreach (string classStr in classesArr)
            {
                if (classStr != className)
                {
                    if (newValue.Length > 0)
                    {
                        newValue.Append(" ");
                    }
                    newValue.Append(classStr);
                }
            }

            return newValue.ToString();
        }

        #endregion
        #endregion IRowSelectorBehavior
        #region Row Numbering

        /// <summary>
        /// Gets/sets if the Row Numbering should be enabled
        /// </summary>
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_ROWSELECTOR_P_RowNumbering")]
        [LocalizedCategory("LC_Appearance")]
        public bool RowNumbering
        {
            // Defaults to false; it controls the content of the rowNumber template and is sent to
            // the client as "rn".
            get { return GetValue(ROWNUMBERING, false); }
            set { SetValue(ROWNUMBERING, value); }
        }

        #endregion // Row Numbering

        #region RowSelector Styling Methods and Properties

        /// <summary>
        /// Gets/sets a css class to be applied to the row selector.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_WDG_ROWSELECTOR_P_RowSelectorCssClass")]
        [LocalizedCategory("LC_Appearance")]
        public string RowSelectorCssClass
        {
            // Defaults to the empty string; the value passes through ResolveCssClass before it is
            // used in any cell class.
            get { return GetValue(ROWSELECTORCSSCLASS, string.Empty); }
            set { SetValue(ROWSELECTORCSSCLASS, value); }
        }

        /// <summary>
        /// Gets/sets a css class to be applied to the header row selector.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_WDG_ROWSELECTOR_P_HeaderRowSelectorCssClass")]
        [LocalizedCategory("LC_Appearance")]
        public string HeaderRowSelectorCssClass
        {
            // Header-only class, combined after the row selector class in RenderHeaderXsl.
            get { return GetValue(HEADERROWSELECTORCSSCLASS, string.Empty); }
            set { SetValue(HEADERROWSELECTORCSSCLASS, value); }
        }

        /// <summary>
        /// Gets/sets a css class to be applied to the footer row selector.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_WDG_ROWSELECTOR_P_FooterRowSelectorCssClass")]
        [LocalizedCategory("LC_Appearance")]
        public string FooterRowSelectorCssClass
        {
            // Footer-only class, combined after the row selector class in FooterCssClass.
            get { return GetValue(FOOTERROWSELECTORCSSCLASS, string.Empty); }
            set { SetValue(FOOTERROWSELECTORCSSCLASS, value); }
        }

        #endregion RowSelector Styling Methods and Properties

        #region IInheritableBehavior methods

        /// <summary>
        /// Gets/Sets the value indicating if this behavior should be inherited on all child bands.
        /// </summary>
        [LocalizedDescription("LD_WHDG_HB_P_EnableInheritance")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool EnableInheritance
        {
            // Stored under its own key and false by default.
            get { return GetValue(ENABLE_INHERITANCE, false); }
            set { SetValue(ENABLE_INHERITANCE, value); }
        }

        void IInheritableBehavior.CopyBandEvents(IBand band)
        {
            
        }

        #endregion // IInheritableBehavior methods

        #region CssClassBuilder

        /// <summary>
        /// Joins class names with single spaces; null and empty names are skipped, so they add no
        /// stray spaces, and nothing appended gives an empty string.
        /// </summary>
        private class CssClassBuilder
        {
            StringBuilder classes = new StringBuilder();

            public void Append(string className)
            {
                if (!string.IsNullOrEmpty(className))
                {
                    if (this.classes.Length > 0)
                    {
                        this.classes.Append(" ");
                    }
                    this.classes.Append(className);
                }
            }

            public override string ToString()
            {
                return this.classes.ToString();
            }
        }
        #endregion // CssClassBuilder
    }
}
