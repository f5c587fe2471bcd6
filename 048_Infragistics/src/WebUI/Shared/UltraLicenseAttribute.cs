/*
 * Builds a class-level licensing attribute whose list of licensed-with products is created once,
 * in the static constructor, and shared by every instance. The constructor only hands the
 * component name to the base type, and the overridden getter returns the static array. That array
 * is filled from a fixed version string. Its major and minor parts are passed into every entry.
 * Two two-digit codes derived from them are appended to per-group prefixes to form each entry's
 * code string.
 */
using System;

namespace Infragistics.WebUI.Shared
{
    /// <summary>
    /// AllowMultiple is left at its default of false, so the attribute can be applied at most once
    /// to a class and to nothing but classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
		internal sealed class UltraLicenseAttribute : UltraLicenseAttributeBase
	{
		/// <summary>
		/// The component name is passed unchanged to the base constructor; nothing else is set per
		/// instance.
		/// </summary>
		internal UltraLicenseAttribute(string componentName) : base(componentName)
		{
		}

		/// <summary>
		/// Returns the same array object on every call and for every instance, because it lives in
		/// a static field. Changing an element through this property would be seen by all callers.
		/// </summary>
		public override UltraProductInfoBase[] LicensedWithProducts
		{
			get
			{
				return products;
			}
		}

        #region Set products
        /// <summary>
        /// Assigned only in the static constructor. Readonly blocks reassigning the field, but it
        /// does not stop the array's elements from being replaced.
        /// </summary>
        private static readonly UltraProductInfoBase[] products;

        /// <summary>
        /// The runtime runs this once, before the type is first used, so products is filled before
        /// any read of LicensedWithProducts.
        /// </summary>
        static UltraLicenseAttribute()
        {
            // The major and minor parts parsed from this string drive both derived codes and are
            // also passed to every product entry.
            System.Version version = new System.Version( "11.1.20111.2238" );
			// In the default unchecked context the byte cast keeps only the low eight bits, so
			// only components up to 255 pass through unchanged.
			byte major = (byte)version.Major;
			byte minor = (byte)version.Minor;
            // With major 11 and minor 1: 11 * 2 + 1 - 19 = 4, plus 9 gives 13. Raising minor by
            // one raises the result by one; raising major by one raises it by two.
            int gcv = ( major * 2 + minor - 19 ) + 9;
            // The "00" format pads to at least two digits, so 13 stays "13" and 7 would become
            // "07". A value of 100 or more gives three digits and lengthens every code built from
            // it.
            string gcvStr = gcv.ToString("00");
            // This is always three less than gcv. For 13 that gives 10, formatted as "10"; a gcv
            // below 3 would yield a leading minus sign.
            string ccv = ( gcv - 3 ).ToString( "00" );
            
            // Every entry below receives this same product type, along with the same major and
            // minor.
            ProductType type = ProductType.WebDesktop;

            // Each group has six entries. The first three pair its three paths with the group's
            // first prefix plus gcvStr. The last three repeat the same paths and GUIDs with a
            // second prefix plus ccv. The array keeps this listing order.
            products = new UltraProductInfoBase[]
            {
                #region NetAdvantage Ultimate
				new UltraProductInfo( "NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR2x", "91" + gcvStr, new Guid( "{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}" ), true, type, major, minor ),
				new UltraProductInfo( "NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR3x", "91" + gcvStr, new Guid( "{0D4F3CEC-1B84-4990-990B-8A4B8159A8B5}" ), true, type, major, minor ),
                new UltraProductInfo("NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR4x", "91" + gcvStr, new Guid("{FF3F5058-C056-4108-A51A-C46E7473A380}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage Ultimate",@"Infragistics\NetAdvantage\CLR2x", "52" + ccv, new Guid("{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR3x", "52" + ccv, new Guid("{0D4F3CEC-1B84-4990-990B-8A4B8159A8B5}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage Ultimate", @"Infragistics\NetAdvantage\CLR4x", "52" + ccv, new Guid("{FF3F5058-C056-4108-A51A-C46E7473A380}"), true, type, major, minor),

                #endregion //NetAdvantage Ultimate

                #region  NetAdvantage for .NET

				new UltraProductInfo( "NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR2x", "92" + gcvStr, new Guid( "{FCF31B8B-A325-4C88-9D25-889697B7902C}" ), true, type, major, minor ),
				new UltraProductInfo( "NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR3x", "92" + gcvStr, new Guid( "{5DEBFEDC-01EA-40c5-8E82-1BC473248E95}" ), true, type, major, minor ),
                new UltraProductInfo("NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR4x", "92" + gcvStr, new Guid("{1A49E383-3A27-4f13-BCEB-7D07AA077E01}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage for .NET",  @"Infragistics\NetAdvantage\Net\CLR2x", "53" + ccv, new Guid("{FCF31B8B-A325-4C88-9D25-889697B7902C}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR3x", "53" + ccv, new Guid("{5DEBFEDC-01EA-40c5-8E82-1BC473248E95}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage for .NET", @"Infragistics\NetAdvantage\Net\CLR4x", "53" + ccv, new Guid("{1A49E383-3A27-4f13-BCEB-7D07AA077E01}"), true, type, major, minor),

                #endregion // NetAdvantage for .NET

                #region NetAdvantage Select

				new UltraProductInfo( "NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR2x", "93" + gcvStr, new Guid( "{65FF9BF3-D092-44AE-8DF9-7538186926DD}" ), true, type, major, minor ),
				new UltraProductInfo( "NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR3x", "93" + gcvStr, new Guid( "{99BEC9DA-FA15-4a26-8095-EC3CF1DEFA2A}" ), true, type, major, minor ),
                new UltraProductInfo("NetAdvantage Select",  @"Infragistics\NetAdvantage\Net\Full\CLR4x", "93" + gcvStr, new Guid("{0EAA6A3D-8E4F-40DA-9876-6BFAC3C9659D}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR2x", "54" + ccv, new Guid("{65FF9BF3-D092-44AE-8DF9-7538186926DD}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR3x", "54" + ccv, new Guid("{99BEC9DA-FA15-4a26-8095-EC3CF1DEFA2A}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage Select", @"Infragistics\NetAdvantage\Net\Full\CLR4x", "54" + ccv, new Guid("{0EAA6A3D-8E4F-40DA-9876-6BFAC3C9659D}"), true, type, major, minor),
                
                #endregion // NetAdvantage Select

                #region NetAdvantage Web Client

				new UltraProductInfo( "NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR2x", "94" + gcvStr , new Guid( "{97A06D93-5B3B-47F6-9574-8E468CD26A79}" ), true, type, major, minor ),
				new UltraProductInfo( "NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR3x", "94" + gcvStr, new Guid( "{B3910BE2-00A6-4bfa-ADC3-7691CA93A38B}" ), true, type, major, minor ),
                new UltraProductInfo("NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR4x", "94" + gcvStr, new Guid("{A6864099-FAEB-4D9F-BE75-B88B4BF1423F}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR2x", "55" + ccv, new Guid("{97A06D93-5B3B-47F6-9574-8E468CD26A79}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR3x", "55" + ccv, new Guid("{B3910BE2-00A6-4bfa-ADC3-7691CA93A38B}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage Web Client", @"Infragistics\NetAdvantage\Net\Full\ASP.NET\CLR4x", "55" + ccv, new Guid("{A6864099-FAEB-4D9F-BE75-B88B4BF1423F}"), true, type, major, minor),

                #endregion // NetAdvantage Web Client

                #region NetAdvantage For ASP.NET
				new UltraProductInfo( "NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR2x", "47" + gcvStr, new Guid( "{DF412E84-7A79-4c9c-A778-D9A721DE2D2F}" ), true, type, major, minor ),
				new UltraProductInfo( "NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR3x", "47" + gcvStr, new Guid( "{2504C93F-93A5-49bb-812A-4F8C9E339616}" ), true, type, major, minor ),
                new UltraProductInfo("NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR4x", "47" + gcvStr, new Guid("{35F6F8BC-92E0-4FC2-93DA-1542E20F423F}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR2x", "26" + ccv, new Guid("{DF412E84-7A79-4c9c-A778-D9A721DE2D2F}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR3x", "26" + ccv, new Guid("{2504C93F-93A5-49bb-812A-4F8C9E339616}"), true, type, major, minor),
                new UltraProductInfo("NetAdvantage for ASP.NET", @"Infragistics\NetAdvantage\Net\Self\ASP.NET\CLR4x", "26" + ccv, new Guid("{35F6F8BC-92E0-4FC2-93DA-1542E20F423F}"), true, type, major, minor)
                #endregion // NetAdvantage For ASP.NET
            };
        }
        #endregion //Set products
	}
}
