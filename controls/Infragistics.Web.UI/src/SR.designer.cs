namespace Infragistics.Web.UI {
	using System;
	using System.Globalization;
	using System.Reflection;
	using System.Resources;

	internal sealed class SR {
		private static SR loader = null;
		private ResourceManager[] resources;

		private SR() {
			string resourceNames = "Infragistics.Web.UI.Resources.FxStrings;Infragistics.Web.UI.Resources.FxStrings_runtime;Infragistics.Web.UI.Resources.FileUploadStrings;Infragistics.Web.UI.Resources.VideoPlayerStrings;";
			string[] names = resourceNames.Split(new char[]{';'} );
			int count = 0;
			foreach( string loaderName in names ) {
				if ( loaderName != null && loaderName.Length > 0 ) {
					count++;
				}
			}
			resources = new ResourceManager[count];
			Assembly resAssembly = this.GetType().Assembly;

			int index = 0;
			foreach( string loaderName in names ) {
				if ( loaderName != null && loaderName.Length > 0 ) {
					resources[index++] = new ResourceManager( loaderName, resAssembly );
				}
			}
		}

		private static SR GetLoader() {
			if (SR.loader == null) {
				lock (typeof(SR)) {
					if (SR.loader == null) {
						SR.loader = new SR();
					}
				}
			}
			return SR.loader;
		}

		public static string GetString( string name ) {
			return GetString( (CultureInfo)null, name );
		}

		public static string GetString( string name, params object[] args ) {
			return GetString( (CultureInfo)null, name, args );
		}

		public static string GetString( CultureInfo culture, string name ) {
			return GetString( culture, name, (object[])null );
		}

		public static string GetString( CultureInfo culture, string name, params object[] args ) {
			SR sys = GetLoader();
			if ( sys == null ) {
				return string.Empty;
			}
			string res = sys.GetString( name, culture );
			if ( res == null )
				res = string.Empty;
			if ( args != null && args.Length > 0 && res.Length > 2 ) {
				try {
					res = string.Format( (IFormatProvider)null, res, args );
				}
				catch{}
			}
			return res;
		}

		private string GetString( string name, CultureInfo culture ) {
			foreach( ResourceManager resource in resources ) {
				string result = resource.GetString( name, culture );
				if ( result != null ) {
					return result;
				}
			}
			return null;
		}
	}
}
