/*
 * Marks a class as licensed and supplies a fixed table of the product records it is licensed with.
 * The table is a static array built once, when the type is first used. Every entry takes its major
 * and minor numbers from the single ReleaseVersion field, so changing that field moves all entries
 * together. The constructor only passes the component name on, and LicensedWithProducts returns
 * the table. Static initializers run in the order they are written, so ReleaseVersion must stay
 * declared above the table; otherwise it would still be null while the table is built, and type
 * initialization would fail.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;


namespace Infragistics.WebUI.Shared
{
	#region UltraLicenseAttribute class

	/// <summary>
	/// Used for licensing.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class UltraLicenseAttribute : UltraLicenseAttributeBase
	{
		// specify the release version so it is easier to determine
		// which set of info strings should be used
		private static readonly Version ReleaseVersion = new Version("11.1.20111.2238");

		// the information about the products with which this component
		// is licensed, returned from the LicensedWithProducts property.
		private static readonly UltraProductInfoBase[] products =
			new UltraProductInfoBase[]
		{
			new UltraProductInfo("NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR2x", "9111201", new Guid("{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR3x", "9111201", new Guid("{0D4F3CEC-1B84-4990-990B-8A4B8159A8B5}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR4x", "9111201", new Guid("{FF3F5058-C056-4108-A51A-C46E7473A380}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR2x", "5211012", new Guid("{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR3x", "5211012", new Guid("{0D4F3CEC-1B84-4990-990B-8A4B8159A8B5}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR4x", "5211012", new Guid("{FF3F5058-C056-4108-A51A-C46E7473A380}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR2x", "4711201", new Guid("{DF412E84-7A79-4c9c-A778-D9A721DE2D2F}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR3x", "4711201", new Guid("{2504C93F-93A5-49bb-812A-4F8C9E339616}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR4x", "4711201", new Guid("{35F6F8BC-92E0-4FC2-93DA-1542E20F423F}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR2x", "2612011", new Guid("{DF412E84-7A79-4c9c-A778-D9A721DE2D2F}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR3x", "2612011", new Guid("{2504C93F-93A5-49bb-812A-4F8C9E339616}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR4x", "2612011", new Guid("{35F6F8BC-92E0-4FC2-93DA-1542E20F423F}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR2x", "9211201", new Guid("{FCF31B8B-A325-4C88-9D25-889697B7902C}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR3x", "9211201", new Guid("{5DEBFEDC-01EA-40c5-8E82-1BC473248E95}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR2x", "5311012", new Guid("{FCF31B8B-A325-4C88-9D25-889697B7902C}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR3x", "5311012", new Guid("{5DEBFEDC-01EA-40c5-8E82-1BC473248E95}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR2x", "9311201", new Guid("{65FF9BF3-D092-44AE-8DF9-7538186926DD}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR3x", "9311201", new Guid("{99BEC9DA-FA15-4a26-8095-EC3CF1DEFA2A}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR4x", "9311201", new Guid("{0EAA6A3D-8E4F-40DA-9876-6BFAC3C9659D}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR2x", "5411012", new Guid("{65FF9BF3-D092-44AE-8DF9-7538186926DD}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR3x", "5411012", new Guid("{99BEC9DA-FA15-4a26-8095-EC3CF1DEFA2A}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR4x", "5411012", new Guid("{0EAA6A3D-8E4F-40DA-9876-6BFAC3C9659D}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR2x", "9411201", new Guid("{97A06D93-5B3B-47F6-9574-8E468CD26A79}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR3x", "9411201", new Guid("{B3910BE2-00A6-4bfa-ADC3-7691CA93A38B}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR4x", "9411201", new Guid("{A6864099-FAEB-4D9F-BE75-B88B4BF1423F}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR2x", "5511012", new Guid("{97A06D93-5B3B-47F6-9574-8E468CD26A79}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR3x", "5511012", new Guid("{B3910BE2-00A6-4bfa-ADC3-7691CA93A38B}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor),
			new UltraProductInfo("NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR4x", "5511012", new Guid("{A6864099-FAEB-4D9F-BE75-B88B4BF1423F}"), true, ProductType.WalletOnly, ReleaseVersion.Major, ReleaseVersion.Minor)
		};

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="UltraLicenseAttribute"/>
		/// </summary>
		/// <param name="componentName">The name of the component.</param>
		internal UltraLicenseAttribute(string componentName) : base (componentName) 
		{
		}
		#endregion //Constructor

		#region LicensedWithProducts

		/// <summary>
		/// Returns an array of <see cref="UltraProductInfo"/>s with which this component is licensed.
		/// </summary>		
		public override UltraProductInfoBase[] LicensedWithProducts
		{
			// Overrides the base member, so code holding only an UltraLicenseAttributeBase
			// reference still reaches this table through virtual dispatch. The getter does no work
			// and allocates nothing on each call. The result is the same for every instance,
			// whatever component name the instance was built with.
			get
			{
				// Returns the static array itself, not a copy, so every caller gets the same
				// object; writing an element through it would change the table for all instances
				// in the process. The 28 entries come in pairs: each product name and path appears
				// once for each of two code strings, with the same Guid both times.
				return products;
			}
		}

		#endregion //LicensedWithProducts
	}

	#endregion //UltraLicenseAttribute class
}
