// Licensing types of the shared control assembly: the licence object, the provider that
// LicenseManager.Validate calls in the control constructors, the licence attribute base and the
// product descriptions the UltraLicenseAttribute lists.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Infragistics.WebUI.UltraWebTab")]
[assembly: InternalsVisibleTo("Infragistics.WebUI.WebSpellChecker")]
[assembly: InternalsVisibleTo("Infragistics.WebUI.UltraWebToolbar")]
[assembly: InternalsVisibleTo("Infragistics.WebUI.WebHtmlEditor")]
[assembly: InternalsVisibleTo("Infragistics.WebUI.WebNavBar")]
[assembly: InternalsVisibleTo("Infragistics.WebUI.WebCombo")]
[assembly: InternalsVisibleTo("Infragistics.WebUI.UltraWebGrid")]
[assembly: InternalsVisibleTo("Infragistics.WebUI.UltraWebGrid.ExcelExport")]
[assembly: InternalsVisibleTo("Infragistics.WebUI.UltraWebChart")]
[assembly: InternalsVisibleTo("Infragistics.WebUI.WebSchedule")]
[assembly: InternalsVisibleTo("Infragistics.WebUI.Misc")]
[assembly: InternalsVisibleTo("Infragistics.WebUI.WebDataInput")]
[assembly: InternalsVisibleTo("Infragistics.WebUI.Data")]

namespace Infragistics.Shared
{
    /// <summary>Version strings of the control assemblies.</summary>
    public static class ProductVersion
    {
        public const string ProductOnlyBuildNumber = "11.1.20111.2238";
    }
}

namespace Infragistics.WebUI.Shared
{
    /// <summary>Kind of product a licence entry belongs to.</summary>
    public enum ProductType
    {
        Public, AspNet, WebDesktop, WalletOnly, RuntimeNoCharge
    }

    /// <summary>Describes a product a component can be licensed with.</summary>
    public abstract class UltraProductInfoBase
    {
        /// <summary>Name of the product.</summary>
        public abstract string ProductName { get; }

        /// <summary>The key installed for this product; none is installed, so null.</summary>
        public virtual string Key { get { return null; } }
    }

    /// <summary>A product bundle entry: name, registry path, product code and id.</summary>
    public class UltraProductInfo : UltraProductInfoBase
    {
        private string name, registryPath, productCode;
        private Guid productId;
        private bool licensedProduct;
        private ProductType productType;
        private byte major, minor;

        public UltraProductInfo(string name, string registryPath, string productCode, Guid productId, bool licensedProduct, ProductType productType, byte major, byte minor)
        {
            this.name = name; this.registryPath = registryPath; this.productCode = productCode; this.productId = productId;
            this.licensedProduct = licensedProduct; this.productType = productType; this.major = major; this.minor = minor;
        }

        public override string ProductName { get { return name; } }
        public string RegistryPath { get { return registryPath; } }
        public string ProductCode { get { return productCode; } }
        public Guid ProductId { get { return productId; } }
        public ProductType ProductType { get { return productType; } }
        public byte MajorVersion { get { return major; } }
        public byte MinorVersion { get { return minor; } }
    }

    /// <summary>Attribute naming the component and the products its licence comes with.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class UltraLicenseAttributeBase : Attribute
    {
        private string componentName;

        public UltraLicenseAttributeBase(string componentName)
        {
            this.componentName = componentName;
        }

        public string ComponentName { get { return componentName; } }

        /// <summary>The products to which the licence of the component applies.</summary>
        public abstract UltraProductInfoBase[] LicensedWithProducts { get; }
    }

    /// <summary>A licence tied to one component and product.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UltraLicense : License
    {
        private UltraProductInfoBase productInfo;
        private string key;
        private string componentName;

        internal UltraLicense(string componentName, UltraProductInfoBase productInfo, string key)
        {
            this.componentName = componentName;
            this.productInfo = productInfo;
            this.key = key;
        }

        public UltraProductInfoBase ProductInfo { get { return productInfo; } }

        public string ComponentName { get { return componentName; } }

        public override string LicenseKey
        {
            get { return key != null ? key : (productInfo != null ? productInfo.Key : null); }
        }

        public override void Dispose() { }
    }

    /// <summary>Implemented by components that hold the licence they were validated with.</summary>
    public interface IUltraLicensedComponent
    {
        UltraLicense License { get; }
    }

    /// <summary>
    /// Licence provider of the controls. Only a non-runtime licence is validated: at run time the
    /// component gets a runtime licence for its first listed product without a key check; at design
    /// time a key must be validated, and since no valid key exists the licence is refused.
    /// </summary>
    public class UltraLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            UltraLicenseAttributeBase attr = (UltraLicenseAttributeBase)Attribute.GetCustomAttribute(type, typeof(UltraLicenseAttributeBase), true);
            string componentName = attr != null ? attr.ComponentName : type.Name;
            UltraProductInfoBase[] products = attr != null ? attr.LicensedWithProducts : null;

            if (context == null || context.UsageMode == LicenseUsageMode.Runtime)
                return new UltraLicense(componentName, products != null && products.Length > 0 ? products[0] : null, string.Empty);

            // Design time: the saved key must match a key installed for one of the products.
            string savedKey = context.GetSavedLicenseKey(type, null);
            if (savedKey != null && products != null)
            {
                foreach (UltraProductInfoBase product in products)
                {
                    if (product.Key != null && product.Key == savedKey)
                        return new UltraLicense(componentName, product, savedKey);
                }
            }

            if (allowExceptions)
                throw new LicenseException(type, instance, "No valid licence key was found for " + componentName + ".");
            return null;
        }
    }
}
