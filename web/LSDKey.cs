/*
 * Builds and checks product keys that bind a customer id to two user counts. CreateKey salts and
 * MD5-hashes the id and counts, writes the hash with ZBase32Encoder, splices the two counts in at
 * fixed offsets in that same encoding, then upper-cases the result and adds dashes. ValidKey
 * undoes the layout to read the counts back, rebuilds the key from them and the given id, and
 * accepts the input only if the rebuilt key matches it exactly. The counts kept in the instance
 * come from the constructor or from a successful ValidKey.
 */
using System;
using System.Web;
using System.Security.Cryptography;
using System.Text;

/// <summary>
///LSDKey 的摘要说明
/// </summary>
public class LSDKey
{
    /// <summary>
    /// These three strings are mixed into the hashed text around the customer id and counts, so
    /// changing any of them makes every key issued before fail ValidKey.
    /// </summary>
    private const string M1 = "KEY_SALT_1_PLACEHOLDER";
    private const string M2 = "KEY_SALT_2_PLACEHOLDER";
    private const string M3 = "KEY_SALT_3_PLACEHOLDER";

    private const uint AWL_EVAL = 0x00010000;
    private const uint AWL_SPARE = 0x00020000;

    // Masks
    private const uint MASK_ALL_PRODUCTS = 0x000000FF;
    private const uint MASK_ALL_OPTIONS = 0x0000FF00;
    private const uint MASK_ALL_FLAGS = 0x0003FFFF;
    private const uint MASK_CRC = 0xFFF80000;

    // Key Rotation Constants
    private const uint XOR_KEY_1 = 0xA80C54C6;
    private uint XOR_KEY_2 = 0x12B4858F;
    private const uint XOR_KEY_3 = 0xC4FBE9D9;
    private const uint XOR_KEY_4 = 0x9B5BE4E8;
    private const uint XOR_KEY_5 = 0x8C88B2B5;

    private string m_CustId = "";

    /// <summary>
    /// Set by the constructor, or overwritten by ValidKey with the count decoded from an accepted
    /// key.
    /// </summary>
    private ushort m_nUser;

    private ushort m_nEUser;

    private string m_Key = "";

    /// <summary>
    /// True after CreateKey(); after ValidKey it holds that call's result.
    /// </summary>
    private bool bValid;

	public LSDKey(string strCustId, ushort nUser, ushort nEUser)
	{
        m_CustId = strCustId;
        m_nUser = nUser;
        m_nEUser = nEUser;
	}

    /// <summary>
    /// Leaves the customer id empty and both counts zero; ValidKey fills the counts when a key is
    /// accepted.
    /// </summary>
    public LSDKey()
    {

    }

    /// <summary>
    /// 生成密钥
    /// </summary>
    public void CreateKey()
    {
        // Uses the values stored by the constructor and keeps the key for the KEY property.
        m_Key = CreateKey(m_CustId, m_nUser, m_nEUser);
        bValid = true;
    }

    /// <summary>
    /// 生成密钥
    /// </summary>
    /// <param name="strCustId"></param>
    /// <param name="nUser"></param>
    /// <param name="nEUser"></param>
    public string CreateKey(string strCustId, ushort nUser, ushort nEUser)
    {
        // The counts go in as decimal text, e.g. id "C1" with counts 5 and 2 hashes M1 + "C1" + M2
        // + "5" + M3 + "2".
        string strOrig = M1 + strCustId + M2 + nUser + M3 + nEUser;
        MD5 md5Hasher = MD5.Create();
        byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(strOrig));
        ZBase32Encoder zBase32Encoder = new ZBase32Encoder();
        string strKey = zBase32Encoder.Encode(data);
        // The counts are also put into the key so ValidKey can read them without knowing them;
        // each ushort becomes 2 bytes in machine byte order, and ValidKey reads them back with
        // ToUInt16.
        byte[] shortData1 = BitConverter.GetBytes(nUser);
        byte[] shortData2 = BitConverter.GetBytes(nEUser);
        string strData1 = zBase32Encoder.Encode(shortData1);
        string strData2 = zBase32Encoder.Encode(shortData2);
        
        // strData1 lands at offsets 2 to 5, then strData2 at offsets 20 to 23 of the longer
        // string; ValidKey reads the same offsets once the dashes are gone.
        string strFinalKey = strKey.Insert(2, strData1).Insert(20, strData2).ToUpper();
        // Dashes go in from the highest offset down, so each insert leaves the later, lower
        // offsets unchanged; the 34-character body becomes groups of 5-5-5-5-5-5-4, 40 characters
        // in all.
        strFinalKey = strFinalKey.Insert(30, "-");
        strFinalKey = strFinalKey.Insert(25, "-");
        strFinalKey = strFinalKey.Insert(20, "-");
        strFinalKey = strFinalKey.Insert(15, "-");
        strFinalKey = strFinalKey.Insert(10, "-");
        strFinalKey = strFinalKey.Insert(5, "-");
        return strFinalKey;
    }

    /// <summary>
    /// 验证产品密钥
    /// 返回true为有效
    /// </summary>
    /// <param name="strCustId"></param>
    /// <param name="strOrgKey"></param>
    /// <returns></returns>
    public bool ValidKey(string strCustId, string strOrgKey)
    {
        string strKey = strOrgKey;
        // 40 is the 34-character body plus six dashes.
        if (strKey.Length != 40)
        {
            bValid = false;
            return bValid;
        }
        strKey = strKey.Replace("-", "");
        // Undoes the ToUpper from CreateKey before the pieces are decoded.
        strKey = strKey.ToLower();
        // Together with the 40-character check this requires exactly six dashes; whether they sit
        // in the right places is settled only by the final comparison.
        if (strKey.Length != 34)
        {
            bValid = false;
            return bValid;
        }
        ZBase32Encoder zBase32Encoder = new ZBase32Encoder();
        ushort nEUser, nUser;
        try
        {
            string strData2 = strKey.Substring(20, 4);
            byte[] orgData2=zBase32Encoder.Decode(strData2);
            nEUser=BitConverter.ToUInt16(orgData2, 0);

            string strData1 = strKey.Substring(2, 4);
            byte[] orgData1 = zBase32Encoder.Decode(strData1);
            nUser = BitConverter.ToUInt16(orgData1, 0);
        }
        catch (ArgumentException)
        {
            // A character outside the key alphabet: no key has it, so the key is not valid.
            bValid = false;
            return bValid;
        }

        // The key is rebuilt from the decoded counts and the given customer id, so a key made for
        // another id, or with a changed count, gives a different hash and fails.
        string newKey = CreateKey(strCustId, nUser, nEUser);
        // The input is upper-cased, so keys typed in lower case are still accepted.
        if (newKey == strOrgKey.ToUpper())
        {
            // The counts are stored only when the key is accepted.
            m_nUser = nUser;
            m_nEUser = nEUser;
            bValid = true;
        }
        else
        {
            bValid = false;
        }
        return bValid;
    }

    /// <summary>
    /// 获取可添加用户数
    /// </summary>
    public int UserCnt
    {
        get
        {
            // Widened from ushort, so the value is always 0 to 65535.
            return m_nUser;
        }
    }

    /// <summary>
    /// 获取可添加终端用户数
    /// </summary>
    public int EUserCnt
    {
        get
        {
            return m_nEUser;
        }
    }

    public string KEY
    {
        get
        {
            // Empty until CreateKey() has run; ValidKey does not set it.
            return m_Key;
        }
    }


}
