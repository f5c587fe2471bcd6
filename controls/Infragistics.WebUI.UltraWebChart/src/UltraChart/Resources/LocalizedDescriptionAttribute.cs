using System;

namespace Infragistics.UltraChart.Resources 
{
	/// <summary>
	/// Summary description for LocalizedDescriptionAttribute. This is a convenience class for loading localized strings
	/// for the description attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple=false, Inherited=true)]	
	internal sealed class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		// Remember whether the property has already been loaded.
		private bool loaded = false;

		#region Constructors

		/// <summary>
		/// Creates a new instance of the LocalizedDescriptionAttribute class such that the string will be localized using the named resource.
		/// </summary>
		/// <param name="description">The description name for this resource.</param>
		public LocalizedDescriptionAttribute(string description) : base(description)
		{
		}

		#endregion // Constructors


		#region Base Class Overrides

		/// <summary>
		/// Provides the custom localization manager for the System.ComponentModel.DescriptionAttribute class.
		/// </summary>
		/// <value>Returns the Ultra specific localized string corresponding to the value argument.</value>
        public override string Description
        {
            get
            {
				// The lookup runs once per attribute instance; later reads return the cached
				// localized text. The flag is set before the lookup, so a throwing lookup is not
				// retried.
				if (!this.loaded)
				{
					// Only run once.
					this.loaded = true;
					// The key passed to the constructor is replaced by its localized text, so
					// base.Description no longer holds the key after this line.
					this.DescriptionValue = SR.GetString(base.Description);
				}
	            return base.Description;
            }
        }

		#endregion // Base Class Overrides
	}
}
