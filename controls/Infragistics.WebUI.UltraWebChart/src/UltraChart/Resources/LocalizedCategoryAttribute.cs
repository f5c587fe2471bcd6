using System;

namespace Infragistics.UltraChart.Resources 
{
	/// <summary>
	/// Summary description for LocalizedCategoryAttribute. This is a convenience class for loading localized strings
	/// for the category attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple=false, Inherited=true)]	
	internal sealed class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of the LocalizedCategoryAttribute class such that the string will be localized using the named resource.
		/// </summary>
		/// <param name="category">The category name for this resource.</param>
		public LocalizedCategoryAttribute(string category) : base(category)
        {
		}

		#endregion // Constructors


        #region Base Class Overrides

		/// <summary>
		/// Provides the custom localization manager for the System.ComponentModel.CategoryAttribute class.
		/// </summary>
		/// <param name="value">The string to be localized.</param>
		/// <returns>Returns the Ultra specific localized string corresponding to the value argument.</returns>
		protected override string GetLocalizedString(string value) 
		{
			// The category text is used as a resource key, so the category shown is whatever SR
			// finds under that name for the current UI culture. A key with no entry gives whatever
			// ResourceManager returns for it, not the key itself.
			return SR.GetString(value);
		}

		#endregion // Base Class Overrides
	}
}
