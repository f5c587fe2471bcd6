/*
 * Attaches licensing data to a class. The attribute passes a component name to its base class and
 * exposes a fixed table of product entries through LicensedWithProducts. The static constructor
 * builds that table once from a version string. The version's major and minor parts produce two
 * two-digit suffixes: current entries use one, and legacy entries use another three lower. Every
 * instance returns the same static array, so all attributed classes share one table.
 */
using System;

namespace Infragistics.WebUI.Shared
{
	/// <summary>
	/// UltraLicenseAttribute
	/// </summary>
	/// <external/>
	[AttributeUsage (AttributeTargets.Class)]
	internal sealed class UltraLicenseAttribute : UltraLicenseAttributeBase
	{
		/// <summary>
		/// The constructor only forwards the component name. The product table does not depend on
		/// it, so instances differ only in that name.
		/// </summary>
		internal UltraLicenseAttribute (string componentName) : base ( componentName )
		{
		}
					
		/// <summary>
		/// Gets an array of UltraProductInfoBase structures that represent the controls the component belongs to.
		/// </summary>
		public override UltraProductInfoBase[] LicensedWithProducts
		{
			// Returns the static array itself, not a copy, so writing into one of its slots
			// changes what every instance reports.
			get { return products; }
		}

		/// <summary>
		/// Runs once before the type is first used, so products is filled before any read of
		/// LicensedWithProducts.
		/// </summary>
		static UltraLicenseAttribute ()
		{
			// Major and Minor of this version go into every entry and into both suffixes, so
			// editing this string changes all 28 codes together.
			System.Version version = new System.Version ("11.1.20111.2238");
			// For 11.1.20111.2238 these casts give major 11 and minor 1.
			byte major = (byte)version.Major;
			byte minor = (byte)version.Minor;

			// The byte operands are promoted to int. Worked through: 11 * 3 + 1 - 31 + 11 = 14.
			int lastDigit = ( major * 3 ) + minor - 31 + 11;
			// The "00" format pads to at least two digits, so 7 would become "07" and 100 or more
			// would give three digits. Here currentSuffix is "14" and legacySuffix is (14 - 3) =
			// "11".
			string currentSuffix = lastDigit.ToString ("00");
			string legacySuffix = ( lastDigit - 3 ).ToString ("00");
			
			// Every entry in the table uses this one ProductType value.
			ProductType noCharge = ProductType.RuntimeNoCharge;
			
			// The declared size of 28 must equal the initializer count, or the code does not
			// compile. Entries come in five product groups. Each group lists its current entries
			// (prefix plus currentSuffix), then legacy entries with the same names, paths and
			// Guids but another prefix plus legacySuffix. That gives 6 each for Ultimate, ASP.NET,
			// Select and Web Client, and 4 for .NET, which has no CLR4x path. For example,
			// Ultimate yields "9114" and "5211".
			products = new UltraProductInfoBase [28] {
				// Ultimate
				new UltraProductInfo ( "NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR2x", "91" + currentSuffix, new Guid("{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR3x", "91" + currentSuffix, new Guid("{0D4F3CEC-1B84-4990-990B-8A4B8159A8B5}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR4x", "91" + currentSuffix, new Guid("{FF3F5058-C056-4108-A51A-C46E7473A380}"), true, noCharge, major, minor ),
				// legacy only
				new UltraProductInfo ( "NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR2x", "52" + legacySuffix, new Guid("{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR3x", "52" + legacySuffix, new Guid("{0D4F3CEC-1B84-4990-990B-8A4B8159A8B5}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR4x", "52" + legacySuffix, new Guid("{FF3F5058-C056-4108-A51A-C46E7473A380}"), true, noCharge, major, minor ),
				
				// ASP.NET
				new UltraProductInfo ( "NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR2x", "47" + currentSuffix, new Guid("{DF412E84-7A79-4c9c-A778-D9A721DE2D2F}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR3x", "47" + currentSuffix, new Guid("{2504C93F-93A5-49bb-812A-4F8C9E339616}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR4x", "47" + currentSuffix, new Guid("{35F6F8BC-92E0-4FC2-93DA-1542E20F423F}"), true, noCharge, major, minor ),
				// legacy only
				new UltraProductInfo ( "NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR2x", "26" + legacySuffix, new Guid("{DF412E84-7A79-4c9c-A778-D9A721DE2D2F}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR3x", "26" + legacySuffix, new Guid("{2504C93F-93A5-49bb-812A-4F8C9E339616}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR4x", "26" + legacySuffix, new Guid("{35F6F8BC-92E0-4FC2-93DA-1542E20F423F}"), true, noCharge, major, minor ),

				// NetAdvantage
				new UltraProductInfo ( "NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR2x", "92" + currentSuffix, new Guid("{FCF31B8B-A325-4C88-9D25-889697B7902C}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR3x", "92" + currentSuffix, new Guid("{5DEBFEDC-01EA-40c5-8E82-1BC473248E95}"), true, noCharge, major, minor ),
				// legacy only
				new UltraProductInfo ( "NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR2x", "53" + legacySuffix, new Guid("{FCF31B8B-A325-4C88-9D25-889697B7902C}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR3x", "53" + legacySuffix, new Guid("{5DEBFEDC-01EA-40c5-8E82-1BC473248E95}"), true, noCharge, major, minor ),
				
				// Select
				new UltraProductInfo ( "NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR2x", "93" + currentSuffix, new Guid("{65FF9BF3-D092-44AE-8DF9-7538186926DD}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR3x", "93" + currentSuffix, new Guid("{99BEC9DA-FA15-4a26-8095-EC3CF1DEFA2A}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR4x", "93" + currentSuffix, new Guid("{0EAA6A3D-8E4F-40DA-9876-6BFAC3C9659D}"), true, noCharge, major, minor ),
				// legacy only
				new UltraProductInfo ( "NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR2x", "54" + legacySuffix, new Guid("{65FF9BF3-D092-44AE-8DF9-7538186926DD}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR3x", "54" + legacySuffix, new Guid("{99BEC9DA-FA15-4a26-8095-EC3CF1DEFA2A}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR4x", "54" + legacySuffix, new Guid("{0EAA6A3D-8E4F-40DA-9876-6BFAC3C9659D}"), true, noCharge, major, minor ),
				
				// Web Client
				new UltraProductInfo ( "NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR2x", "94" + currentSuffix, new Guid("{97A06D93-5B3B-47F6-9574-8E468CD26A79}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR3x", "94" + currentSuffix, new Guid("{B3910BE2-00A6-4bfa-ADC3-7691CA93A38B}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR4x", "94" + currentSuffix, new Guid("{A6864099-FAEB-4D9F-BE75-B88B4BF1423F}"), true, noCharge, major, minor ),
				// legacy only
				new UltraProductInfo ( "NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR2x", "55" + legacySuffix, new Guid("{97A06D93-5B3B-47F6-9574-8E468CD26A79}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR3x", "55" + legacySuffix, new Guid("{B3910BE2-00A6-4bfa-ADC3-7691CA93A38B}"), true, noCharge, major, minor ),
				new UltraProductInfo ( "NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR4x", "55" + legacySuffix, new Guid("{A6864099-FAEB-4D9F-BE75-B88B4BF1423F}"), true, noCharge, major, minor )
				
			};
		}
		/// <summary>
		/// readonly fixes the reference once the static constructor has run, but the array's slots
		/// stay writable.
		/// </summary>
		private static readonly UltraProductInfoBase[] products;		
	}
}
