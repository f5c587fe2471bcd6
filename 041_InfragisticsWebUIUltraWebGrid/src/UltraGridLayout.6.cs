namespace Infragistics.WebUI.UltraWebGrid
{
	// Additional Implementation
	using System;
	using System.Drawing.Design;
	using System.Web.UI;
	using System.Collections;
	using System.ComponentModel;
	using Infragistics.WebUI.Shared;
	using Infragistics.WebUI.UltraWebGrid.Design;
	using Infragistics.WebUI.Util.Serialization;
	using Infragistics.WebUI.Util.Xml;
	using System.Xml.XPath;
	using System.Text;
	using System.Xml;

	// END Additional Implementation
	/// <summary>
	/// UltraWebGrid's layout properties.
	/// </summary>
    public partial class UltraGridLayout : IStateManager, ISupportPresetSerialization, IXPathDataNavigable, System.Xml.XPath.IXPathNavigable, IParticipateInAppStyling, System.IDisposable
    {

        #region Private Properties

        /// <summary>
        /// Resolved value of the SortingAlgorithmDefault property.
        /// Returns QuickSort if the default value changes to Default.
        /// </summary>
        internal SortingAlgorithm SortingAlgorithmResolved
        {
            // The SortingAlgorithmDefault getter returns QuickSort when nothing is set, so Default
            // reaches this check only when it was assigned explicitly. Either way callers get
            // QuickSort, never Default.
            get
            {
                if (this.SortingAlgorithmDefault == SortingAlgorithm.Default)
                    return SortingAlgorithm.QuickSort;
                return this.SortingAlgorithmDefault;
            }
        }
        #endregion

        #region IParticipateInAppStyling implementation

        string IParticipateInAppStyling.GetObjectRoleClassName(GridStyleRole role, bool withParents)
        {
            IParticipateInAppStyling me = this;

            // Outside design mode, results are cached per role, with separate tables for the
            // withParents and local forms so the two results never overwrite each other. In design
            // mode neither table is read or written, so every call recomputes.
            if (!me.WebAgent.IsDesignMode)
            {
                if (withParents)
                {
                    if (this.hashedRoles == null)
                    {
                        this.hashedRoles = new Hashtable();
                    }

                    // A computed empty string is stored as "" rather than null, so a role that
                    // resolves to no class is still a cache hit. Once a role is stored, later
                    // calls return the stored string without reading the styles again.
                    if (this.hashedRoles[role] != null)
                    {
                        return (string)this.hashedRoles[role];
                    }
                }
                else
                {
                    if (this.hashedRolesLocal == null)
                    {
                        this.hashedRolesLocal = new Hashtable();
                    }

                    if (this.hashedRolesLocal[role] != null)
                    {
                        return (string)this.hashedRolesLocal[role];
                    }
                }
            }

            // Explicit interface members such as GetObjectRoleClassName and WebAgent can only be
            // reached through the interface reference "me", while "me1" reaches the layout's own
            // Has... and style properties. Several cases call back into GetObjectRoleClassName for
            // a base role, and those inner results pass through the same cache.
            UltraGridLayout me1 = this;
            StringBuilder sb = new StringBuilder();
            string result;
            switch (role)
            {
                case (GridStyleRole.Item):
                    if (me1.HasRowStyleDefault)
                    {
                        sb.Append(me.WebAgent.GetClassName(this.RowStyleDefault));
                    }
                    else
                    {
                        // With no default style set, the app-styling class is used only when app
                        // styling is enabled and the caller asked for parent classes. Otherwise
                        // Item resolves to an empty string.
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                sb.Append(me.WebAgent.GetStyleClassString((int)role)); 
                            }
                        }
                    }
                    break;
                case (GridStyleRole.Alt):
                    if (!this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Item, withParents));
                    }

                    if (me1.RowAlternateStylingDefault != Infragistics.WebUI.Shared.DefaultableBoolean.False)
                    {
                        if (me1.HasRowAlternateStyleDefault)
                        {
                            // The separator is added only when something came before it, so the
                            // list never starts with a space. The same check appears before every
                            // later Append.
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }

                            sb.Append(me.WebAgent.GetClassName(this.RowAlternateStyleDefault));
                        }
                        else
                        {
                            if (this.Grid.EnableAppStylingResolved)
                            {
                                if (withParents)
                                {
                                    if (sb.Length > 0)
                                    {
                                        sb.Append(" ");
                                    }

                                    sb.Append(me.WebAgent.GetStyleClassString((int)role));
                                }
                            }
                        }
                    }
                    break;
                case (GridStyleRole.Sel):
                    if (me1.HasSelectedRowStyleDefault)
                    {
                        sb.Append(me.WebAgent.GetClassName(this.SelectedRowStyleDefault));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }
                    break;
                case (GridStyleRole.Header):
                case (GridStyleRole.HeaderCol):
                    // When OptimizeCSSClassNamesOutputResolved is false, the header repeats the
                    // Item classes so the cascade applies without CSS inheritance. When it is
                    // true, only the header's own class is emitted.
                    if (!this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Item, withParents));
                    }

                    if (me1.HasHeaderStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.HeaderStyleDefault));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(" ");
                                }

                                // For HeaderCol the anchor class is written before the role class,
                                // giving two app-styling classes for one element.
                                if (role == GridStyleRole.HeaderCol)
                                {
                                    sb.Append(me.WebAgent.GetStyleClassString((int)GridStyleRole.HeaderColAnchor));
                                    sb.Append(" ");
                                }

                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }

                    break;
                case (GridStyleRole.SelHeader):
                    // The selected header always starts from the Sel classes, whatever the
                    // optimization flag says, and then adds its own class. This differs from the
                    // other derived roles.
                    sb.Append(me.GetObjectRoleClassName(GridStyleRole.Sel, withParents));
                    if (HasSelectedHeaderStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(me1.SelectedHeaderStyleDefault, false));
                    }

                    break;
                case (GridStyleRole.Footer):
                case (GridStyleRole.FooterCol):
                    if (!this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        // The footer builds on the header role, which itself builds on Item. With
                        // optimization off and every default style set, Footer yields three
                        // classes: the row class, the header class and the footer class, separated
                        // by spaces.
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Header, withParents));
                    }

                    if (me1.HasFooterStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.FooterStyleDefault));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(" ");
                                }

                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }

                    break;
                case (GridStyleRole.Label):
                    if (!this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Header, withParents));
                    }

                    if (me1.HasRowSelectorStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.RowSelectorStyleDefault));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(" ");
                                }

                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }

                    break;
                case (GridStyleRole.ExpArea):
                    if (!this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Header, withParents));
                    }
                    if (sb.Length > 0)
                    {
                        sb.Append(" ");
                    }

                    sb.Append(me.WebAgent.GetClassName(this.RowExpAreaStyleModified, withParents));
                    break;
                case (GridStyleRole.GrpItem):
                    if (!this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Header, withParents));
                    }

                    if (me1.HasGroupByRowStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.GroupByRowStyleDefault));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(" ");
                                }
                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }
                    break;
                case (GridStyleRole.SelGrp):
                    // The selected group-by row follows the same rule as SelHeader: the Sel
                    // classes come first, with no optimization check.
                    sb.Append(me.GetObjectRoleClassName(GridStyleRole.Sel, withParents));
                    if (HasSelectedGroupByRowStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.SelectedGroupByRowStyleDefault, false));
                    }
                    break;
                case (GridStyleRole.AddNewBtn):
                    if (this.Grid.DisplayLayout.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Item, withParents));
                    }
                    // The header classes are always included for the add-new button, and each part
                    // is appended only when non-empty, so empty results add no stray spaces.
                    result = me.GetObjectRoleClassName(GridStyleRole.Header, withParents);
                    if (result.Length > 0)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(result);
                    }

                    if (me1.AddNewBox.HasButtonStyle)
                    {
                        result = me.WebAgent.GetClassName(this.AddNewBox.ButtonStyle, true);
                        if (result.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }
                            sb.Append(result);
                        }
                    }

                    break;
                case (GridStyleRole.Edit):
                    if (me1.HasEditCellStyleDefault)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.EditCellStyleDefault));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(" ");
                                }

                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }
                    break;
                case (GridStyleRole.GroupBandLabel):
                    if (!this.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Header, withParents));
                    }

                    if (me1.GroupByBox.HasBandLabelStyle)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.GroupByBox.BandLabelStyle, withParents);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }

                            sb.Append(styleClass);
                        }
                    }
                    else
                    {
                        // With no band label style set, the app-styling class is used regardless
                        // of EnableAppStylingResolved and withParents.
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetStyleClassString((int)GridStyleRole.GroupBandLabel));
                    }
                    break;
                case (GridStyleRole.FormulaError):
                    if (!this.OptimizeCSSClassNamesOutputResolved)
                    {
                        // Formula errors in cells build on the alternate-row role, which in turn
                        // may include Item. Footer formula errors, below, build on Footer instead.
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Alt, withParents));
                    }

                    if (me1.HasFormulaErrorStyleDefault)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.FormulaErrorStyleDefault, false);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }

                            sb.Append(styleClass);
                        }
                    }

                    break;
                case GridStyleRole.FormulaFooterError:
                    if (!this.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Footer, withParents));
                    }

                    if (me1.HasFormulaErrorStyleDefault)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.FormulaErrorStyleDefault, false);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }

                            sb.Append(styleClass);
                        }
                    }

                    break;
                case (GridStyleRole.FxdCell):
                    if (me1.HasFixedCellStyleDefault)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.FixedCellStyleDefault, true);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }

                            sb.Append(styleClass);
                        }
                    }
                    break;
                case (GridStyleRole.FxdHeader):
                    if (!this.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Header, withParents));
                    }

                    if (me1.HasFixedHeaderStyleDefault)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.FixedHeaderStyleDefault, true);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }

                            sb.Append(styleClass);
                        }
                    }
                    break;
                case (GridStyleRole.FxdFooter):
                    if (!this.OptimizeCSSClassNamesOutputResolved)
                    {
                        sb.Append(me.GetObjectRoleClassName(GridStyleRole.Footer, withParents));
                    }

                    // The fixed footer takes the fixed header class first and then its own fixed
                    // footer class, so the footer class comes later in the list.
                    if (me1.HasFixedHeaderStyleDefault)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.FixedHeaderStyleDefault, true);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                                sb.Append(" ");

                            sb.Append(styleClass);
                        }
                    }

                    if (me1.HasFixedFooterStyleDefault)
                    {
                        string styleClass = me.WebAgent.GetClassName(this.FixedFooterStyleDefault, true);
                        if (styleClass.Length > 0)
                        {
                            if (sb.Length > 0)
                                sb.Append(" ");

                            sb.Append(styleClass);
                        }
                    }
                    break;
                case (GridStyleRole.Control):
                    if (me1.HasFrameStyle)
                    {
                        sb.Append(me.WebAgent.GetClassName(this.FrameStyle, withParents));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }
                    break;
                case (GridStyleRole.PagerArea):
                    // The pager area always starts with the Control classes and then adds the
                    // pager style or its app-styling class.
                    sb.Append(me.GetObjectRoleClassName(GridStyleRole.Control, withParents));

                    if (me1.Pager.HasStyle)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(me.WebAgent.GetClassName(this.Pager.PagerStyle));
                    }
                    else
                    {
                        if (this.Grid.EnableAppStylingResolved)
                        {
                            if (withParents)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(" ");
                                }

                                sb.Append(me.WebAgent.GetStyleClassString((int)role));
                            }
                        }
                    }
                    break;

                case (GridStyleRole.PageCurrent):
                case (GridStyleRole.PageLink):
                    // Page links get only the app-styling class. A style set on the layout has no
                    // effect here, and withParents is ignored.
                    if (this.Grid.EnableAppStylingResolved)
                    {
                        sb.Append(me.WebAgent.GetStyleClassString((int)role));
                    }	
                    break;

                case (GridStyleRole.ActiveBorderTopBottom):
                    // When activation is not allowed, the border roles resolve to an empty string,
                    // and that empty string is cached like any other result.
                    if (this.ActivationObject.AllowActivation)
                    {
                        if (me1.HasActivationObject)
                        {
                            sb.Append(me.WebAgent.GetClassName(this.ActivationObject.RenderStyleTB));
                        }
                        else
                        {
                            sb.Append(me.WebAgent.GetStyleClassString((int)role));						
                        }
                    }
                    break;
                case (GridStyleRole.ActiveBorderLeft):
                    if (this.ActivationObject.AllowActivation)
                    {
                        if (me1.HasActivationObject)
                        {
                            sb.Append(me.WebAgent.GetClassName(this.ActivationObject.RenderStyleL));
                        }
                        else
                        {
                            sb.Append(me.WebAgent.GetStyleClassString((int)role));						
                        }
                    }
                    break;
                case (GridStyleRole.ActiveBorderRight):
                    if (this.ActivationObject.AllowActivation)
                    {
                        if (me1.HasActivationObject)
                        {
                            sb.Append(me.WebAgent.GetClassName(this.ActivationObject.RenderStyleR));
                        }
                        else
                        {
                            sb.Append(me.WebAgent.GetStyleClassString((int)role));						
                        }
                    }
                    break;
                case (GridStyleRole.GroupByBox):
                    // The group-by box falls back to its app-styling class even when app styling
                    // is off or withParents is false.
                    if (this.GroupByBox.HasStyle)
                    {
                        sb.Append(me.WebAgent.GetClassName(this.GroupByBox.BoxStyle));
                    }
                    else
                    {
                        sb.Append(me.WebAgent.GetStyleClassString((int)role));
                    }
                    break;
                case (GridStyleRole.AddNewBox):
                    if (this.GroupByBox.HasStyle)
                    {
                        sb.Append(me.WebAgent.GetClassName(this.AddNewBox.BoxStyle));
                    }
                    else
                    {				
                        sb.Append(me.WebAgent.GetStyleClassString((int)role));
                    }
                    break;
            }//switch (role)
            // Writes only happen outside design mode, which matches the reads at the top. The
            // tables are created there on the first call, so they exist here. In design mode they
            // may never have been created.
            if (!me.WebAgent.IsDesignMode)
            {
                if (withParents)
                {
                    this.hashedRoles[role] = sb.ToString();
                    return (string)this.hashedRoles[role];
                }
                else
                {
                    this.hashedRolesLocal[role] = sb.ToString();
                    return (string)this.hashedRolesLocal[role];
                }
            }
            return sb.ToString();
                
        }

        /// <summary>
        /// App styling uses the grid's web agent, so the layout has no agent of its own.
        /// </summary>
        GridWebAgent IParticipateInAppStyling.WebAgent
        {
            get
            {
                return this.Grid.WebAgent;
            }
        }

        /// <summary>
        /// Gives internal callers access to the explicitly implemented members without casting at
        /// each call site.
        /// </summary>
        internal IParticipateInAppStyling AppStylingParticipant
        {
            get
            {
                return (IParticipateInAppStyling)this;
            }
        }
        #endregion //IParticipateInAppStyling implementation

        #region Public Methods

        /// <summary>
        /// Sorting algorithm default for UltraGridBand objects in this layout
        /// </summary>
        [LocalizedDescription("LD_UltraGridLayout_P_SortingAlgorithmDefault")]
        [LocalizedCategory("LC_Appearance")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(SortingAlgorithm), "QuickSort")]
        public SortingAlgorithm SortingAlgorithmDefault
        {
            get
            {
                // The value is kept in ViewState. A missing entry means it was never set and reads
                // as QuickSort, which matches the DefaultValue attribute.
                object tempObject = this.ViewState["SortingAlgorithmDefault"];
                if(tempObject == null)
                {
                    return SortingAlgorithm.QuickSort;
                }
                else
                    return (SortingAlgorithm)tempObject ;
            } 
            set
            {
                this.ViewState["SortingAlgorithmDefault"] = value;
            }
        }

        /// <summary>
        /// User implemented sorting algorithm. It only works,
        /// if the SortingAlgorithm is to Custom
        /// If you have attempted to write your own algorithm,
        /// load this property with your version.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SortRowsCollection SortImplementation
        {
            get { return this.sortImplementation;}
            set { this.sortImplementation = value; }
        }

        /// <summary>
        /// Case sensitivity of sorting cells in a column.The acceptable value are zero,
        /// which specifies that a column does not have a preference regarding case
        /// sensitivity (inherited from the setting for the band or control),
        /// one or 'true', which specifies that the column is sorted in a case sensitive
        /// manner, or two or 'false'.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(DefaultableBoolean.Default)]
        [LocalizedDescription("LD_UltraGridLayout_P_SortCaseSensitiveDefault")]
        public DefaultableBoolean SortCaseSensitiveDefault
        {
            get 
            {
                // A missing entry reads as Default, which matches the DefaultValue attribute and
                // means no preference at this level.
                object tempObject = this.ViewState["SortCaseSensitiveDefault"];
                if(tempObject != null)
                    return (DefaultableBoolean)tempObject;
                else
                    return DefaultableBoolean.Default;
                
            }
            set
            {
                this.ViewState["SortCaseSensitiveDefault"] = value;
            }
        }

        /// <summary>
        /// resolved value of SortCaseSensitiveDefault property
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DefaultableBoolean SortCaseSensitiveResolved
        {
            get 
            {
                DefaultableBoolean setting = this.SortCaseSensitiveDefault;
                // An unset or Default value resolves to True, so sorting is case sensitive unless
                // False is set explicitly.
                if ( setting == DefaultableBoolean.Default )
                    setting = DefaultableBoolean.True;
                return setting;
            }
        }
        #endregion

        /// <summary>
        /// Call dispose on all child objects that may call back into the parent. 
        /// This is necessary to make sure leaks don't occur because those objects 
        /// have references to the parent and are referenced by static objects.
        /// </summary>
        public void Dispose()
        {
            // Style objects are only released. Child objects that have a Dispose method are
            // disposed first and then released.
            this.frameStyle = null;	
            this.rowAlternateStyleDefault = null;
            this.rowAlternateStyleMerged = null;
            this.editCellStyleDefault = null;
            this.footerStyleDefault = null;
            this.footerStyleMerged = null;
            this.headerStyleDefault = null;
            this.headerStyleMerged = null;
            this.rowSelectorStyleDefault = null;
            this.rowSelectorStyleMerged = null;
            this.selectedHeaderStyleDefault = null;
            this.selectedHeaderStyleMerged = null;
            this.rowStyleDefault = null;
            this.rowStyleMerged = null;
            this.groupByRowStyleDefault = null;
            this.groupByRowStyleMerged = null;
            this.selectedGroupByRowStyleDefault = null;
            this.selectedGroupByRowStyleMerged = null;
            this.selectedRowStyleDefault = null;
            this.selectedRowStyleMerged = null;
            this.rowExpAreaStyleDefault = null;
            this.rowExpAreaStyleMerged = null; 
            this.rowExpAreaStyleModified = null;
            this.stopperStyle = null;
            this.fixedCellStyleDefault = null;
            this.fixedCellStyleMerged = null;
            this.fixedHeaderStyleDefault = null;
            this.fixedHeaderStyleMerged = null;
            this.fixedFooterStyleDefault = null;
            this.fixedFooterStyleMerged = null;
            this.formulaErrorStyle = null;
            // Each child is checked for null before Dispose and then set to null. A second call
            // finds every field null and disposes nothing again.
            if (this.addNewBox!=null) this.addNewBox.Dispose();
            this.addNewBox=null;
            if (this.groupByBox!=null) this.groupByBox.Dispose();
            this.groupByBox=null;
            if (this.activationObject != null) this.activationObject.Dispose();
            this.activationObject = null;
            if (this.addNewRow != null) this.addNewRow.Dispose();
            this.addNewRow = null;
            if (this.bands!=null) this.bands.Dispose();
            this.bands=null;
            if (this.rows!=null) this.rows.Dispose();
            this.rows=null;		
            if (this.filterOptions!=null) this.filterOptions.Dispose();
            this.filterOptions=null;	
            if (this.pager!=null) this.pager.Dispose();		
            this.pager=null;

            // The selection collections are released only when present. Fields that are already
            // null are left unchanged.
            if ( this.selectedRows != null )
            {
                this.selectedRows.Dispose();
                this.selectedRows = null;
            }

            if ( this.selectedCells != null )
            {
                this.selectedCells.Dispose();
                this.selectedCells = null;
            }

            if ( this.selectedColumns != null )
            {
                this.selectedColumns.Dispose();
                this.selectedColumns = null;
            }
        }

        /// <summary>
        /// Orders columns for grouping. Columns in the same band follow their order in that band's
        /// SortedColumns. Columns in different bands follow band index, lower first.
        /// </summary>
        private class GroupByColumnComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                UltraGridColumn xColumn = x as UltraGridColumn;
                UltraGridColumn yColumn = y as UltraGridColumn;
                // The same instance compares equal before either band is read. Passing two nulls
                // also returns 0 here.
                if ((object)xColumn == (object)yColumn)
                    return 0;

                UltraGridBand xBand = xColumn.Band;
                UltraGridBand yBand = yColumn.Band;
                if ((object)yBand == (object)xBand)
                {
                    SortedColsCollection sortedColumns = yBand.SortedColumns;
                    // Columns in the same band are ordered by their position in SortedColumns. For
                    // example, with positions 2 and 0, Compare returns a positive value, so the
                    // second column sorts first.
                    return sortedColumns.IndexOf(xColumn).CompareTo(sortedColumns.IndexOf(yColumn));
                }

                // For different bands, x sorts before y when y's band index is the same or
                // greater. For example, bands 0 and 1 give -1.
                if (yBand.Index >= xBand.Index)
                    return -1;

                return 1;
            }
        }
    }
}
