namespace Infragistics.UltraChart.Resources {
    using System;

    /// <summary>
    ///   A resource class for looking up localized strings and bitmaps.
    /// </summary>
    internal sealed class SR {
        
        private static SR loader;
            
        private System.Resources.ResourceManager resources;

        /// <summary>
        ///  Use the factory methods to gain access to the resources.
        /// </summary>
        private SR() {
            string resourceManagerNamespace = "Infragistics.WebUI.UltraWebChart.ChartCore.Strings";
            this.resources = new System.Resources.ResourceManager(resourceManagerNamespace, this.GetType().Assembly);
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        private static SR GetLoader() {
            if (loader == null) {

                System.Type t = typeof(SR);
                System.Threading.Monitor.Enter(t);

                try {
                    if (loader == null) {
                        loader = new SR();
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(t);
                }
            }
            return loader;
        }
         
        /// <summary>
        ///    Returns info about an error message.
        /// </summary>
        /// <param name="name">
        ///    The message to be retrieved.
        /// </param>
        public static string GetString(string name) {
            return GetString(null, name);
        }

        /// <summary>
        ///    Returns info about a formated error message.
        /// </summary>
        /// <param name="name">
        ///    The message to be retrieved.
        /// </param>
        /// <param name="args">
        ///    The arguments inserted in the error message.
        /// </param>
        public static string GetString(string name, params object[] args) {
            return GetString(null, name, args);
        }

        /// <summary>
        ///    Returns info about an error message.
        /// </summary>
        /// <param name="name">
        ///    The message to be retrieved.
        /// </param>
        /// <param name="culture">
        ///    Culture to use when the resource is loaded from the runtime.
        /// </param>
        public static string GetString(System.Globalization.CultureInfo culture, string name) {
            return GetString(culture, name, null);
        }

        /// <summary>
        ///    Returns info about a formated error message.
        /// </summary>
        /// <param name="name">
        ///    The message to be retrieved.
        /// </param>
        /// <param name="args">
        ///    The arguments inserted in the error message.
        /// </param>
        /// <param name="culture">
        ///    Culture to use when the resource is loaded from the runtime.
        /// </param>
        public static string GetString(System.Globalization.CultureInfo culture, string name, params object[] args) {
            SR sys = GetLoader();
            
            if (sys == null)
                return null;
            
            string res = sys.resources.GetString(name, culture);
            if (args != null && args.Length > 0)
                res = string.Format(res, args);
            return res;
        }
        
        /// <summary>
        ///    Returns a localized bitmap.
        /// </summary>
        /// <param name="name">
        ///    The bitmap name.
        /// </param>
        public static System.Drawing.Bitmap GetBitmap(string name) {
            SR sys = GetLoader();

            if (sys == null)
                return null;
            
            System.Drawing.Bitmap returnImage = (System.Drawing.Bitmap)sys.resources.GetObject(name);
            return returnImage;
        }
    }
}
