/*
 * Looks up localized strings by name from the assembly's Strings resources through one lazily
 * created ResourceManager, optionally formatting them with arguments. LocalizedCategoryAttribute
 * routes property category names through the same lookup.
 */
namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	using System;
	using System.Globalization;
	using System.Resources;
	using System.Threading;

	internal sealed class SR
	{
		private static SR loader;
		private ResourceManager resources;

		private SR()
		{
			string resFile = "Infragistics.WebUI.UltraWebGrid.ExcelExport.Strings";

			this.resources = new ResourceManager(resFile, GetType().Assembly);
		}

		/// <summary>
		/// Double-checked lock on typeof(SR) so concurrent first calls build only one loader.
		/// </summary>
		private static SR GetLoader()
		{
			if (loader == null)
			{
				Type type = typeof(SR);
				Monitor.Enter(type);
				try
				{
					if (loader == null)
					{
						loader = new SR();
					}
				}
				finally
				{
					Monitor.Exit(type);
				}
			}
			return loader;
		}

		public static string GetString(string name)
		{
			return GetString(null, name);
		}

		public static string GetString(string name, params object[] args)
		{
			return GetString(null, name, args);
		}

		public static string GetString(CultureInfo culture, string name)
		{
			return GetString(culture, name, null);
		}

		/// <summary>
		/// A null culture lets ResourceManager use the current UI culture. Formatting happens only
		/// when args has at least one item, so braces in text fetched without args come back as
		/// they are.
		/// </summary>
		public static string GetString(CultureInfo culture, string name, params object[] args)
		{
			SR loader = GetLoader();
			if (loader == null)
			{
				return null;
			}
			string format = loader.resources.GetString(name, culture);
			if ((args != null) && (args.Length > 0))
			{
				format = string.Format(format, args);
			}
			return format;
		}
	}
}



namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	using System;

	[AttributeUsage(AttributeTargets.All, Inherited=true, AllowMultiple=false)]
	internal sealed class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		public LocalizedCategoryAttribute(string category) : base(category)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			return Infragistics.WebUI.UltraWebGrid.ExcelExport.SR.GetString(value);
		}
	}
}
