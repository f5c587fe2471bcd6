// Resource accessor of the grid assembly, with the grid's localized design-time attributes.
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Globalization;
	using System.Resources;

	internal sealed class SR
	{
		/// <summary>
		/// Strings are read from the assembly's resources, under the base name held by
		/// AssemblyRef.BaseResourceName.
		/// </summary>
		private static readonly ResourceManager resources = new ResourceManager(AssemblyRef.BaseResourceName, typeof(SR).Assembly);

		public static string GetString(string name)
		{
			return GetString(null, name, null);
		}

		public static string GetString(string name, params object[] args)
		{
			return GetString(null, name, args);
		}

		/// <summary>
		/// A missing key gives null. A found string goes through string.Format only when arguments
		/// are passed, so braces in argument-less resources are left alone.
		/// </summary>
		public static string GetString(CultureInfo culture, string name, params object[] args)
		{
			string format = resources.GetString(name, culture);
			if (format != null && args != null && args.Length > 0)
				format = string.Format(format, args);
			return format;
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		private bool localized;

		public LocalizedDescriptionAttribute(string key) : base(key)
		{
		}

		public override string Description
		{
			get
			{
				// The lookup runs once, on the first read. If no resource exists, the key itself
				// remains the description.
				if (!this.localized)
				{
					this.localized = true;
					string s = SR.GetString(base.DescriptionValue);
					if (s != null)
						this.DescriptionValue = s;
				}
				return base.Description;
			}
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		public LocalizedCategoryAttribute(string category) : base(category)
		{
		}

		/// <summary>
		/// Looks up the category name in the grid's resources. A missing key returns null.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			return SR.GetString(value);
		}
	}
}
