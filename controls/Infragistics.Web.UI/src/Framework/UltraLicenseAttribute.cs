/*
 * Attributes that tell a component's designer which product entries its license applies to. The
 * abstract base keeps the component name and, when AllProducts is first read, expands the
 * subclass's LicensedWithProducts into a flat list in which each UltraProductInfo is followed by
 * its AllNewerProducts. The sealed subclass builds one shared static table of 28 product entries
 * in its static constructor. It derives two two-digit version strings from a fixed version string
 * and appends them to each entry's key prefix.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

namespace Infragistics.Web.UI.Framework
{
    #region UltraLicenseAttributeBase class

	/// <summary>
	/// Abstract attribute which allows the component's designer to obtain product specific license information
	/// </summary>
    [AttributeUsage( AttributeTargets.Class )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public abstract class UltraLicenseAttributeBase : Attribute
    {
        /// <summary>
        /// Set once by the constructor and only read after that.
        /// </summary>
        private string						componentName;
        /// <summary>
        /// Null until AllProducts is first read; after that it holds the expanded list for the life
        /// of the attribute.
        /// </summary>
        private ArrayList					products;

        /// <summary>
        /// Initializes a new instance of the <see cref="UltraLicenseAttribute"/> class.
        /// </summary>
        /// <param name="componentName">Name of the component.</param>
		public UltraLicenseAttributeBase( string componentName )
		{
			this.componentName = componentName;
		}

        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        /// <value>The name of the component.</value>
        public string ComponentName
        {
            get
            {
                return componentName;
            }
        }

        /// <summary>
        /// Gets the products.
        /// </summary>
        /// <value>The products.</value>
        internal UltraProductInfoBase[] AllProducts
		{
			get
			{
                // The product array is loaded lazily, on first access.
                //
                if (products == null)
                {
                    // The list is created before LoadProductArray runs, so a null or empty
                    // LicensedWithProducts leaves an empty, non-null list and the load is not
                    // tried again. The 3 is only the starting capacity.
                    products = new ArrayList(3);
                    LoadProductArray();
                }

				// ToArray(Type) builds a new typed array on every read, so callers get their own
				// array while the elements stay shared.
				return (UltraProductInfoBase[])products.ToArray(typeof(UltraProductInfoBase));
			}            
        }

        /// <summary>
        /// Gets the array of UltraProductInfoBase objects to which the license provided by
        /// this attribute and its associated component is applicable.
        /// </summary>
        public abstract UltraProductInfoBase[] LicensedWithProducts { get; }

        /// <summary>
        /// Result order: each entry of LicensedWithProducts in turn, with an UltraProductInfo's
        /// newer products right after it; entries are appended as found, and repeats are kept.
        /// </summary>
        private void LoadProductArray()
        {
            // Reads the abstract property, so the subclass's override supplies the inputs.
            UltraProductInfoBase[] basicProducts = LicensedWithProducts;

            if (basicProducts == null || basicProducts.Length == 0)
                return;

            foreach (UltraProductInfoBase basicProduct in basicProducts)
            {
                // We can't cast to an UltraProductInfo if we didn't actually have 
                // such an object. Otherwise we would throw an InvalidCastException.
                //
                if (!(basicProduct is UltraProductInfo))
                {
                    // Base-only entries are kept but have no newer products to expand.
                    products.Add(basicProduct);
                    continue;
                }

                UltraProductInfo product = (UltraProductInfo)basicProduct;

                
                // The product goes in before its newer products.
                products.Add(product);

                // get all the newer products (i.e. web client newer than that int eh ProductInfo object)
                UltraProductInfoBase[] newerProducts = product.AllNewerProducts;

                // A null or empty AllNewerProducts adds nothing.
                if (newerProducts != null && newerProducts.Length > 0)
                    products.AddRange(newerProducts);
            }
        }
    }

	#endregion // UltraLicenseAttribute class

	#region UltraLicenseAttribute

	/// <summary>
	/// Attribute which allows the component's designer to obtain product specific license information
	/// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class UltraLicenseAttribute : UltraLicenseAttributeBase
    {
		/// <summary>
		/// Built once by the static constructor, and returned as the same array by every instance's
		/// LicensedWithProducts.
		/// </summary>
		static readonly UltraProductInfoBase[]	products;

		// static product info objects
		static UltraLicenseAttribute()
		{
			// Only Major and Minor are used; for "11.1.20111.2238" they are 11 and 1.
			Version version = new Version( "11.1.20111.2238" );
			byte verMajor = (byte)version.Major;
			byte verMinor = (byte)version.Minor;

            // Traced: (11 * 3 + 1) - 31 + 11 = 14, so compVer is 14. The sum is computed as an int
            // and then narrowed to byte.
            byte compVer = (byte)((verMajor * 3 + verMinor) - 31 + 11);

            // Format "00" pads to two digits, so 14 gives "14" and a value such as 9 would give
            // "09".
            string webVerStr = compVer.ToString("00");

            // 14 - 3 = 11, so fullVerStr is "11".
            byte fullVer = (byte)(compVer - 3);

            string fullVerStr = fullVer.ToString("00");

			// Every entry shares this product type and the verMajor and verMinor pair.
			ProductType techType = ProductType.WebFormsComponent;
			// 28 entries in five name groups. Within a group, each path string appears twice with
			// the same GUID: once with one two-digit key prefix followed by webVerStr, and once
			// with another prefix followed by fullVerStr. LoadProductArray walks them in the order
			// written here.
			products = new UltraProductInfoBase[]
				{
					new UltraProductInfo( "NetAdvantage Ultimate",
						"Infragistics\\NetAdvantage\\CLR2x",
						"91" + webVerStr,
						new Guid( "{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}" ),
						true, 
						techType, 
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage Ultimate",
						"Infragistics\\NetAdvantage\\CLR3x",
						"91" + webVerStr,
						new Guid( "{0D4F3CEC-1B84-4990-990B-8A4B8159A8B5}" ),
						true, 
						techType, 
						verMajor, verMinor),

                    new UltraProductInfo( "NetAdvantage Ultimate",
						"Infragistics\\NetAdvantage\\CLR4x",
						"91" + webVerStr,
						new Guid( "{FF3F5058-C056-4108-A51A-C46E7473A380}" ),
						true, 
						techType, 
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage Ultimate",
						"Infragistics\\NetAdvantage\\CLR2x",
						"52" + fullVerStr,
						new Guid( "{B61E6CFB-CDE6-4E42-9164-0FBCBAA8A7A9}" ),
						true, 
						techType, 
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage Ultimate",
						"Infragistics\\NetAdvantage\\CLR3x",
						"52" + fullVerStr,
						new Guid( "{0D4F3CEC-1B84-4990-990B-8A4B8159A8B5}" ),
						true, 
						techType, 
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage Ultimate",
						"Infragistics\\NetAdvantage\\CLR4x",
						"52" + fullVerStr,
						new Guid( "{FF3F5058-C056-4108-A51A-C46E7473A380}" ),
						true, 
						techType, 
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage for ASP.NET",
						"Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR2x",
						"47" + webVerStr,
						new Guid( "{DF412E84-7A79-4c9c-A778-D9A721DE2D2F}" ),
						true, 
						techType, 
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage for ASP.NET",
						"Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR3x",
						"47" + webVerStr,
						new Guid( "{2504C93F-93A5-49bb-812A-4F8C9E339616}" ),
						true, 
						techType, 
						verMajor, verMinor),

                    new UltraProductInfo( "NetAdvantage for ASP.NET",
						"Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR4x",
						"47" + webVerStr,
						new Guid( "{35F6F8BC-92E0-4FC2-93DA-1542E20F423F}" ),
						true, 
						techType, 
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage for ASP.NET",
						"Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR2x",
						"26" + fullVerStr,
						new Guid( "{DF412E84-7A79-4c9c-A778-D9A721DE2D2F}" ),
						true, 
						techType, 
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage for ASP.NET",
						"Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR3x",
						"26" + fullVerStr,
						new Guid( "{2504C93F-93A5-49bb-812A-4F8C9E339616}" ),
						true, 
						techType, 
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage for ASP.NET",
						"Infragistics\\NetAdvantage\\Net\\Self\\ASP.NET\\CLR4x",
						"26" + fullVerStr,
						new Guid( "{35F6F8BC-92E0-4FC2-93DA-1542E20F423F}" ),
						true, 
						techType, 
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage for .NET",
						"Infragistics\\NetAdvantage\\Net\\CLR2x",
						"92" + webVerStr,
						new Guid( "{FCF31B8B-A325-4C88-9D25-889697B7902C}" ),
						true, 
						techType,
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage for .NET",
						"Infragistics\\NetAdvantage\\Net\\CLR3x",
						"92" + webVerStr,
						new Guid( "{5DEBFEDC-01EA-40c5-8E82-1BC473248E95}" ),
						true, 
						techType,
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage for .NET",
						"Infragistics\\NetAdvantage\\Net\\CLR2x",
						"53" + fullVerStr,
						new Guid( "{FCF31B8B-A325-4C88-9D25-889697B7902C}" ),
						true, 
						techType,
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage for .NET",
						"Infragistics\\NetAdvantage\\Net\\CLR3x",
						"53" + fullVerStr,
						new Guid( "{5DEBFEDC-01EA-40c5-8E82-1BC473248E95}" ),
						true, 
						techType,
						verMajor, verMinor ),

					new UltraProductInfo( "NetAdvantage Select",
						"Infragistics\\NetAdvantage\\Net\\Full\\CLR2x",
						"93" + webVerStr,
						new Guid( "{65FF9BF3-D092-44AE-8DF9-7538186926DD}" ),
						true, 
						techType,
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage Select",
						"Infragistics\\NetAdvantage\\Net\\Full\\CLR3x",
						"93" + webVerStr,
						new Guid( "{99BEC9DA-FA15-4a26-8095-EC3CF1DEFA2A}" ),
						true, 
						techType,
						verMajor, verMinor),

                    new UltraProductInfo( "NetAdvantage Select",
						"Infragistics\\NetAdvantage\\Net\\Full\\CLR4x",
						"93" + webVerStr,
						new Guid( "{0EAA6A3D-8E4F-40DA-9876-6BFAC3C9659D}" ),
						true, 
						techType,
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage Select",
						"Infragistics\\NetAdvantage\\Net\\Full\\CLR2x",
						"54" + fullVerStr,
						new Guid( "{65FF9BF3-D092-44AE-8DF9-7538186926DD}" ),
						true, 
						techType,
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage Select",
						"Infragistics\\NetAdvantage\\Net\\Full\\CLR3x",
						"54" + fullVerStr,
						new Guid( "{99BEC9DA-FA15-4a26-8095-EC3CF1DEFA2A}" ),
						true, 
						techType,
						verMajor, verMinor ),

                    new UltraProductInfo( "NetAdvantage Select",
						"Infragistics\\NetAdvantage\\Net\\Full\\CLR4x",
						"54" + fullVerStr,
						new Guid( "{0EAA6A3D-8E4F-40DA-9876-6BFAC3C9659D}" ),
						true, 
						techType,
						verMajor, verMinor ),

					new UltraProductInfo( "NetAdvantage Web Client",
						"Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR2x",
						"94" + webVerStr,
						new Guid( "{97A06D93-5B3B-47F6-9574-8E468CD26A79}" ),
						true, 
						techType,
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage Web Client",
						"Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR3x",
						"94" + webVerStr,
						new Guid( "{B3910BE2-00A6-4bfa-ADC3-7691CA93A38B}" ),
						true, 
						techType,
						verMajor, verMinor),

                    new UltraProductInfo( "NetAdvantage Web Client",
						"Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR4x",
						"94" + webVerStr,
						new Guid( "{A6864099-FAEB-4D9F-BE75-B88B4BF1423F}" ),
						true, 
						techType,
						verMajor, verMinor),

					new UltraProductInfo( "NetAdvantage Web Client",
						"Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR2x",
						"55" + fullVerStr,
						new Guid( "{97A06D93-5B3B-47F6-9574-8E468CD26A79}" ),
						true, 
						techType,
						verMajor, verMinor ),

					new UltraProductInfo( "NetAdvantage Web Client",
						"Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR3x",
						"55" + fullVerStr,
						new Guid( "{B3910BE2-00A6-4bfa-ADC3-7691CA93A38B}" ),
						true, 
						techType,
						verMajor, verMinor),

                    new UltraProductInfo( "NetAdvantage Web Client",
						"Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR4x",
						"55" + fullVerStr,
						new Guid( "{A6864099-FAEB-4D9F-BE75-B88B4BF1423F}" ),
						true, 
						techType,
						verMajor, verMinor)
				};
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UltraLicenseAttribute"/> class.
		/// </summary>
		/// <param name="componentName">Name of the component.</param>
		internal UltraLicenseAttribute(string componentName)
			: base( componentName )
		{
        }

        /// <summary>
        /// Gets the array of UltraProductInfoBase objects to which the license provided by
        /// this attribute and its associated component is applicable.
        /// </summary>
        public override UltraProductInfoBase[] LicensedWithProducts
        {
            get
            {
                // The same static array is returned each time, not a copy, so anything written
                // into it is seen by all instances.
                return products;
            }
        }
    }

    #endregion // UltraLicenseAttribute
}
