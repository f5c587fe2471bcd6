using System;

namespace Infragistics.Web.UI.Framework
{
    #region ClientSideEvenetArgumentsAttribute class
    /// <summary>
    /// Attribute to define the names of the arguments of an event exposed by a client side object
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ClientSideEventArgumentsAttribute : Attribute
    {
        private string[] arguments;

        
        /// <summary>
        /// Intializes a new instance of the ClientSideEventArgumentsAttribute class
        /// </summary>
        /// <param name="args">Array of ouput argument static names.</param>
        public ClientSideEventArgumentsAttribute(params string[] args)
        {
            // The array is stored as passed and not copied. A null argument array is kept as null.
            arguments = args;
        }

        /// <summary>
        /// Array of ouput argument static names.
        /// </summary>
        public string[] Arguments
        {
            get
            {
                return arguments;
            }
        }
    }
    #endregion //ClientSideEvenetArgumentsAttribute class

    #region ShowDesignerViewAttribute class

    /// <summary>
    /// Attribute is Used By the DataBind Method of the property That is Bound.
    /// This Attribute Defines Whether the Designer view of the Control Should Be be refreshed and performed a switch
    /// to the Designer View after the DataBind Occures.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class SwitchToDesignViewAttribute : Attribute
    {

        #region Members

        /// <summary>
        /// Defaults to true, but the constructor always overwrites it.
        /// </summary>
        private bool allow = true;

        #endregion //Members

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="automatically">Defines whether automatic design view refresh and switch should be activated or not</param>
        public SwitchToDesignViewAttribute(bool automatically)
        {
            this.allow = automatically;
        }

        #endregion //Constructor

        #region Properties

        /// <summary>
        /// A property whether this attribute is allowed
        /// </summary>
        public bool IsAllowed
        {
            get
            {
                return this.allow;
            }
            set
            {
                this.allow = value;
            }
        }

        #endregion //Properties
    }

    #endregion //ShowDesignerViewAttribute class
}
