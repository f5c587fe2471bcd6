using System;
using System.ComponentModel;

namespace Infragistics.Web.UI
{
	/// <summary>
	/// Category attribute whose text is looked up in the string resources.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the LocalizedCategoryAttribute class.
		/// </summary>
		/// <param name="category">The resource key of the category.</param>
		public LocalizedCategoryAttribute(string category)
			: base(category)
		{
		}

		/// <summary>
		/// Looks up the category text in the string resources.
		/// </summary>
		/// <param name="value">The resource key.</param>
		/// <returns>The localized text.</returns>
		protected override string GetLocalizedString(string value)
		{
			// Falls back to the key through the base class only if lookup throws; SR returns an
			// empty string for a missing key, so an unknown key yields an empty category.
			return SR.GetString(value);
		}
	}

	/// <summary>
	/// Description attribute whose text is looked up in the string resources.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private bool _loaded;

		/// <summary>
		/// Initializes a new instance of the LocalizedDescriptionAttribute class.
		/// </summary>
		/// <param name="description">The resource key of the description.</param>
		public LocalizedDescriptionAttribute(string description)
			: base(description)
		{
		}

		/// <summary>
		/// Gets the localized description.
		/// </summary>
		public override string Description
		{
			get
			{
				if (!this._loaded)
				{
					// Set before the lookup so the resource is read once per attribute instance; a
					// missing key leaves an empty description, not the key.
					this._loaded = true;
					// Replaces the stored resource key with its text, so later reads of
					// base.Description return the localized text.
					this.DescriptionValue = SR.GetString(base.Description);
				}
				return base.Description;
			}
		}
	}

	/// <summary>
	/// Default value attribute whose value is looked up in the string resources.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class LocalizedDefaultValueAttribute : DefaultValueAttribute
	{
		private string _value;

		/// <summary>
		/// Initializes a new instance of the LocalizedDefaultValueAttribute class.
		/// </summary>
		/// <param name="resourceId">The resource key of the default value.</param>
		public LocalizedDefaultValueAttribute(string resourceId)
			: base(resourceId)
		{
		}

		/// <summary>
		/// Gets the localized default value.
		/// </summary>
		public override object Value
		{
			get
			{
				// An empty string from SR is not null, so once looked up the value is cached even
				// when the key is missing.
				if (this._value == null)
				{
					// The constructor stored the resource key as the base value; it is read back
					// here as the key.
					this._value = SR.GetString((string)base.Value);
				}
				return this._value;
			}
		}
	}
}
