// Stands in for the OAuth token-response helper shipped with the EAGetMail samples: reads the
// JSON answer of an OAuth 2.0 token endpoint.
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace EAGetMail
{
    public class OAuthResponseParser
    {
        public string AccessToken { get; private set; } = "";
        public string RefreshToken { get; private set; } = "";
        public string TokenType { get; private set; } = "";
        public int ExpiresIn { get; private set; }

        public void Load(string responseText)
        {
            var d = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(responseText);
            object v;
            AccessToken = d.TryGetValue("access_token", out v) ? v?.ToString() ?? "" : "";
            RefreshToken = d.TryGetValue("refresh_token", out v) ? v?.ToString() ?? "" : "";
            TokenType = d.TryGetValue("token_type", out v) ? v?.ToString() ?? "" : "";
            ExpiresIn = d.TryGetValue("expires_in", out v) && int.TryParse(v?.ToString(), out var n) ? n : 0;
        }
    }
}
