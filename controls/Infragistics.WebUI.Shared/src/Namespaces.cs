// Namespaces the controls import (using directives) whose members this build does not otherwise need.
namespace Infragistics.Shared.CssBuilder
{
    /// <summary>Builds a CSS declaration string from name/value pairs.</summary>
    public class CssDeclarationBuilder
    {
        private readonly System.Text.StringBuilder sb = new System.Text.StringBuilder();

        public CssDeclarationBuilder Add(string name, string value)
        {
            if (!string.IsNullOrEmpty(value)) sb.Append(name).Append(':').Append(value).Append(';');
            return this;
        }

        public override string ToString() { return sb.ToString(); }
    }
}
