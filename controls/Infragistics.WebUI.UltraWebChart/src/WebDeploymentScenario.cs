using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;

using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.C2D;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Render;
using System.Drawing;
using Infragistics.WebUI.Shared.Util;
using System.Web.UI;
 namespace Infragistics.WebUI.UltraWebChart
{
	/// <summary>
	/// Chart Image File Name
	/// Description: Encapsulates all of the settings related to chart image file names.
	/// </summary>
	public	class WebDeploymentScenario : ChartAppearance
	{
		/// <summary>
		/// Default folder for chart images; ShouldSerializeFilePath compares against this value, so
		/// the field initializer and this constant must stay equal.
		/// </summary>
		internal const string DeffilePath = "ChartImages";
		/// <summary>
		/// Default image URL; #SEQNUM(100) makes UpdateCircularFilenames rotate file names through
		/// sequence numbers 0 to 99.
		/// </summary>
		internal const string DefimageURL = "ChartImages/Chart_#SEQNUM(100).png";
		private string filePath = "ChartImages";
		private string imageURL       = "ChartImages/Chart_#SEQNUM(100).png";
		private string imageURLResolved1  = "";
		private string imageURLResolved2  = "";
		private string filePathResolved1 = "";
		private string filePathResolved2 = "";
		private ImageFormat imageFormat = ImageFormat.Png;
		private ImageDeploymentScenario scenario;
		private RenderingType renderingType;

		/// <summary>
		/// Returns the URL Resolved image name property.
		/// Description: Returns the URL Resolved image name.
		/// </summary>
		/// <value>
		/// Returns a fully resolved URL to the chart image file e.g.
		/// ~/ChartImages/Chart_1.png
		/// </value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Web_SR_53")]
		public string ImageURLResolved1
		{
			get
			{
				return imageURLResolved1;
			}
		}

		/// <summary>
		/// Returns the URL Resolved image name property.
		/// Description: Returns the URL Resolved image name.
		/// </summary>
		/// <value>
		/// Returns a fully resolved URL to the chart image file e.g.
		/// ~/ChartImages/Chart_1.png
		/// </value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Web_SR_53")]
		public string ImageURLResolved2
		{
			get
			{
				return imageURLResolved2;
			}
		}

	
		/// <summary>
		/// Image Name property.
		/// Description: Gets/Sets the relative url name for the chart image file.
		/// </summary>
		/// <value>
		/// Sets the relative url path for the chart image file, e.g. ~/ChartImages
		/// </value>
        [DefaultValue(DefimageURL)]
        [NotifyParentProperty(true)]
		[LocalizedDescription("Web_SR_54")]
		public string ImageURL
		{
			get
			{
				return imageURL;
			}
			set
			{
                imageURL = value;
			}
		}

		/// <summary>
		/// Should ImageURL be serialized to the design file during design time: CONFIDENTIAL.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeImageURL()
		{
			// A null or default URL is not written to the page markup, so the designer keeps only
			// non-default values.
			return (this.imageURL != null && !this.imageURL.Equals(DefimageURL));
		}

		/// <summary>
		/// Resets ImageURL when invoked by the designer (=> DefimageURL).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetImageURL()
		{
			this.ImageURL = DefimageURL;
		}
		
		/// <summary>
		/// File Path property.
		/// Description: Gets/Sets the web path for the chart image file.
		/// </summary>
		/// <value>
		///	Sets where the chart image file will be created on the server file system.
		/// </value>
        [DefaultValue(DeffilePath)]
        [NotifyParentProperty(true)]
		[LocalizedDescription("Web_SR_55")]
		public string FilePath
		{
			get
			{
				return filePath;
			}
			set
			{
                this.filePath = value;
			}
		} 

		/// <summary>
		/// Should FilePath be serialized to the design file during design time: CONFIDENTIAL.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeFilePath()
		{
			// Same rule as ImageURL: only a non-null, non-default folder is persisted.
			return (this.filePath != null && !this.filePath.Equals(DeffilePath));
		}

		/// <summary>
		/// Resets FilePath when invoked by the designer (=> DeffilePath).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFilePath()
		{
			this.FilePath = DeffilePath;
		}
			
		/// <summary>
		/// File Path Resolved property.
		/// Description: Gets the fully resolved web path for the chart image file.
		/// </summary>
		/// <value>
		///	Gets the fully resolved web path for the generated chart image file.
		/// </value> 
		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FilePathResolved1
		{
			get
			{
				return filePathResolved1;
			}
		}

		/// <summary>
		/// File Path Resolved property.
		/// Description: Gets the fully resolved web path for the chart image file.
		/// </summary>
		/// <value>
		///	Gets the fully resolved web path for the generated chart image file.
		/// </value> 
		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FilePathResolved2
		{
			get
			{
				return filePathResolved2;
			}
		}	
		
		/// <summary>
		/// Scenario Property.
		/// Description: Gets/Sets how the generated chart image file should be deployed.
		/// </summary>
		/// <value>
		///	Gets/Sets how the generated chart image file should be deployed.
		/// </value> 
        [NotifyParentProperty(true)]
        [DefaultValue(ImageDeploymentScenario.FileSystem)]
		[LocalizedDescription("Web_SR_56")]
		public ImageDeploymentScenario Scenario
		{
			get
			{
				return scenario;
			}

			set
			{
                this.scenario = value;
			}
		}
		
		/// <summary>
		/// Should Scenario be serialized to the design file during design time: CONFIDENTIAL.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeScenario()
		{
			// FileSystem is the enum default of the field, so only other scenarios are persisted.
			return (this.Scenario != ImageDeploymentScenario.FileSystem);
		}

		/// <summary>
		/// Resets Scenario when invoked by the designer (=> ImageDeploymentScenario.FileSystem).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetScenario()
		{
			this.Scenario = ImageDeploymentScenario.FileSystem;
		}

		/// <summary>
		/// Image Format Property.
		/// Description: Gets/Sets the file format for the generated chart image file.
		/// </summary>
		/// <value>
		///	Gets/Sets the image file type for the generated chart image file.
		/// </value> 
		[DefaultValue(typeof(System.Drawing.Imaging.ImageFormat), "Png")]
        [NotifyParentProperty(true)]
		[LocalizedDescription("Web_SR_57")]
		public ImageFormat ImageType
		{
			get
			{
				return imageFormat;
			}

			set
			{
				imageFormat = value;
			}
		}

		
        /// <summary>
		/// Should ImageType be serialized to the design file during design time: CONFIDENTIAL.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeImageType()
		{
            // Only a format other than Png is persisted, matching the DefaultValue attribute.
            return (imageFormat != ImageFormat.Png);
		}

		/// <summary>
		/// Resets ImageType when invoked by the designer (=> ImageFormat.Png).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetImageType()
		{
			ImageType = ImageFormat.Png;
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public WebDeploymentScenario(): base()
		{}   
		
		/// <summary>
		/// Alternative constructor.
		/// </summary>
		public WebDeploymentScenario(IChartComponent component): base(component)
		{}
		
        /// <summary>
		/// RenderingType property.
        /// Gets or sets a member of Infragistics.UltraChart.Shared.Styles.RenderingType enumeration that specifies
        /// if the chart image is to be rendered as png bitmap or vector image in svg or flash.  
		/// </summary>
		/// <value>
		/// Value of Infragistics.UltraChart.Shared.Styles.RenderingType
		/// </value>
		[Infragistics.UltraChart.Resources.LocalizedDescription("SR_WebDeploymentScenario_RenderingType")]
		[DefaultValue(RenderingType.Image)]
		[NotifyParentProperty(true)]
		public RenderingType RenderingType
		{
			get { return this.renderingType; }
			set
			{
				this.renderingType = value;
				// Changing the rendering type changes the file extension chosen in
				// UpdateCircularFilenames, so the chart is told to refresh.
				this.UpdateAll(false, false);
			}
		} 

		/// <summary>
		/// Returns a description of this instance.
		/// </summary>
		public override string ToString()
		{
			return scenario.ToString();
		}

		/// <summary>
		/// Calculates the next sequential file name.
		/// </summary>
		public void UpdateCircularFilenames(String mappedPath)
		{
			// Starts at -1 so that when no matching file exists the increment below yields
			// sequence 0.
			long Snum = -1;
			// Modulus for the rotation; stays 1 when the URL has no #SEQNUM token, but is only
			// used inside that branch.
			long seqUpper = 1;

            String ImgURL = ClientScript.ResolveUrl(ImageURL, null);

			String fileName         = ImgURL;
			String fileRelPath      = "";

			// Splits the resolved URL into folder part and file name; e.g.
			// "/app/ChartImages/Chart_#SEQNUM(100).png" gives fileRelPath "/app/ChartImages/" and
			// fileName "Chart_#SEQNUM(100).png".
			String[] terms  = fileName.Split('/');

			if (terms.Length > 1)
			{
				// Walks backwards and prepends, so the folders keep their original order and each
				// is followed by "/".
				for (int x = terms.Length-2; x > -1; x--)
				{
					fileRelPath = terms[x] + "/" + fileRelPath;
				}
				fileName = terms[terms.Length-1];
			}

			String FilePathforReg = (string)fileName.Clone();
			String imageName = (string)fileName.Clone();

			// Matches "#SEQNUM(n)" with optional spaces; group 1 holds n, the number of file names
			// in the rotation.
			String RegEX  = "#SEQNUM\\s*\\(\\s*(\\d+)\\s*\\)";

			// Keeps track of the newest file
			DateTime newest = DateTime.MinValue;


			if (Regex.Match(fileName, RegEX).Success)
			{
				MatchCollection m = Regex.Matches(fileName, RegEX);
                // Only the first token sets the rotation size; an n too large for long makes Parse
                // throw.
                seqUpper = Int64.Parse( m[0].Groups[1].Value );

				// Builds a directory wildcard, e.g. "Chart_*.png*"; the trailing "*" lets files
				// whose extension was changed below still match.
				fileName = Regex.Replace(fileName, RegEX, @"*");
				fileName = fileName + "*";

				// Builds a regex that captures the sequence number from an existing file name; the
				// dot in the extension stays unescaped and matches any character.
				FilePathforReg = Regex.Replace(FilePathforReg, RegEX, @"\s*(\d+)\s*");
				// Placeholder that is replaced by the next sequence number once it is known.
				imageName = Regex.Replace(imageName, RegEX, @"KXRX");

                // SVG and Flash output use a different extension, so the pattern, wildcard and
                // name must all change together or existing files would not be found.
                if (this.RenderingType == RenderingType.Svg)
                {
                    fileName = SvgContainer.SetSvgExtension(fileName);
                    imageName = SvgContainer.SetSvgExtension(imageName);
                    FilePathforReg = SvgContainer.SetSvgExtension(FilePathforReg);
                }

                if (this.RenderingType == RenderingType.Flash)
                {
                    fileName = FlashContainer.SetSwfExtension(fileName);
                    imageName = FlashContainer.SetSwfExtension(imageName);
                    FilePathforReg = FlashContainer.SetSwfExtension(FilePathforReg);
                }


				// Throws if mappedPath does not exist; the caller must map and create the folder
				// first.
				String[] matchFiles = Directory.GetFiles(mappedPath, fileName);

				foreach (String FileMatchName in matchFiles)
				{
					MatchCollection numstr = Regex.Matches(FileMatchName, FilePathforReg);

					if ((numstr.Count > 0) && numstr[0].Success) // atleast a match
					{
						// The sequence number of the most recently written file wins, not the
						// highest number, so rotation continues after wrap-around.
						long parsedseq = Int64.Parse( numstr[0].Groups[1].Value );
						DateTime getlastwritetime = new FileInfo(FileMatchName).LastWriteTime;

                        // Files with equal write times keep the first one found.
                        if (getlastwritetime.CompareTo(newest) > 0)
						{
							newest = getlastwritetime;
							Snum = parsedseq;
						}
					} // match found
				} // end of foreach

				Snum++;
				// Wraps the sequence; with n = 100 and newest file Chart_99.png the next name is
				// Chart_0.png. An n of 0 makes this divide by zero.
				Snum %= seqUpper;
				imageName = imageName.Replace("KXRX", Snum+"");
			}

            // Without a #SEQNUM token imageName is the plain file name, so every request writes to
            // the same file.
            imageURLResolved1 = fileRelPath + imageName;
            // The folder separator is the platform's (a backslash names a file under Mono on Linux).
            filePathResolved1 = System.IO.Path.Combine(mappedPath, imageName);

            // The second path pair is the same name prefixed with "Base_" in the same folder.
            imageURLResolved2 = fileRelPath + "Base_" + imageName;
            filePathResolved2 = System.IO.Path.Combine(mappedPath, "Base_" + imageName);
		}
				
		/// <summary>
		/// Supports serialization of this instance.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerialize()
		{
			// The object is persisted when any of its four serializable settings differs from the
			// default; RenderingType is not included here.
			return (ShouldSerializeFilePath() ||
					ShouldSerializeImageType() ||
					ShouldSerializeImageURL() ||
					ShouldSerializeScenario());
		}

		/// <summary>
		/// Called by the designer to reset the object to its defaults.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Reset()
		{
			// Each reset goes through the property setter, so any logic added to the setters also
			// runs on reset.
			ResetFilePath();
			ResetImageType();
			ResetImageURL();
			ResetScenario();
		}
	} // end of class WebDeploymentScenario
} // end of namespace
