using System.ComponentModel;

namespace Infragistics.Web.UI.Framework
{
    #region UltraLicense class

    /// <summary>
    /// A licence tied to one component and product. A key given at construction takes priority over
    /// the product's own key.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class UltraLicense : System.ComponentModel.License
	{
		private UltraProductInfoBase		productInfo;
		private							string key;
        private							string componentName;

        /// <summary>
        /// Initializes a new instance of the <see cref="UltraLicense"/> class.
        /// </summary>
        /// <param name="componentName">Name of the component.</param>
        /// <param name="productInfo">The product info.</param>
        internal UltraLicense(string componentName, UltraProductInfoBase productInfo)
        {
			this.productInfo	= productInfo;
            this.componentName  = componentName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UltraLicense"/> class.
        /// </summary>
        /// <param name="componentName">Name of the component.</param>
        /// <param name="productInfo">The product info.</param>
        /// <param name="key">The key.</param>
        internal UltraLicense(string componentName, UltraProductInfoBase productInfo, string key)
		{
			this.productInfo	= productInfo;
			this.key			= key;
            this.componentName  = componentName;
		}

		#region ProductInfo

		/// <summary>
		/// Returns the UltraProductInfo (or UltraProductInfoBase) 
		/// for the control for which the license was requested.
		/// </summary>
		public UltraProductInfoBase ProductInfo
		{
			get
			{
				return this.productInfo;
			}
		}

		#endregion ProductInfo

        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        /// <value>The name of the component.</value>
        public string ComponentName
        {
            get
            {
                return this.componentName;
            }
        }
        
		#region LicenseKey

		/// <summary>
		/// Gets the license key; the key given at construction if any, otherwise the product's key.
		/// </summary>
        public override string LicenseKey
		{
			get
			{
				// An explicit key, even an empty one, overrides the product key. Only null falls
				// through to productInfo.Key.
				if (null != this.key)
					return this.key;

				// Throws NullReferenceException if no key and no product info were supplied.
				return productInfo.Key;
			}
		} // End LicenseKey (Read-Only)

		#endregion LicenseKey

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
		public override void Dispose()
		{
		}

	} // End UltraLicense Class 

	#endregion UltraLicense class
}
