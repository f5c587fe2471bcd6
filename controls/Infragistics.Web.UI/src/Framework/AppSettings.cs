// Missing framework types written from their callers: per-request settings, licence provider and product info.
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>Settings of the current request shared by all library controls.</summary>
	public static class AppSettings
	{
		private const string AllowKey = "__ig_allowStateChanges";
		private const string StylingKey = "__ig_appStylingManager";
		[ThreadStatic] private static bool _allowNoContext;
		[ThreadStatic] private static AppStylingManager _managerNoContext;

		/// <summary>Whether collections may record changes to their journal in this request.</summary>
		public static bool AllowStateChanges
		{
			get
			{
				HttpContext c = HttpContext.Current;
				if (c == null)
					return _allowNoContext;
				object v = c.Items[AllowKey];
				return v != null && (bool)v;
			}
			set
			{
				HttpContext c = HttpContext.Current;
				if (c == null)
					_allowNoContext = value;
				else
					c.Items[AllowKey] = value;
			}
		}

		public static AppStylingManager AppStylingManager
		{
			get
			{
				HttpContext c = HttpContext.Current;
				if (c == null)
					return _managerNoContext ?? (_managerNoContext = new AppStylingManager());
				AppStylingManager m = c.Items[StylingKey] as AppStylingManager;
				if (m == null)
					c.Items[StylingKey] = m = new AppStylingManager();
				return m;
			}
		}

		/// <summary>Prepares the per-request objects.</summary>
		public static void Initialize()
		{
			AppStylingManager m = AppStylingManager;
		}

		/// <summary>True while an UpdatePanel (partial) postback is being served.</summary>
		public static bool IsAjaxPostBack
		{
			get
			{
				HttpContext c = HttpContext.Current;
				if (c == null || c.Request == null)
					return false;
				string h = c.Request.Headers["X-MicrosoftAjax"];
				if (h != null && h.IndexOf("Delta=true", StringComparison.OrdinalIgnoreCase) >= 0)
					return true;
				Page p = c.Handler as Page;
				if (p != null)
				{
					ScriptManager sm = ScriptManager.GetCurrent(p);
					if (sm != null && sm.IsInAsyncPostBack)
						return true;
					return p.IsCallback;
				}
				return false;
			}
		}

		/// <summary>Script combining is off: the library's client scripts are not shipped.</summary>
		public static bool IsPageScriptCombiningEnabled(Page page)
		{
			return false;
		}
	}

	public enum ProductType { WebFormsComponent = 0, AspNet = 1 }

	/// <summary>Base description of a licensed product.</summary>
	public abstract class UltraProductInfoBase
	{
		/// <summary>The product's design-time licence key as installed on this machine; null when none is installed.</summary>
		public abstract string Key { get; }
		public abstract string ProductName { get; }
	}

	/// <summary>A licensed product: name, registry location, key prefix, id, type and version.</summary>
	public class UltraProductInfo : UltraProductInfoBase
	{
		private readonly string _name, _registryPath, _prefix;
		private readonly Guid _id;
		private readonly bool _isFullProduct;
		private readonly ProductType _type;
		private readonly byte _major, _minor;

		public UltraProductInfo(string name, string registryPath, string prefix, Guid id, bool isFullProduct, ProductType type, byte major, byte minor)
		{
			_name = name; _registryPath = registryPath; _prefix = prefix; _id = id;
			_isFullProduct = isFullProduct; _type = type; _major = major; _minor = minor;
		}

		public override string ProductName { get { return _name; } }
		public string RegistryPath { get { return _registryPath; } }
		public string KeyPrefix { get { return _prefix; } }
		public Guid ProductId { get { return _id; } }
		public ProductType ProductType { get { return _type; } }

		/// <summary>No key is installed with this build, so there is none to read.</summary>
		public override string Key { get { return null; } }

		/// <summary>Newer products that also license this one: none are known.</summary>
		public UltraProductInfoBase[] AllNewerProducts { get { return new UltraProductInfoBase[0]; } }
	}

	/// <summary>
	/// Licence provider of the library's controls. At run time it grants a runtime licence without a key check; at
	/// design time it validates the installed product key, and as no key exists it refuses.
	/// </summary>
	public class UltraLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			UltraLicenseAttributeBase attr = (UltraLicenseAttributeBase)Attribute.GetCustomAttribute(type, typeof(UltraLicenseAttributeBase), true);
			string componentName = attr != null ? attr.ComponentName : type.Name;
			UltraProductInfoBase[] products = attr != null ? attr.AllProducts : new UltraProductInfoBase[0];

			if (context == null || context.UsageMode == LicenseUsageMode.Runtime)
				return new UltraLicense(componentName, products.Length > 0 ? products[0] : null, string.Empty);

			// Design time: an installed product key would have to be validated; no product has one (Key is null),
			// so the check fails.
			if (allowExceptions)
				throw new LicenseException(type, instance, "No valid design-time licence key was found for " + componentName + ".");
			return null;
		}
	}
}
