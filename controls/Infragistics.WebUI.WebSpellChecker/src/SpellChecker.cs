// The spell checking engine of the WebSpellChecker, written from its callers (WebSpellCheckerDialog,
// Settings): word lists (dictionary file and user dictionary), the checker that walks the words of
// a text and reports the unknown ones with suggestions (words of the lists within a small edit
// distance), the spelling options, and the dialog's renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.WebSpellChecker
{
    /// <summary>How suggestions are looked for.</summary>
    public enum SuggestionsMethod { HashingSuggestions, PhoneticSuggestions }

    /// <summary>The language whose word rules the checker applies.</summary>
    public enum LanguageType { English }

    /// <summary>Whether a dialog button is shown.</summary>
    public enum ShowButton { NotSet, Visible, Hidden, None }

    /// <summary>Parts of the dialog that app styling gives a class.</summary>
    public enum StyleLocation { Area, Button, Add, Change, ChangeAll, Ignore, IgnoreAll, Finish, List, Form, Suggestions, ChangeTo, Input, Content }

    /// <summary>Style roles of the dialog.</summary>
    public enum StyleProperties { Editor }

    /// <summary>A word of the text not found in the word lists.</summary>
    public class BadWord
    {
        /// <summary>
        /// Created by Check for each word of the text that no list knows.
        /// </summary>
        public BadWord(string word, int position) { Word = word; Position = position; }

        /// <summary>
        /// The word with surrounding apostrophes trimmed, as it was looked up.
        /// </summary>
        public string Word { get; private set; }

        /// <summary>Offset of the word in the checked text.</summary>
        public int Position { get; private set; }

        /// <summary>
        /// Left null by Check. The renderer writes an empty list for a null value.
        /// </summary>
        public ArrayList Suggestions { get; set; }

        public override string ToString() { return Word; }
    }

    /// <summary>A list of correct words read from a file (one word per line, or separated by white space).</summary>
    public class DictFile
    {
        /// <summary>
        /// Ordinal and case-sensitive. SpellChecker.IsKnown also tries the lower-case form, so
        /// lower-case entries accept capitalised words too.
        /// </summary>
        private readonly HashSet<string> words = new HashSet<string>(StringComparer.Ordinal);

        public DictFile() { }

        /// <summary>
        /// A relative name on a hosted site is mapped with MapPath, with "~/" added unless it
        /// already starts with "~" or "/". A missing file gives an empty list and no error.
        /// </summary>
        public DictFile(string fileName)
        {
            string path = fileName;
            if (HostingEnvironment.IsHosted && !Path.IsPathRooted(fileName)) path = HostingEnvironment.MapPath(fileName.StartsWith("~") || fileName.StartsWith("/") ? fileName : "~/" + fileName);
            if (path != null && File.Exists(path))
                foreach (string w in File.ReadAllText(path).Split((char[])null, StringSplitOptions.RemoveEmptyEntries)) words.Add(w.Trim());
        }

        /// <summary>
        /// Exact, case-sensitive lookup.
        /// </summary>
        public bool Contains(string word) { return words.Contains(word); }

        public void Add(string word) { words.Add(word); }

        /// <summary>
        /// Exposes the whole set for FindSuggestions to scan.
        /// </summary>
        internal IEnumerable<string> Words { get { return words; } }
    }

    /// <summary>The user's own words, kept in a file that can be added to.</summary>
    public class UserDictionary : DictFile
    {
        /// <summary>
        /// Kept as given, so IsValid is false for a null or empty name and AddWord knows where to
        /// append.
        /// </summary>
        private readonly string fileName;

        public UserDictionary(string fileName) : base(fileName) { this.fileName = fileName; }

        /// <summary>True when the dictionary names a file.</summary>
        public bool IsValid() { return !string.IsNullOrEmpty(fileName); }

        /// <summary>Adds a word and appends it to the file.</summary>
        public void AddWord(string word)
        {
            // The word is added in memory first, then appended to the file as one line, which the
            // white-space split in the constructor reads back.
            Add(word);
            string path = HostingEnvironment.IsHosted && !Path.IsPathRooted(fileName) ? HostingEnvironment.MapPath(fileName) : fileName;
            if (path != null) File.AppendAllText(path, word + Environment.NewLine);
        }
    }

    /// <summary>A spell checking engine.</summary>
    public interface ICheckerEngine
    {
        DictFile DictFile { get; set; }
        bool AllowXML { get; set; }
        bool CheckHyphenatedText { get; set; }
        LanguageType LanguageParser { get; set; }
        bool SuggestSplitWords { get; set; }
        bool CheckCompoundWords { get; set; }
        bool AllowWordsWithDigits { get; set; }
        bool AllowMixedCase { get; set; }
        bool AllowCaseInsensitiveSuggestions { get; set; }
        int SplitWordThreshold { get; set; }
        /// <summary>
        /// The setters configure the engine. Then Check scans a text, and NextBadWord and
        /// FindSuggestions are called in turn for each unknown word until NextBadWord returns null.
        /// </summary>
        void SetSuggestionsMethod(SuggestionsMethod method);
        void SetAllowCapitalizedWords(bool allow);
        void SetConsiderationRange(int range);
        void SetSeparateHyphenWords(bool separate);
        void SetIncludeUserDictionaryInSuggestions(bool include);
        void SetUserDictionary(string fileName);
        void SetUserDictionary(UserDictionary dictionary);
        void Check(string text);
        BadWord NextBadWord();
        ArrayList FindSuggestions();
    }

    /// <summary>The default engine: looks each word up in the dictionary and the user dictionary.</summary>
    public class SpellChecker : ICheckerEngine
    {
        /// <summary>
        /// Runs of letters, digits and apostrophes, joined by single hyphens. "don't-care" is one
        /// match.
        /// </summary>
        private static readonly Regex WordPattern = new Regex(@"[\p{L}\p{Nd}']+(?:-[\p{L}\p{Nd}']+)*", RegexOptions.Compiled);
        /// <summary>
        /// Markup tags and named or numeric entities, blanked by Check when AllowXML is set.
        /// </summary>
        private static readonly Regex TagPattern = new Regex(@"<[^>]*>|&[a-zA-Z#0-9]+;", RegexOptions.Compiled);

        private UserDictionary userDictionary;
        /// <summary>
        /// Capitalised-word acceptance and hyphen splitting start off. Suggestions from the user
        /// dictionary start on.
        /// </summary>
        private bool allowCapitalizedWords, separateHyphenWords, includeUserDictionaryInSuggestions = true;
        private int considerationRange = 80;
        /// <summary>
        /// Filled by Check in text order. next indexes the following word for NextBadWord, and
        /// current is the word FindSuggestions works on.
        /// </summary>
        private List<BadWord> badWords = new List<BadWord>();
        private int next;
        private BadWord current;

        public DictFile DictFile { get; set; }
        public bool AllowXML { get; set; }
        public bool CheckHyphenatedText { get; set; } = true;
        public LanguageType LanguageParser { get; set; }
        public bool SuggestSplitWords { get; set; } = true;
        public bool CheckCompoundWords { get; set; }
        public bool AllowWordsWithDigits { get; set; }
        public bool AllowMixedCase { get; set; }
        public bool AllowCaseInsensitiveSuggestions { get; set; } = true;
        public int SplitWordThreshold { get; set; } = 3;

        public void SetSuggestionsMethod(SuggestionsMethod method) { }
        public void SetAllowCapitalizedWords(bool allow) { allowCapitalizedWords = allow; }
        public void SetConsiderationRange(int range) { considerationRange = range; }
        public void SetSeparateHyphenWords(bool separate) { separateHyphenWords = separate; }
        public void SetIncludeUserDictionaryInSuggestions(bool include) { includeUserDictionaryInSuggestions = include; }
        /// <summary>
        /// An empty name means no user dictionary.
        /// </summary>
        public void SetUserDictionary(string fileName) { userDictionary = string.IsNullOrEmpty(fileName) ? null : new UserDictionary(fileName); }
        public void SetUserDictionary(UserDictionary dictionary) { userDictionary = dictionary; }

        /// <summary>Replaces the HTML entities of a text by their characters.</summary>
        public static string convertHtmlEntities(string text)
        {
            // Decodes entities, so "&amp;" becomes "&". Null is returned as null.
            return text == null ? null : HttpUtility.HtmlDecode(text);
        }

        private bool IsKnown(string word)
        {
            // A word is known when it, or its lower-case form, is in the dictionary or the user
            // dictionary. "The" is found through an entry "the", but an entry "The" does not
            // accept "the".
            if ((DictFile != null && (DictFile.Contains(word) || DictFile.Contains(word.ToLowerInvariant())))
                || (userDictionary != null && (userDictionary.Contains(word) || userDictionary.Contains(word.ToLowerInvariant()))))
                return true;
            // With capitalised words allowed, all-upper-case words such as "ABC" pass.
            if (allowCapitalizedWords && word.ToUpperInvariant() == word) return true;
            if (AllowWordsWithDigits && Regex.IsMatch(word, @"\d")) return true;
            // With mixed case allowed, any word with an upper-case letter after its first
            // character passes, such as "abC".
            if (AllowMixedCase && word.Length > 1 && word.Substring(1).ToLowerInvariant() != word.Substring(1)) return true;
            return false;
        }

        /// <summary>Finds the unknown words of the text; NextBadWord returns them in order.</summary>
        public void Check(string text)
        {
            // Resets the results first, so a later Check discards the earlier words. Without text
            // or a DictFile nothing is reported, even when a user dictionary is set.
            badWords.Clear();
            next = 0;
            if (string.IsNullOrEmpty(text) || DictFile == null) return;
            // Tags and entities become spaces of the same length, so the positions still point
            // into the original text.
            if (AllowXML) text = TagPattern.Replace(text, m => new string(' ', m.Length));
            foreach (Match m in WordPattern.Matches(text))
            {
                // Hyphenated words are looked up part by part when hyphen splitting is on or
                // hyphenated text is not checked. Otherwise "well-known" must be in a list as one
                // word.
                string[] parts = separateHyphenWords || !CheckHyphenatedText ? m.Value.Split('-') : new[] { m.Value };
                int offset = m.Index;
                foreach (string part in parts)
                {
                    string w = part.Trim('\'');
                    // Apostrophe-only parts and all-digit parts are never reported.
                    if (w.Length > 0 && !Regex.IsMatch(w, @"^\d+$") && !IsKnown(w)) badWords.Add(new BadWord(w, offset));
                    // Moves past the part and its hyphen to the next part's offset.
                    offset += part.Length + 1;
                }
            }
        }

        public BadWord NextBadWord()
        {
            // Returns the words in text order, then null. The result becomes current for
            // FindSuggestions.
            current = next < badWords.Count ? badWords[next++] : null;
            return current;
        }

        /// <summary>Words of the lists within two edits of the current bad word (closest first).</summary>
        public ArrayList FindSuggestions()
        {
            ArrayList result = new ArrayList();
            // Without a current word there is nothing to suggest.
            if (current == null) return result;
            // With case-insensitive suggestions, both the word and each candidate are lower-cased
            // before measuring.
            string word = AllowCaseInsensitiveSuggestions ? current.Word.ToLowerInvariant() : current.Word;
            List<KeyValuePair<int, string>> found = new List<KeyValuePair<int, string>>();
            // Scans every dictionary word, plus the user dictionary's words unless they are
            // excluded from suggestions.
            IEnumerable<string>[] lists = { DictFile != null ? DictFile.Words : new string[0], includeUserDictionaryInSuggestions && userDictionary != null ? userDictionary.Words : new string[0] };
            foreach (IEnumerable<string> list in lists)
                foreach (string candidate in list)
                {
                    // Edit distance is at least the length difference, so candidates more than 2
                    // letters longer or shorter are skipped without measuring.
                    if (Math.Abs(candidate.Length - word.Length) > 2) continue;
                    int d = Distance(word, AllowCaseInsensitiveSuggestions ? candidate.ToLowerInvariant() : candidate);
                    if (d <= 2) found.Add(new KeyValuePair<int, string>(d, candidate));
                }
            // Closest first, with ties in ordinal order, so the list is the same on every call.
            found.Sort((a, b) => a.Key != b.Key ? a.Key.CompareTo(b.Key) : string.CompareOrdinal(a.Value, b.Value));
            foreach (KeyValuePair<int, string> f in found)
            {
                // At most 10 distinct words are kept, and a word found in both lists appears once.
                if (result.Count >= 10) break;
                if (!result.Contains(f.Value)) result.Add(f.Value);
            }
            // Split suggestions are added after the capped list, without a cap. Both halves must
            // be at least SplitWordThreshold long and in the dictionary. An 8-letter word with
            // threshold 3 tries the splits 3+5, 4+4 and 5+3.
            if (SuggestSplitWords && DictFile != null)
                for (int i = SplitWordThreshold; i <= word.Length - SplitWordThreshold; i++)
                {
                    string a = word.Substring(0, i), b = word.Substring(i);
                    if (DictFile.Contains(a) && DictFile.Contains(b)) result.Add(a + " " + b);
                }
            return result;
        }

        /// <summary>
        /// Levenshtein distance kept in two rows, with insert, delete and substitute costing 1
        /// each. "cat" to "cut" is 1 and "cat" to "cast" is 1. After the row swap, prev holds the
        /// last row computed, and an empty a returns b.Length.
        /// </summary>
        private static int Distance(string a, string b)
        {
            int[] prev = new int[b.Length + 1], cur = new int[b.Length + 1];
            for (int j = 0; j <= b.Length; j++) prev[j] = j;
            for (int i = 1; i <= a.Length; i++)
            {
                cur[0] = i;
                for (int j = 1; j <= b.Length; j++)
                    cur[j] = Math.Min(Math.Min(cur[j - 1] + 1, prev[j] + 1), prev[j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
                int[] t = prev; prev = cur; cur = t;
            }
            return prev[b.Length];
        }
    }

    /// <summary>The options of the spell check.</summary>
    public class SpellOptions : WebObjectBase
    {
        /// <summary>
        /// The key under which the PerformanceOptions sub-object is stored.
        /// </summary>
        private const string PerformanceOptionsId = "PerformanceOptions";

        public SpellOptions() { }

        [DefaultValue(false), NotifyParentProperty(true)]
        public bool AllowXML { get { return GetValue("AllowXML", false); } set { SetValue("AllowXML", value); } }

        [DefaultValue(SuggestionsMethod.HashingSuggestions), NotifyParentProperty(true)]
        public SuggestionsMethod SuggestionsMethod { get { return GetValue("SuggestionsMethod", SuggestionsMethod.HashingSuggestions); } set { SetValue("SuggestionsMethod", value); } }

        [DefaultValue(false), NotifyParentProperty(true)]
        public bool SeparateHyphenWords { get { return GetValue("SeparateHyphenWords", false); } set { SetValue("SeparateHyphenWords", value); } }

        [DefaultValue(LanguageType.English), NotifyParentProperty(true)]
        public LanguageType LanguageParser { get { return GetValue("LanguageParser", LanguageType.English); } set { SetValue("LanguageParser", value); } }

        [DefaultValue(true), NotifyParentProperty(true)]
        public bool IncludeUserDictionaryInSuggestions { get { return GetValue("IncludeUserDictionaryInSuggestions", true); } set { SetValue("IncludeUserDictionaryInSuggestions", value); } }

        [DefaultValue(true), NotifyParentProperty(true)]
        public bool CheckHyphenatedText { get { return GetValue("CheckHyphenatedText", true); } set { SetValue("CheckHyphenatedText", value); } }

        [DefaultValue(false), NotifyParentProperty(true)]
        public bool AllowWordsWithDigits { get { return GetValue("AllowWordsWithDigits", false); } set { SetValue("AllowWordsWithDigits", value); } }

        [DefaultValue(false), NotifyParentProperty(true)]
        public bool AllowMixedCase { get { return GetValue("AllowMixedCase", false); } set { SetValue("AllowMixedCase", value); } }

        [DefaultValue(true), NotifyParentProperty(true)]
        public bool AllowCaseInsensitiveSuggestions { get { return GetValue("AllowCaseInsensitiveSuggestions", true); } set { SetValue("AllowCaseInsensitiveSuggestions", value); } }

        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
        public PerformanceOptions PerformanceOptions
        {
            get
            {
                // Created on first read and stored, so later reads return the same instance.
                PerformanceOptions p = (PerformanceOptions)GetSubObject(PerformanceOptionsId);
                if (p == null) { p = new PerformanceOptions(); SetSubObject(PerformanceOptionsId, p); }
                return p;
            }
        }

        /// <summary>True when every option has its default.</summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // Uses GetSubObject directly, because reading PerformanceOptions would create the
                // sub-object.
                PerformanceOptions p = GetSubObject(PerformanceOptionsId) as PerformanceOptions;
                // Empty means nothing is stored here and the sub-options are absent or empty.
                return ViewState.Count == 0 && (p == null || p.IsEmpty);
            }
        }

        public override void Reset()
        {
            // Clears this object's values, then the sub-options if they were ever created.
            base.Reset();
            PerformanceOptions p = GetSubObject(PerformanceOptionsId) as PerformanceOptions;
            if (p != null) p.Reset();
        }

        /// <summary>
        /// The designer shows "(Has Data)" only when some option differs from its default.
        /// </summary>
        public override string ToString() { return IsEmpty ? string.Empty : "(Has Data)"; }
    }

    /// <summary>Writes the dialog's data for the page: the bad words and their suggestions as a script variable.</summary>
    internal class WebSpellCheckerDialogRenderer
    {
        /// <summary>
        /// The dialog whose BadWords and ClientID are written out.
        /// </summary>
        private readonly WebSpellCheckerDialog dialog;

        internal WebSpellCheckerDialogRenderer(WebSpellCheckerDialog dialog) { this.dialog = dialog; }

        /// <summary>
        /// Writes a script declaring name_ClientID_badWords as an array of {word, pos,
        /// suggestions}. One word with two suggestions gives
        /// [{word:'teh',pos:0,suggestions:['the','ten']}].
        /// </summary>
        internal string RenderControlCreateString(string name)
        {
            StringBuilder sb = new StringBuilder("<script type=\"text/javascript\">var ");
            sb.Append(name).Append('_').Append(dialog.ClientID).Append("_badWords = [");
            bool first = true;
            foreach (BadWord w in dialog.BadWords)
            {
                if (!first) sb.Append(',');
                first = false;
                // Words and suggestions are JavaScript-string-encoded, so quotes inside them
                // cannot end the single-quoted literals.
                sb.Append("{word:'").Append(HttpUtility.JavaScriptStringEncode(w.Word)).Append("',pos:").Append(w.Position).Append(",suggestions:[");
                if (w.Suggestions != null)
                    for (int i = 0; i < w.Suggestions.Count; i++)
                        sb.Append(i > 0 ? "," : "").Append('\'').Append(HttpUtility.JavaScriptStringEncode(w.Suggestions[i].ToString())).Append('\'');
                sb.Append("]}");
            }
            sb.Append("];</script>");
            return sb.ToString();
        }

        /// <summary>The CSS declarations of a style.</summary>
        internal string GetStyleString(System.Web.UI.WebControls.Style style)
        {
            // A null style gives an empty string. Otherwise the result is the CSS text of the
            // style's attributes for the dialog.
            if (style == null) return string.Empty;
            return style.GetStyleAttributes(dialog).Value ?? string.Empty;
        }
    }
}
