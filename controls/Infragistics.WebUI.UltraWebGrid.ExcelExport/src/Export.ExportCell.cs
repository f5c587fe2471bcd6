/*
 * Writes one grid cell, header, footer or group-by caption into the active worksheet of an Excel
 * workbook. Export takes the value from the row or from CellText, fires the CellExporting and
 * CellExported callbacks around the write, widens the worksheet column to fit the text, and turns
 * line breaks into wrapped text with a taller row. Formatting comes either from a format already
 * built through the CellStyle setter or from the column's style resolver; either way
 * ResolvedXFCell and ApplyBorderStyles fill an AppearanceWarehouse, which
 * GetCellFormatFromAppearanceData maps onto Excel fill, border, font and alignment. Number format
 * strings are fetched once per column through the InitializeColumn callback and cached in the
 * helper's table. Cursor must be set before Export, and columns that allow merging pass each value
 * to a VerticalRegion.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Drawing;
using System.Web.UI.WebControls;

using Infragistics.Documents.Excel;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	internal class ExportCell
	{
		#region enum CellContext
		
		/// <summary>
		/// Tells Export and SetColumnWidth whether the text is a header, a footer or a plain data
		/// cell. Only Footer text is parsed as a number, and any value other than None takes the
		/// header and footer width rule.
		/// </summary>
		public enum CellContext { None = 0, Header = 1, Footer = 2 };
		
		#endregion // enum CellContext

		#region Member Variables

        private Workbook workbook;
        /// <summary>
        /// Starts out null and is built only when CellStyle gets a different style. Once it is set,
        /// later Export calls on this object reuse it instead of resolving the style again.
        /// </summary>
        private IWorksheetCellFormat cellFormat;
        private GridItemStyle cellStyle;
		private string cellText;
        /// <summary>
        /// Null after construction. Export reads its Row and Column at once, so it must be assigned
        /// before the first Export.
        /// </summary>
        private ExportCursor mCursor;
		/// <summary>
		/// Indexed by ExportCallback values: CellExporting, CellExported and InitializeColumn are
		/// the slots this class invokes.
		/// </summary>
		private FireExportEvent[] fireEvent;
		private ColumnDesc mDesc;
		private CellContext mContext;
		/// <summary>
		/// Both line break characters, so that "\n", "\r" and "\r\n" all count as line boundaries
		/// in the width and wrap logic.
		/// </summary>
		public static char[] LF_CR = new char[] {'\n','\r'};

		// for AutoWrap
		private bool mustWrap;

        #endregion  // Member Variables

        #region Constructor
        public ExportCell(Workbook wb, FireExportEvent[] pfnOnEventMethods, ColumnDesc desc)
		{
			this.fireEvent = pfnOnEventMethods;
			this.mCursor = null;
			this.mDesc = desc;
			this.cellText = String.Empty;
            this.cellFormat = null;
            this.workbook = wb;
			this.mustWrap = false;
		}
#endregion Constructor

		#region Properties

		public ExportCursor Cursor
		{
			get { return this.mCursor; }
			set { this.mCursor = value; }
		}

		public string CellText
		{
			get { return this.cellText; }
			set { this.cellText = value; }
        }

        public IWorksheetCellFormat CellFormat
        {
            get
            {
                return this.cellFormat;
            }
        }

        public GridItemStyle CellStyle
        {
            set
            {
                if (value != this.cellStyle)
                {
                    this.cellStyle = value;
                    // A new format is created and ResolvedXFCell then fills it in place, because
                    // GetCellFormatFromAppearanceData writes into this.cellFormat when that field
                    // is not null. Its return value is therefore not needed here. Assigning the
                    // same style again keeps the existing format.
                    this.cellFormat = this.workbook.CreateNewWorksheetCellFormat();
                    this.ResolvedXFCell();
                }
            }            
        }

		public ColumnDesc Description
		{
			get { return this.mDesc; }
			set { this.mDesc = value; }
		}

		internal CellContext Context
		{
			get { return this.mContext; }
			set { this.mContext = value; }
        }
        
		#endregion // Properties

        #region Resolve styles to CellFormat

        /// <summary>
        /// Maps a web border style and pixel width to an Excel line style. For Solid, Ridge and
        /// Outset, width 1 gives Thin, 2 to 4 give Medium and 5 or more give Thick. Dashed below 3
        /// gives Dashed, otherwise MediumDashed. NotSet and unknown styles fall back to Thin.
        /// </summary>
        private CellBorderLineStyle ConvertWebToExcelBorderStyle(BorderStyle web, int thickness)
        {
            switch (web)
            {
                case BorderStyle.Dashed:
                    return (thickness < 3 ? CellBorderLineStyle.Dashed : CellBorderLineStyle.MediumDashed);
                case BorderStyle.Dotted:
                    return CellBorderLineStyle.Dotted;
                case BorderStyle.Double:
                case BorderStyle.Groove:
                    return CellBorderLineStyle.Double;
                case BorderStyle.Inset:
                    return CellBorderLineStyle.Hair;
                case BorderStyle.None:
                    return CellBorderLineStyle.None;
                case BorderStyle.Solid:
                case BorderStyle.Ridge:
                case BorderStyle.Outset:
                    return (thickness < 2 ? CellBorderLineStyle.Thin : (thickness < 5 ? CellBorderLineStyle.Medium : CellBorderLineStyle.Thick));
                case BorderStyle.NotSet:
                default:
                    return CellBorderLineStyle.Thin;
            }
        }

        /// <summary>
        /// Fills the existing cellFormat, or a newly created one when it is null, from the
        /// collected appearance data. The fill is applied only for a non-empty, non-white back
        /// color, and the font only when FontData is present.
        /// </summary>
        private IWorksheetCellFormat GetCellFormatFromAppearanceData(AppearanceWarehouse apData)
        {
            IWorksheetCellFormat retVal;
            if (null == this.cellFormat)
            {
                retVal = this.workbook.CreateNewWorksheetCellFormat();
            } else
            {
                retVal = this.cellFormat;
            }
            // backcolor
            if ( Color.Empty != apData.BackColor )
            {
                // White is compared by ARGB value, so any fully opaque pure white, named or not,
                // leaves the cell without a solid fill.
                if ( apData.BackColor.ToArgb() != Color.White.ToArgb() )
                {
                    retVal.FillPatternForegroundColor = apData.BackColor;
                    retVal.FillPattern = FillPatternStyle.Solid;
                }
            }

            // border styles
            if (Color.Empty != apData.BorderColor)
            {
                retVal.LeftBorderColor = retVal.RightBorderColor = retVal.TopBorderColor = retVal.BottomBorderColor = apData.BorderColor;
            } else
            {
                retVal.LeftBorderColor = apData.LeftBorderColor;
                retVal.RightBorderColor = apData.RightBorderColor;
                retVal.TopBorderColor = apData.TopBorderColor;
                retVal.BottomBorderColor = apData.BottomBorderColor;
            }
            // A BorderWidth of -1, set by ApplyBorderStyles, means per-side widths were given, so
            // each side takes its own width. Otherwise one shared width applies to all four sides.
            // For example, a top width of 3 with a Solid style gives a Medium top border.
            int thickness = (-1 == apData.BorderWidth ? apData.LeftBorderWidth : apData.BorderWidth); 
            retVal.LeftBorderStyle = ConvertWebToExcelBorderStyle(apData.BorderStyle, thickness);
            thickness = (-1 == apData.BorderWidth ? apData.TopBorderWidth : apData.BorderWidth);
            retVal.TopBorderStyle = ConvertWebToExcelBorderStyle(apData.BorderStyle, thickness);
            thickness = (-1 == apData.BorderWidth ? apData.RightBorderWidth : apData.BorderWidth);
            retVal.RightBorderStyle = ConvertWebToExcelBorderStyle(apData.BorderStyle, thickness);
            thickness = (-1 == apData.BorderWidth ? apData.BottomBorderWidth : apData.BorderWidth);
            retVal.BottomBorderStyle = ConvertWebToExcelBorderStyle(apData.BorderStyle, thickness);

            // create font
            IWorkbookFont font = this.workbook.CreateNewWorkbookFont();
            font.Color = apData.ForeColor;

            if ( apData.FontData != null )
            {
                font.Name = apData.FontData.Name;
                switch (apData.FontData.Size.Type)
                {
                    case FontSize.AsUnit:
                        if (apData.FontData.Size.Unit.Type == UnitType.Point)
                        {
                            // Excel font heights are in twentieths of a point, so 10 points
                            // becomes 200. Pixel sizes use the same factor, so 16px becomes 320.
                            font.Height = (int) ( apData.FontData.Size.Unit.Value * 20);
                        }
                        else if (apData.FontData.Size.Unit.Type == UnitType.Pixel)
                        {
                            font.Height = (int) ( apData.FontData.Size.Unit.Value * 20);
                        }
                        else
                        {
                            // Units other than points and pixels fall back to 240, which is 12
                            // points, the same as NotSet.
                            font.Height = 240;
                        }
                        break;
                    case FontSize.XXSmall:
                        font.Height = 8 * 20;
                        break;
                    case FontSize.XSmall:
                        font.Height = 9 * 20;
                        break;
                    case FontSize.Smaller:
                    case FontSize.Small:
                        font.Height = 10 * 20;
                        break;
                    case FontSize.Larger:
                    case FontSize.Large:
                        font.Height = 14 * 20;
                        break;
                    case FontSize.XLarge:
                        font.Height = 18 * 20;
                        break;
                    case FontSize.XXLarge:
                        font.Height = 24 * 20;
                        break;
                    case FontSize.NotSet:
                    default:
                        font.Height = 12 * 20;
                        break;
                }
                if (apData.FontData.Bold)
                {
                    font.Bold = ExcelDefaultableBoolean.True;
                }
                if ( apData.FontData.Italic )
                {
                    font.Italic = ExcelDefaultableBoolean.True;
                }
                if ( apData.FontData.Strikeout )
                {
                    font.Strikeout = ExcelDefaultableBoolean.True;
                }
                if ( apData.FontData.Underline )
                {
                    font.UnderlineStyle = FontUnderlineStyle.Single;
                }
                // Font settings, ForeColor included, reach the cell format only inside this
                // branch. With no FontData, the font created above is never applied.
                retVal.Font.SetFontFormatting(font);
            }
            switch ( apData.TextHAlign )
            {
                case HorizontalAlign.Left:
                    retVal.Alignment = HorizontalCellAlignment.Left;
                    break;
                case HorizontalAlign.Center:
                    retVal.Alignment = HorizontalCellAlignment.Center;
                    break;
                case HorizontalAlign.Right:
                    retVal.Alignment = HorizontalCellAlignment.Right;
                    break;
                case HorizontalAlign.Justify:
                    retVal.Alignment = HorizontalCellAlignment.Justify;
                    break;
                default:
                    retVal.Alignment = HorizontalCellAlignment.General;
                    break;
            }
            switch (apData.TextVAlign)
            {
                case VerticalAlign.Top:
                    retVal.VerticalAlignment = VerticalCellAlignment.Top;
                    break;
                case VerticalAlign.Middle:
                    // The web Middle value maps to Excel Center. Values not listed map to Default,
                    // and an unlisted horizontal alignment maps to General.
                    retVal.VerticalAlignment = VerticalCellAlignment.Center;
                    break;
                case VerticalAlign.Bottom:
                    retVal.VerticalAlignment = VerticalCellAlignment.Bottom;
                    break;
                default:
                    retVal.VerticalAlignment = VerticalCellAlignment.Default;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Copies colors, borders, alignment and font from the current cellStyle into an
        /// AppearanceWarehouse and builds the Excel format from it. cellStyle must already be set,
        /// because its members are read directly.
        /// </summary>
        private IWorksheetCellFormat ResolvedXFCell()
        {
            AppearanceWarehouse apData = new AppearanceWarehouse();
            GridItemStyle itemStyle = this.cellStyle;
            apData.BackColor = itemStyle.BackColor;
            apData.ForeColor = itemStyle.ForeColor;
            apData.BorderColor = itemStyle.BorderColor;
            ApplyBorderStyles(ref apData, itemStyle);
                
            apData.TextHAlign = itemStyle.HorizontalAlign;
            apData.TextVAlign = itemStyle.VerticalAlign;
            if ( itemStyle.Font != null )
            {
                apData.FontData = itemStyle.Font;
            }
            return GetCellFormatFromAppearanceData(apData);
        }

        /// <summary>
        /// Picks either one shared border color or per-side colors, then copies each side's width
        /// that is not Unit.Empty and counts them. If no side was given, or the shared color is
        /// Transparent, the style's BorderWidth is used for all sides. Otherwise BorderWidth
        /// becomes -1, so the later mapping reads the per-side widths.
        /// </summary>
        private void ApplyBorderStyles(ref AppearanceWarehouse apData, GridItemStyle styleToUse)
        {
            if (styleToUse.BorderColor != Color.Empty)
            {
                apData.BorderColor = styleToUse.BorderColor;
            }
            else
            {
                apData.BorderColor = Color.Empty; //makes no sense , but keeps us from resetting it later
                apData.TopBorderColor = styleToUse.BorderDetails.ColorTop;
                apData.LeftBorderColor = styleToUse.BorderDetails.ColorLeft;
                apData.BottomBorderColor = styleToUse.BorderDetails.ColorBottom;
                apData.RightBorderColor = styleToUse.BorderDetails.ColorRight;
            }
            int howManySpecified = 0;
            if (styleToUse.BorderDetails.WidthTop != Unit.Empty )
            {
                // The Unit value is cut to an int whatever its unit type, so 2.5px becomes 2.
                apData.TopBorderWidth = (int) styleToUse.BorderDetails.WidthTop.Value;
                ++howManySpecified;
            }
            if (styleToUse.BorderDetails.WidthLeft != Unit.Empty)
            {
                apData.LeftBorderWidth = (int) styleToUse.BorderDetails.WidthLeft.Value;
                ++howManySpecified;
            }
            if (styleToUse.BorderDetails.WidthBottom != Unit.Empty)
            {
                apData.BottomBorderWidth = (int) styleToUse.BorderDetails.WidthBottom.Value;
                ++howManySpecified;
            }
            if (styleToUse.BorderDetails.WidthRight != Unit.Empty)
            {
                apData.RightBorderWidth = (int) styleToUse.BorderDetails.WidthRight.Value;
                ++howManySpecified;
            }
            if (howManySpecified == 0 || Color.Transparent == styleToUse.BorderColor)
            {
                apData.BorderWidth = (int) styleToUse.BorderWidth.Value;
            } else
            {
                apData.BorderWidth = -1;
            }
            apData.BorderStyle = styleToUse.BorderStyle;
        }
        #endregion Resolve styles to CellFormat

        #region AutoWrap

        // if cellText contains more than one line, AutoWrap will be set on.
        // the height of the cell will be set appropriately depending on 
        //  how many lines (newline characters) cellText contains
        
        // Get length of the widest line in cellText. Set mustWrap to true so caller will know to update
        //  AutoWrap and Row.Height for this cell.
        protected int GetWidestLine(string cellText)
        {
            int retVal = 0;
            int idx;
            int lastIdx = -1;
            while (-1 != (idx = cellText.IndexOfAny(LF_CR, lastIdx + 1)))
            {
                retVal = Math.Max(idx - lastIdx, retVal);
                lastIdx = idx;
            }
            mustWrap = !( - 1 == lastIdx);
            retVal = Math.Max(cellText.Length - lastIdx, retVal);
            return retVal;
        }
        #endregion // AutoWrap

        /// <summary>
        /// True only for a non-empty string made up entirely of '#', '0', '.' and ','. So
        /// "#,##0.00" passes, while "C2" or "0%" fails. Null or empty strings return false.
        /// </summary>
        private bool IsSimplePictureFormatString(string columnFormatStr)
        {
            bool retVal = false;
            if (columnFormatStr != null && columnFormatStr.Length > 0)
            {
                retVal = true;
                const char OPTIONAL_DIGIT = '#';
                const char PLACEHOLDER_DIGIT = '0';
                const char DECIMAL_POINT = '.';
                const char THOUSANDS_GROUPING = ',';
                // first check to see if it is a simple type of format string
                int i = -1;
                int end = columnFormatStr.Length - 1;
                // Define loop logic; if we hit both end of string AND non-valid number format char, break out.
                // Otherwise, can perform the compound if test.
                while (i < end && retVal)
                {
                    // Otherwise, set check to see if (retVal  == true ) && ( each character is valid number format char )
                    char currChar = columnFormatStr[++i];
                    retVal = 
                        retVal && ( ( OPTIONAL_DIGIT == currChar
                                    || PLACEHOLDER_DIGIT == currChar
                                    || DECIMAL_POINT == currChar
                                    || THOUSANDS_GROUPING == currChar
                                    ) ?
                        true : false );
                } // end while
            }
            return retVal;
        }

        /// <summary>
        /// Caches the Excel format string for each column key. On the first lookup it fires
        /// InitializeColumn with the grid format and a suggested Excel format: the same string when
        /// it is a simple picture format, otherwise null. The handler may change ExcelFormatString.
        /// An empty result is stored as null, and null is cached too, so the event fires once per
        /// column. The key must be an UltraGridColumn.
        /// </summary>
        protected string GetExcelFormatString(Hashtable knownExcelFormats, object key)
        {
            object result = null;
            if (!knownExcelFormats.ContainsKey(key))
            {
                UltraGridColumn col = (UltraGridColumn)key;
                string colFormatString = col.Format;
                InitializeColumnEventArgs ic = new InitializeColumnEventArgs(colFormatString, 
                    IsSimplePictureFormatString(colFormatString)
                        ? colFormatString
                        : null, 
                    col);
                this.fireEvent[(int)ExportCallback.InitializeColumn].Invoke(ic);
                if (String.Empty == ic.ExcelFormatString)
                {
                    ic.ExcelFormatString = null;
                }
                knownExcelFormats.Add(key, ic.ExcelFormatString);
                result = ic.ExcelFormatString;
            } else
            {
                result = knownExcelFormats[key];
            }
            return result as string;
        }

		protected void SetColumnWidth(string cellContent)
		{
			WorksheetColumn col = this.workbook.ActiveWorksheet.Columns[this.mCursor.Column];

			int mult256;

			if (this.Description.MultiLine == CellMultiline.Yes)
			{
				int longestSubstr = GetWidestLine(cellContent);
				// Shifting by 8 and by 6 adds n*256 and n*64, so the width is n*320. A widest line
				// of 10 characters gives 3200.
				mult256 = (longestSubstr << 8) + (longestSubstr << 6);
			}
			else if (ExportCell.CellContext.None != this.mContext)
			{
				if (-1 != cellContent.IndexOfAny(ExportCell.LF_CR))
				{
					int longestSubstr = GetWidestLine(cellContent);
					mult256 = (longestSubstr << 8) + (longestSubstr << 6);
				}
				else
				{
					mult256 = (cellContent.Length << 8) + (cellContent.Length << 6);
				}
			}
			else
			{
				// A plain data cell always uses its full length for the width, but notes whether
				// it contains a break so Export can wrap it.
				this.mustWrap = (-1 == cellContent.IndexOfAny(ExportCell.LF_CR)) ? false : true;
				mult256 = (cellContent.Length << 8) + (cellContent.Length << 6);
			}
			// The width never falls below the column's MaxWidth, and the worksheet column only
			// ever grows. So the widest cell seen so far decides the final column width.
			int curr = Math.Max(this.Description.MaxWidth, mult256);
			this.Description.Width = curr;
			col.Width = Math.Max(col.Width, curr);
		}

		/// <summary>
		/// Width rule based only on text length, used by Export when SetColumnWidth throws a
		/// NullReferenceException for a group-by or caption row.
		/// </summary>
		private void SetColumnWidthGroupBy(string cellContent)
		{
			WorksheetColumn col = this.workbook.ActiveWorksheet.Columns[this.mCursor.Column];
			int strLen = cellContent.Length;
			col.Width = Math.Max(col.Width, (strLen << 8) + (strLen << 6));
		}

		public void Export(UltraGridExporterHelper exportHelper, UltraGridRow row)
		{  
			bool isLink = false;

            // The helper's position is updated before any early return, so it reflects this cell
            // even when nothing is written.
            exportHelper.currentPos.X = this.mCursor.Column;
            exportHelper.currentPos.Y = this.mCursor.Row;

			if (this.Description == null)
				return;

			// fire OnCellExporting event
			CellExportingEventArgs e = new CellExportingEventArgs(exportHelper, row, this.Description.Key, this.mContext);
			// A handler returning false skips the whole cell. Nothing is written, no merge
			// checkpoint runs, and CellExported is not fired.
			bool shouldContinue = this.fireEvent[(int)ExportCallback.CellExporting].Invoke(e);
			if (shouldContinue)
			{
				object cellValue = null;
				// A missing row or a group-by row means the text comes from CellText, not from
				// grid cells. This covers headers, footers and group-by captions.
				if (row == null || row is GroupByRow)
				{
					if ( cellText != null )
					{
						try
						{
							SetColumnWidth(cellText);
						}
						catch (NullReferenceException)
						{
							SetColumnWidthGroupBy(cellText);
						}
					}
					else
					{
						cellText = string.Empty;
					}
					double decTest = Double.NaN;
					if (ExportCell.CellContext.Footer == this.mContext)
					{
						try
						{
							// Only footer text is tried as a number. NumberStyles.Any accepts
							// signs, currency symbols and thousands separators of the current
							// culture, so "1,234.50" becomes 1234.5 under an English culture. Text
							// that fails to parse stays a string.
							decTest = Double.Parse(cellText, NumberStyles.Any);
						}
						catch (FormatException)
						{
							decTest = Double.NaN;
						}					
					}

					// Columns with an editor keep the footer as text even when it parses as a
					// number.
					if ( Double.IsNaN(decTest) || Description.HasEditor)
					{
						cellValue = cellText;
					}
					else
					{
						cellValue = decTest;
					}
					
				} 
				else
				{	
					object val = e.Value;
					// When this condition holds, the column type decides where the value comes
					// from. Otherwise the event's value is used directly, but only if the Excel
					// cell can store its type.
					if((Description.ValueList != null && Description.ValueList.ValueListItems.Count > 0) || (Description.DataType.GetType().IsEnum || Description.Key.Type != ColumnType.NotSet))
					{
						switch(Description.Key.Type)
						{
							case ColumnType.NotSet:
                                // An override set by a CellExporting handler wins over the grid's
                                // display text.
                                if (e.IsValueOverriden)
                                {
                                    cellValue = val;
                                }
                                else
                                {
								    cellValue = row.GetCellText(Description.Key);
                                }
								break;
							case ColumnType.Template:
								cellValue = val;
								break;
							case ColumnType.HyperLink:
								isLink = true;
                                if (e.IsValueOverriden)
                                {
                                    cellValue = val;
                                }
                                else
                                {
								    cellValue = row.GetCellText(Description.Key);
                                }
								break;
							case ColumnType.CheckBox:
                                if (!e.IsValueOverriden)
                                {
                                    if (Description.IsTextType)
                                    {
							            cellValue = row.GetCellText(Description.Key);
                                    }
                                    else
                                        cellValue = row.Cells[Description.Index].Value;
                                }
                                else
                                {
                                    cellValue = val;
                                }
								break;
							case ColumnType.DropDownList:
                                if (e.IsValueOverriden)
                                {
                                    cellValue = val;
                                }
                                else
                                {
								    cellValue = row.GetCellText(Description.Key);
                                }
								break;
							case ColumnType.Custom:
								if (Description.Key.EditorControlID != null)
								{
                                    if ( e.IsValueOverriden )
                                    {
                                        cellValue = val;
                                    }
                                    else
                                    {
                                        cellValue = row.Cells[Description.Key.Index].GetText();
                                    }
								}
								else
								{
                                    // Custom columns without an editor export the value only when
                                    // the Excel cell supports its type. Otherwise they export an
                                    // empty string, never null.
                                    if (val != null && Infragistics.Documents.Excel.WorksheetCell.IsCellTypeSupported(val.GetType()))
                                    {
										cellValue = val;
									} 
									else
									{
										cellValue = String.Empty;
									}
								}
								break;
							default:
								break;
						}
					}
					else
					{
						if(val != null && Infragistics.Documents.Excel.WorksheetCell.IsCellTypeSupported(val.GetType()))
						{
							if(TypeCoercionMode.ConvertText == exportHelper.coerceMode)
							{
								// In ConvertText mode, strings are converted to the column's data
								// type. Other values go in with "?" as the text argument.
								cellValue = Description.ConvertToType(val, val is string ? val as string : "?");
							} else
							{
								cellValue = val;
							}
						}
					}

					// at this point, cellValue is an Object excepted by SetValue, so now
					// we need to perform any other transformations and update the
					// Cell accordingly
					if (cellValue is string)
					{
						string cellToUse = cellValue as string;
						switch (Description.Case)
						{
							case Case.LowerCase:
								cellToUse = cellToUse.ToLower();
								break;
							case Case.UpperCase:
								cellToUse = cellToUse.ToUpper();
								break;
							case Case.NoChange:
							default:
								break;
						}
						// The width is measured before carriage returns are removed, so breaks in
						// the original text decide the widest line and mustWrap.
						SetColumnWidth(cellToUse);
						cellToUse = cellToUse.Replace("\r", "");
						if (Description.MultiLine != CellMultiline.Yes)
						{
							// Single-line columns turn each line feed into a space and cancel
							// wrapping, even if SetColumnWidth asked for it.
							cellToUse = cellToUse.Replace("\n", " ");
							this.mustWrap = false;
						}
						cellValue = cellToUse;
					} else if (cellValue != null)
					{
						SetColumnWidth(cellValue.ToString());
					}

				}

				// update current cell
				WorksheetRow wsRow = this.workbook.ActiveWorksheet.Rows[this.mCursor.Row];
				WorksheetCell cell = wsRow.Cells[this.mCursor.Column];
				cell.Value = cellValue;
				if (Description.AllowMerge && Description.Region == null)
				{
					// The first data cell of a mergeable column opens a VerticalRegion at this row
					// and column. Its HandleIndentChanged flushes the region whenever the cursor's
					// indent moves to another column.
					Description.Region = new VerticalRegion(this.workbook.ActiveWorksheet, this.mCursor.Row,
						this.mCursor.Column);
                    this.mCursor.IndentChanged += new IndentChangedEventHandler(Description.Region.HandleIndentChanged);
				}
                IWorksheetCellFormat tmpFormat = this.cellFormat;
                if (null != this.cellFormat)
                {
                    // A format built earlier, through CellStyle or a previous Export on this
                    // object, is reused. Only its number format string is refreshed from the
                    // per-column cache.
                    this.cellFormat.FormatString = this.GetExcelFormatString(
                        exportHelper.columnExcelFormats, 
                        Description.Key);
                    object formatStr = GetExcelFormatString(
                        exportHelper.columnExcelFormats, 
                        Description.Key);
                    if (formatStr != null)
                    {
                        CellFormat.FormatString = formatStr as string;
                    }
                    cell.CellFormat.SetFormatting(this.cellFormat);
                }
                else if (row != null)
                {
                    UltraGridCell ugCell = row.Cells[Description.Key.Index];
                    Description.Resolver.Context = StyleContext.Exporting;
                    // Resolves the style of this grid cell in the Exporting context. Assigning it
                    // to CellStyle builds this.cellFormat from that style.
                    GridItemStyle resolvedStyle = (GridItemStyle)Description.Resolver.Resolve(ugCell);
                    this.CellStyle = resolvedStyle;
                    if (null != this.cellFormat)
                    {
                        if (isLink)
                        {
                            // Hyperlink cells are underlined. They use the resolved fore color
                            // only when ChangeLinksColor is set, otherwise blue.
                            this.cellFormat.Font.Color = 
                                Description.Key.ChangeLinksColor ?
                                    resolvedStyle.ForeColor : Color.Blue;
                            this.cellFormat.Font.UnderlineStyle = FontUnderlineStyle.Single;
                        }
                        this.cellFormat.FormatString = this.GetExcelFormatString(
                            exportHelper.columnExcelFormats, 
                            Description.Key);
                        object formatStr = GetExcelFormatString(
                            exportHelper.columnExcelFormats, 
                            Description.Key);
                        if (formatStr != null)
                        {
                            CellFormat.FormatString = formatStr as string;
                        }
                        if (mustWrap)
                        {
                            this.cellFormat.WrapText = ExcelDefaultableBoolean.True;
                            int numCRs = 1;
                            string cellStr = String.Empty;
                            if (cellValue != null)
                            {
                                cellStr = cellValue.ToString();
                                // After the carriage returns are removed, the line count is the
                                // number of line feeds plus one. "a\nb\nc" has length 5, or 3
                                // without feeds, so 6 - 3 gives 3 lines. With a 240 font height,
                                // the row becomes at least 3 * 320 = 960, and it never shrinks.
                                numCRs = cellStr.Length + 1;
                            }
                            numCRs -= cellStr.Replace("\n", "").Length;

                            wsRow.Height = Math.Max(numCRs
                                 * (this.cellFormat.Font.Height + 80), // leave 80 for padding height inside cell
                                 wsRow.Height);
                        }
                        cell.Value = null;
                        cell.CellFormat.SetFormatting(this.cellFormat);
                        cell.Value = cellValue;
                        tmpFormat = cellFormat;
                    }
                }

                cell.Value = cellValue;
				if (Description.AllowMerge)
				{
					// Every exported value of a mergeable column is passed to its region. The
					// region compares it with the previous row's value to decide when to merge
					// runs of equal cells.
					Description.Region.Checkpoint(this.mCursor.Row, cellValue, tmpFormat);
				}

				// fire OnCellExported
				CellExportedEventArgs cee = new CellExportedEventArgs(exportHelper, row, Description.Key, cellValue);
				// Fired after the write with the final value, including any case change or line
				// feed replacement.
				this.fireEvent[(int)ExportCallback.CellExported].Invoke(cee);
			}
		}
	}
}
