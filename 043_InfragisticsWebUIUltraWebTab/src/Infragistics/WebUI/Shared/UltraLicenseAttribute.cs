/*
 * Supplies a class-level licensing attribute whose only logic is a fixed table of product entries,
 * built once and returned through LicensedWithProducts. The static constructor parses a version
 * string and derives a two-digit code for the current release and a second code three lower. It
 * then pairs each product name and path with a two-digit prefix, a GUID, the AspNet product type
 * and the major and minor bytes. Every product and path combination appears twice: once with the
 * current code and once with the lower code, sharing the same GUID.
 */
namespace Infragistics.WebUI.Shared {
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    /// <summary>
    /// The attribute can only be placed on classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class UltraLicenseAttribute : UltraLicenseAttributeBase {

        /// <summary>
        /// The table is static, so it is built once per type and shared by every instance of the
        /// attribute.
        /// </summary>
        private static readonly UltraProductInfoBase[] products;

        /// <summary>
        /// The runtime runs this once, before the type is first used. Every value below comes from
        /// the version literal, so changing that literal shifts both codes in all 28 entries.
        /// </summary>
        static UltraLicenseAttribute() {
            // With this literal, Major is 11 and Minor is 1. The build and revision parts are
            // parsed but never read.
            Version version = new Version("11.1.20111.2238");
            // Major is an int, so the cast keeps only its low 8 bits. For 11 the value does not
            // change.
            byte major = (byte)version.Major;
            byte minor = (byte)version.Minor;
            // Worked through: 11 * 3 + 1 - 31 + 11 = 14.
            int currentCode = major * 3 + minor - 31 + 11;
            // The "00" format pads to at least two digits. So 14 gives "14", and a code of 5 would
            // give "05".
            string current = currentCode.ToString("00");
            // Worked through: 14 - 3 = 11, so previous is "11". Entries built with it accept the
            // lower code alongside the current one.
            string previous = (currentCode - 3).ToString("00");
            // All entries get the same product type. Only the name, path, key prefix and GUID
            // differ between them.
            ProductType productType = ProductType.AspNet;

            // Keys are a two-digit prefix followed by the derived code. For example, the first
            // entry's key is "91" + "14" = "9114", and its twin three rows later is "52" + "11" =
            // "5211". Within each product, the current-code rows come first, then the lower-code
            // rows, with paths in the same order. The two sets of rows for a path share one GUID.
            // NetAdvantage for .NET lists only the CLR2x and CLR3x paths, which gives 6 + 6 + 4 +
            // 6 + 6 = 28 entries.
            products = new UltraProductInfoBase[] {
                                        new UltraProductInfo("NetAdvantage Ultimate", "Infragistics\\NetAdvantage\\CLR2x", "91" + current, new Guid("{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Ultimate", "Infragistics\\NetAdvantage\\CLR3x", "91" + current, new Guid("{0D4F3CEC-1B84-4990-990B-8A4B8159A8B5}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Ultimate", "Infragistics\\NetAdvantage\\CLR4x", "91" + current, new Guid("{FF3F5058-C056-4108-A51A-C46E7473A380}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Ultimate", "Infragistics\\NetAdvantage\\CLR2x", "52" + previous, new Guid("{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Ultimate", "Infragistics\\NetAdvantage\\CLR3x", "52" + previous, new Guid("{0D4F3CEC-1B84-4990-990B-8A4B8159A8B5}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Ultimate", "Infragistics\\NetAdvantage\\CLR4x", "52" + previous, new Guid("{FF3F5058-C056-4108-A51A-C46E7473A380}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage for ASP.NET", "Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR2x", "47" + current, new Guid("{DF412E84-7A79-4c9c-A778-D9A721DE2D2F}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage for ASP.NET", "Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR3x", "47" + current, new Guid("{2504C93F-93A5-49bb-812A-4F8C9E339616}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage for ASP.NET", "Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR4x", "47" + current, new Guid("{35F6F8BC-92E0-4FC2-93DA-1542E20F423F}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage for ASP.NET", "Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR2x", "26" + previous, new Guid("{DF412E84-7A79-4c9c-A778-D9A721DE2D2F}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage for ASP.NET", "Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR3x", "26" + previous, new Guid("{2504C93F-93A5-49bb-812A-4F8C9E339616}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage for ASP.NET", "Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR4x", "26" + previous, new Guid("{35F6F8BC-92E0-4FC2-93DA-1542E20F423F}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage for .NET", "Infragistics\\NetAdvantage\\Net\\CLR2x", "92" + current, new Guid("{FCF31B8B-A325-4C88-9D25-889697B7902C}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage for .NET", "Infragistics\\NetAdvantage\\Net\\CLR3x", "92" + current, new Guid("{5DEBFEDC-01EA-40c5-8E82-1BC473248E95}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage for .NET", "Infragistics\\NetAdvantage\\Net\\CLR2x", "53" + previous, new Guid("{FCF31B8B-A325-4C88-9D25-889697B7902C}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage for .NET", "Infragistics\\NetAdvantage\\Net\\CLR3x", "53" + previous, new Guid("{5DEBFEDC-01EA-40c5-8E82-1BC473248E95}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Select", "Infragistics\\NetAdvantage\\Net\\Full\\CLR2x", "93" + current, new Guid("{65FF9BF3-D092-44AE-8DF9-7538186926DD}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Select", "Infragistics\\NetAdvantage\\Net\\Full\\CLR3x", "93" + current, new Guid("{99BEC9DA-FA15-4a26-8095-EC3CF1DEFA2A}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Select", "Infragistics\\NetAdvantage\\Net\\Full\\CLR4x", "93" + current, new Guid("{0EAA6A3D-8E4F-40DA-9876-6BFAC3C9659D}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Select", "Infragistics\\NetAdvantage\\Net\\Full\\CLR2x", "54" + previous, new Guid("{65FF9BF3-D092-44AE-8DF9-7538186926DD}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Select", "Infragistics\\NetAdvantage\\Net\\Full\\CLR3x", "54" + previous, new Guid("{99BEC9DA-FA15-4a26-8095-EC3CF1DEFA2A}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Select", "Infragistics\\NetAdvantage\\Net\\Full\\CLR4x", "54" + previous, new Guid("{0EAA6A3D-8E4F-40DA-9876-6BFAC3C9659D}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Web Client", "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR2x", "94" + current, new Guid("{97A06D93-5B3B-47F6-9574-8E468CD26A79}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Web Client", "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR3x", "94" + current, new Guid("{B3910BE2-00A6-4bfa-ADC3-7691CA93A38B}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Web Client", "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR4x", "94" + current, new Guid("{A6864099-FAEB-4D9F-BE75-B88B4BF1423F}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Web Client", "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR2x", "55" + previous, new Guid("{97A06D93-5B3B-47F6-9574-8E468CD26A79}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Web Client", "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR3x", "55" + previous, new Guid("{B3910BE2-00A6-4bfa-ADC3-7691CA93A38B}"), true, productType, major, minor),
                                        new UltraProductInfo("NetAdvantage Web Client", "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR4x", "55" + previous, new Guid("{A6864099-FAEB-4D9F-BE75-B88B4BF1423F}"), true, productType, major, minor)
                                    };
        }

        /// <summary>
        /// Only the component name is stored per instance, and it is passed to the base class. The
        /// product list comes from the shared static table, not from the constructor.
        /// </summary>
        internal UltraLicenseAttribute(string componentName) : base(componentName) { }

        /// <summary>
        /// Every instance returns the same array reference that the static constructor filled. The
        /// getter does not make a copy.
        /// </summary>
        public override UltraProductInfoBase[] LicensedWithProducts {
            get {
                return products;
            }
        }
    }
}
