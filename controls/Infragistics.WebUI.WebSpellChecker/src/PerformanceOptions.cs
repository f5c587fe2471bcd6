using System;

namespace Infragistics.WebUI.WebSpellChecker
{
    using System.ComponentModel;
    using Infragistics.WebUI.Shared;
    using System.Web.UI;

    /// <summary>
    /// Contains the performance options for the Infragistics Spellchecker
    /// </summary>
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PerformanceOptions : WebObjectBase
    {
        #region private constants
        /// <summary>
        /// Keys passed to GetValue and SetValue. Each property is read back only under the same key
        /// it was written with.
        /// </summary>
        const string ConsiderationRangeId = "ConsiderationRange";
        const string AllowCapitalizedWordsId = "AllowCapitalizedWords";
        const string CheckCompoundWordsId = "CheckCompoundWords";
        const string SuggestSplitWordsId = "SuggestSplitWords";
        const string SplitWordThresholdId = "SplitWordThreshold";
        #endregion

        bool CheckCompoundWordsDefault = false;
        /// <summary>
        /// These defaults must match the DefaultValue attributes below, because IsEmpty compares
        /// against these fields. ConsiderationRange starts at -1.
        /// </summary>
        int ConsiderationRangeDefault = -1;
        bool AllowCapitalizedWordsDefault = true;
        bool SuggestSplitWordsDefault = true;
        int SplitWordThresholdDefault = 3;

        /// <summary>
        /// Initialize new instance of <see cref="PerformanceOptions"/> class
        /// </summary>
        internal PerformanceOptions()
        {
        }

        /// <summary>
        /// Gets or sets a value specifying the maximum range of characters that should be taken into account when
        /// performing a spell check.
        /// </summary>
        /// <example>
        /// Set the <i>ConsiderationRange</i> property:
        ///     <code>
        ///WebSpellChecker1.Settings.PerformanceOptions.ConsiderationRange = 2000;
        ///     </code>
        /// </example>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_PerformanceOptions_P_ConsiderationRange")]
        [DefaultValue(-1)]
        public int ConsiderationRange
        {
            // No range check is applied. Any int, including zero, is stored, and anything other
            // than -1 counts as a change from the default.
            get { return this.GetValue(ConsiderationRangeId, ConsiderationRangeDefault); }
            set { this.SetValue(ConsiderationRangeId, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether words entirely written in capitals should be considered acceptable by the UI
        /// server in spell checking.
        /// <p class="note">
        /// For example, when the property is true, the word "ASP.NET" in "I use ASP.NET
        /// and associated technologies to create web site(s)" will be spell-checked as a correct one
        /// because it is written only in capital letters.If this property is set to false, this word will be underlined
        /// as spelled incorrectly.As another example, when the property is false, the word "don't" will be underlined
        /// as spelled incorrectly in "I use ASP.NET and it isn't tough to create A'sT (DON'T)" because the word
        /// contains some words written in capitals, etc.
        /// </p>
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_PerformanceOptions_P_AllowCapitalizedWords")]
        [DefaultValue(true)]
        public bool AllowCapitalizedWords
        {
            // Returns true until a value is stored, matching DefaultValue(true).
            get { return this.GetValue(AllowCapitalizedWordsId, AllowCapitalizedWordsDefault); }
            set { this.SetValue(AllowCapitalizedWordsId, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the UI server should check and consider as correct two-word
        /// combinations that comprise two correct words joined with a hyphen.
        /// <p class="note">
        /// For example, if the property is set to false, the UI server will spell check the "two-step" word as
        /// a combination of "two" and "step", both of wich are correct English words, so that the server will
        /// consider "two-step" as correct, too, without checking whether it is a correct compound word.If the
        /// property has a value true, the UI server will not look in two words for the compound word "two-step"
        /// and return this word as spelled incorrectly.
        /// </p>
        /// </summary>
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_PerformanceOptions_P_CheckCompoundWords")]
        public bool CheckCompoundWords
        {
            get { return this.GetValue(CheckCompoundWordsId, CheckCompoundWordsDefault); }
            set { this.SetValue(CheckCompoundWordsId, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should be suggested to split a misspelled word like
        /// "notagain" into "not again" as a correction option.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_PerformanceOptions_P_SuggestSplitWords")]
        [DefaultValue(true)]
        public bool SuggestSplitWords
        {
            get { return this.GetValue(SuggestSplitWordsId, SuggestSplitWordsDefault); }
            set { this.SetValue(SuggestSplitWordsId, value); }
        }

        /// <summary>
        /// Gets or sets a value specifying the minimum length of a word individual component of a split word
        /// suggestion that should be suggested as a correction option.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_PerformanceOptions_P_SplitWordThreshold")]
        [DefaultValue(3)]
        public int SplitWordThreshold
        {
            // Defaults to 3 when unset. No lower or upper bound is enforced here.
            get { return this.GetValue(SplitWordThresholdId, SplitWordThresholdDefault); }
            set { this.SetValue(SplitWordThresholdId, value); }
        }


        #region ICompoundViewState Members
        /// <summary>
        /// True if no state is defined because the object is using only default values or not defined
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsEmpty
        {
            get
            {
                // Covers all five options. A new option must be added here, or changing only that
                // option leaves IsEmpty true and Settings.ShouldSerializeSpellOptions unaffected.
                bool result = AllowCapitalizedWords == AllowCapitalizedWordsDefault
                    && CheckCompoundWords == CheckCompoundWordsDefault
                    && ConsiderationRange == ConsiderationRangeDefault
                    && SuggestSplitWords == SuggestSplitWordsDefault
                    && SplitWordThreshold == SplitWordThresholdDefault;

                return result;
            }
        }
        #endregion

        /// <summary>
        ///Gets the string representation of this object
        ///</summary>
        ///<returns>
        ///A System.String that represents the current Object.
        ///</returns>
        public override string ToString()
        {
            // Returns empty text when all options are at their defaults and "(Has Data)"
            // otherwise.
            string result = string.Empty;
            if (!this.IsEmpty)
            {
                try
                {
                    result = "(Has Data)";
                }
                catch (System.Resources.MissingManifestResourceException)
                {
                }
            }
            return result;
        }
    }
}
