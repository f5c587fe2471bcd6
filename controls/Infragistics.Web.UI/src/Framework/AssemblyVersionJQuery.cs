namespace Infragistics.Web.UI.Framework
{
    /// <summary>
    /// Represents the version of this product.
    /// </summary>
    /// <remarks>
    /// <p class="body">
    /// Note: This class contains string constants for general version information related to this product. Any of the constant values given here 
    /// may change in the future.
    /// </p>
    /// </remarks>
    public class AssemblyVersionJQuery
    {
        /// <summary>
        /// The last year in which this product was copyrighted. Intended to retrieve copyright information dynamically.
        /// </summary>
        public const string EndCopyrightYear = "2011";

        /// <summary>
        /// The version of the satellite contract supported by this product.
        /// </summary>
        public const string SatelliteContractVersion = "11.1.0.0";

        /// <summary>
        /// The major and minor portions of this product's version number.
        /// </summary>
        public const string MajorMinor = "11.1";

        /// <summary>
        /// The build portion of this product's version number.
        /// </summary>
        public const string Build = "20111";

        /// <summary>
        /// The string representation of the revision portion of this product's version number.
        /// </summary>
        public const string Revision = "2238";

        /// <summary>
        /// The public key token used by all assemblies for this product.
        /// </summary>
        internal const string PublicKeyToken = "7dd5c3163f2cd0cb";

        /// <summary>
        /// The string representation of this product's version, containing the major, minor, build, and revision numbers.
        /// </summary>
        public const string Version = MajorMinor + "." + Build + "." + Revision;

        /// <summary>
        /// The string representation of the assembly version used in this product.
        /// </summary>
        private const string DesignerAssemblyVersionString = "Version=" + Version + ", Culture=neutral, PublicKeyToken=" + PublicKeyToken;

        /// <summary>
        /// The string representation of the CLR version used in this product's assembly names.
        /// </summary>
        public const string CLRID = "35";

        /// <summary>
        /// The full designer assembly reference.
        /// </summary>
        public const string DesignerAssemblyName = "Infragistics.Web.jQuery.Design.v11.1, " + DesignerAssemblyVersionString;

    }
}
