/*
 * Builds, once per application domain, a fixed table of product entries that this class-only
 * attribute reports as the products able to license the class it marks. The static constructor
 * reads the product build string and derives two two-digit codes from its major and minor parts.
 * It appends those codes to per-product prefixes, and every entry also carries a name, a path, a
 * GUID and the same major and minor bytes. Instances hold only the component name passed to the
 * base class, and the LicensedWithProducts override returns the shared table.
 */
using System;
using System.Web.UI;
using System.Web;
using System.Security.Permissions;
using System.Resources;

using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.Shared
{
    /// <summary>
    /// Restricted to classes by the usage attribute. The type is internal, so only this assembly
    /// can apply it.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Class)]
    internal sealed class UltraLicenseAttribute : UltraLicenseAttributeBase
    {
		/// <summary>
		/// Static and readonly, so it is assigned only in the static constructor and then shared by
		/// every instance of the attribute.
		/// </summary>
		private static readonly UltraProductInfoBase[] products;
		
		/// <summary>
		/// Runs once, before the type is first used. An exception here surfaces as a
		/// TypeInitializationException and leaves the type unusable for the rest of the application
		/// domain.
		/// </summary>
		static UltraLicenseAttribute( )
		{
			// The Version(string) constructor needs at least a major and a minor part and throws
			// on any other format, which aborts the static constructor.
			Version version = new Version( Infragistics.Shared.ProductVersion.ProductOnlyBuildNumber );
			// Narrowed to byte. The same major and minor bytes are passed to every entry below, so
			// all entries share one version.
			byte major = (byte)version.Major;
			byte minor = (byte)version.Minor;
			// The arithmetic is done in int after the bytes are promoted. For example, with major
			// 11 and minor 1, 33 + 1 - 31 + 11 gives 14; each minor step adds 1 and each major
			// step adds 3.
			int assemblyVersion = (major * 3) + minor - 31 + 11;
			string clrVersion2;
			string clrVersion3;
			// The same product type is applied to every entry.
			ProductType productType = ProductType.Public;

			// The "00" format pads to at least two digits: 14 becomes "14" and 5 becomes "05".
			// However, 123 stays "123" and a negative value keeps its minus sign, so the appended
			// code is exactly two characters only for values 0 to 99.
			clrVersion2 = assemblyVersion.ToString( "00" );
			// Always three less than the first code. Continuing the example, 14 gives 11 and the
			// string "11", and a first code below 3 makes this negative.
			int clr3Int = assemblyVersion - 3;
			clrVersion3 = clr3Int.ToString( "00" );

			// Entries are grouped by product name. Within a group, each path appears once with the
			// first code and once with the second, and both entries share that path's GUID. Each
			// third argument is a two-character prefix followed by a derived code, so "91" + "14"
			// gives "9114". Every entry passes true, the same product type, and the same major and
			// minor.
			products = new UltraProductInfoBase[]	{ 
				//---------------------- NetAdvantage Ultimate ----------------------------
				new UltraProductInfo( "NetAdvantage Ultimate", 
					"Infragistics\\NetAdvantage\\CLR2x", 
					"91" + clrVersion2, 
					new Guid("{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}"), 
					true, productType, major, minor ),
            
                new UltraProductInfo( "NetAdvantage Ultimate", 
                    "Infragistics\\NetAdvantage\\CLR3x", 
                    "91" + clrVersion2, 
                    new Guid("{0D4F3CEC-1B84-4990-990B-8A4B8159A8B5}"), 
                    true, productType, major, minor ),

                new UltraProductInfo( "NetAdvantage Ultimate", 
                    "Infragistics\\NetAdvantage\\CLR4x", 
                    "91" + clrVersion2, 
                    new Guid("{FF3F5058-C056-4108-A51A-C46E7473A380}"), 
                    true, productType, major, minor ),            

                new UltraProductInfo( "NetAdvantage Ultimate", 
					"Infragistics\\NetAdvantage\\CLR2x", 
					"52" + clrVersion3, 
					new Guid("{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}"), 
					true, productType, major, minor ),
            
                new UltraProductInfo( "NetAdvantage Ultimate", 
                    "Infragistics\\NetAdvantage\\CLR3x", 
                    "52" + clrVersion3, 
                    new Guid("{0D4F3CEC-1B84-4990-990B-8A4B8159A8B5}"), 
                    true, productType, major, minor ),

                new UltraProductInfo( "NetAdvantage Ultimate", 
                    "Infragistics\\NetAdvantage\\CLR4x", 
                    "52" + clrVersion3, 
                    new Guid("{FF3F5058-C056-4108-A51A-C46E7473A380}"), 
                    true, productType, major, minor ),
            
                //---------------------- NetAdvantage for ASP.NET ----------------------------
                new UltraProductInfo( "NetAdvantage for ASP.NET", 
					"Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR2x", 
					"47" + clrVersion2, 
					new Guid("{DF412E84-7A79-4c9c-A778-D9A721DE2D2F}"), 
					true, productType, major, minor ),
            
                new UltraProductInfo( "NetAdvantage for ASP.NET", 
                    "Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR3x", 
                    "47" + clrVersion2, 
                    new Guid("{2504C93F-93A5-49bb-812A-4F8C9E339616}"), 
                    true, productType, major, minor ),

                new UltraProductInfo( "NetAdvantage for ASP.NET", 
                    "Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR4x", 
                    "47" + clrVersion2, 
                    new Guid("{35F6F8BC-92E0-4FC2-93DA-1542E20F423F}"), 
                    true, productType, major, minor ),         

                new UltraProductInfo( "NetAdvantage for ASP.NET", 
					"Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR2x", 
					"26" + clrVersion3, 
					new Guid("{DF412E84-7A79-4c9c-A778-D9A721DE2D2F}"), 
					true, productType, major, minor ),
            
                new UltraProductInfo( "NetAdvantage for ASP.NET", 
                    "Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR3x", 
                    "26" + clrVersion3, 
                    new Guid("{2504C93F-93A5-49bb-812A-4F8C9E339616}"), 
                    true, productType, major, minor ),

                new UltraProductInfo( "NetAdvantage for ASP.NET", 
                    "Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR4x", 
                    "26" + clrVersion3, 
                    new Guid("{35F6F8BC-92E0-4FC2-93DA-1542E20F423F}"), 
                    true, productType, major, minor ),
            
                //---------------------- NetAdvantage for .NET ----------------------------
                new UltraProductInfo( "NetAdvantage for .NET", 
					"Infragistics\\NetAdvantage\\Net\\CLR2x", 
					"92" + clrVersion2, 
					new Guid("{FCF31B8B-A325-4C88-9D25-889697B7902C}"), 
					true, productType, major, minor ),
            
                new UltraProductInfo( "NetAdvantage for .NET", 
                    "Infragistics\\NetAdvantage\\Net\\CLR3x", 
                    "92" + clrVersion2, 
                    new Guid("{5DEBFEDC-01EA-40c5-8E82-1BC473248E95}"), 
                    true, productType, major, minor ),

                new UltraProductInfo( "NetAdvantage for .NET", 
					"Infragistics\\NetAdvantage\\Net\\CLR2x", 
					"53" + clrVersion3, 
					new Guid("{FCF31B8B-A325-4C88-9D25-889697B7902C}"), 
					true, productType, major, minor ),
            
                new UltraProductInfo( "NetAdvantage for .NET", 
                    "Infragistics\\NetAdvantage\\Net\\CLR3x", 
                    "53" + clrVersion3, 
                    new Guid("{5DEBFEDC-01EA-40c5-8E82-1BC473248E95}"), 
                    true, productType, major, minor ),
            
                //---------------------- NetAdvantage Select ----------------------------
                new UltraProductInfo( "NetAdvantage Select", 
					"Infragistics\\NetAdvantage\\Net\\Full\\CLR2x", 
					"93" + clrVersion2, 
					new Guid("{65FF9BF3-D092-44AE-8DF9-7538186926DD}"), 
					true, productType, major, minor ),
            
                new UltraProductInfo( "NetAdvantage Select", 
                    "Infragistics\\NetAdvantage\\Net\\Full\\CLR3x", 
                    "93" + clrVersion2, 
                    new Guid("{99BEC9DA-FA15-4a26-8095-EC3CF1DEFA2A}"), 
                    true, productType, major, minor ),

                new UltraProductInfo( "NetAdvantage Select", 
                    "Infragistics\\NetAdvantage\\Net\\Full\\CLR4x", 
                    "93" + clrVersion2, 
                    new Guid("{0EAA6A3D-8E4F-40DA-9876-6BFAC3C9659D}"), 
                    true, productType, major, minor ),

                new UltraProductInfo( "NetAdvantage Select", 
					"Infragistics\\NetAdvantage\\Net\\Full\\CLR2x", 
					"54" + clrVersion3, 
					new Guid("{65FF9BF3-D092-44AE-8DF9-7538186926DD}"), 
					true, productType, major, minor ),
            
                new UltraProductInfo( "NetAdvantage Select", 
                    "Infragistics\\NetAdvantage\\Net\\Full\\CLR3x", 
                    "54" + clrVersion3, 
                    new Guid("{99BEC9DA-FA15-4a26-8095-EC3CF1DEFA2A}"), 
                    true, productType, major, minor ),

                new UltraProductInfo( "NetAdvantage Select", 
                    "Infragistics\\NetAdvantage\\Net\\Full\\CLR4x", 
                    "54" + clrVersion3, 
                    new Guid("{0EAA6A3D-8E4F-40DA-9876-6BFAC3C9659D}"), 
                    true, productType, major, minor ),
            
                //---------------------- NetAdvantage Web Client ----------------------------
                new UltraProductInfo( "NetAdvantage Web Client", 
					"Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR2x", 
					"94" + clrVersion2, 
					new Guid("{97A06D93-5B3B-47F6-9574-8E468CD26A79}"), 
					true, productType, major, minor ),
            
                new UltraProductInfo( "NetAdvantage Web Client", 
                    "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR3x", 
                    "94" + clrVersion2, 
                    new Guid("{B3910BE2-00A6-4bfa-ADC3-7691CA93A38B}"), 
                    true, productType, major, minor ),

                new UltraProductInfo( "NetAdvantage Web Client", 
                    "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR4x", 
                    "94" + clrVersion2, 
                    new Guid("{A6864099-FAEB-4D9F-BE75-B88B4BF1423F}"), 
                    true, productType, major, minor ),                

                new UltraProductInfo( "NetAdvantage Web Client", 
					"Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR2x", 
					"55" + clrVersion3, 
					new Guid("{97A06D93-5B3B-47F6-9574-8E468CD26A79}"), 
					true, productType, major, minor ),
            
                new UltraProductInfo( "NetAdvantage Web Client", 
                    "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR3x", 
                    "55" + clrVersion3, 
                    new Guid("{B3910BE2-00A6-4bfa-ADC3-7691CA93A38B}"), 
                    true, productType, major, minor ),

                new UltraProductInfo( "NetAdvantage Web Client", 
                    "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR4x", 
                    "55" + clrVersion3, 
                    new Guid("{A6864099-FAEB-4D9F-BE75-B88B4BF1423F}"), 
                    true, productType, major, minor )
            };
            
		}
		/// <summary>
		/// Internal, so only code in this assembly can construct it. componentName goes straight to
		/// the base constructor and is not used here.
		/// </summary>
		internal UltraLicenseAttribute( string componentName )
            : base( componentName )
        {
        }

		/// <summary>
		/// Returns the single shared array built by the static constructor, not a copy. Every
		/// instance and caller sees the same entries, so writing into the array changes them for
		/// all.
		/// </summary>
		public override UltraProductInfoBase[] LicensedWithProducts
		{
			get
			{
				return products;
			}
		}
	}
}
