/*
 * Generates and checks license keys that bind a customer id to two user counts. CreateKey joins
 * the id and counts with three constant strings and hashes the result with MD5. It encodes the
 * hash with ZBase32Encoder, splices in the encoded counts, upper-cases the result and adds dashes.
 * ValidKey reads the counts back from the key, rebuilds the key and compares the two. A successful
 * ValidKey stores the recovered counts that UserCnt and EUserCnt return.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class LSDKey
{
    private string m_CustId = "";
    private string m_Key = "";

    // Master keys
    private const string M1 = "MASTER_KEY_1_PLACEHOLDER";
    private const string M2 = "MASTER_KEY_2_PLACEHOLDER";
    private const string M3 = "MASTER_KEY_3_PLACEHOLDER";

    // XOR for CRC calcuation
    private const uint AWL_EVAL = 0x00010000;
    private const uint AWL_SPARE = 0x00020000;
    private const uint MASK_ALL_PRODUCTS = 0x000000ff;
    private const uint MASK_ALL_OPTIONS = 0x0000ff00;
    private const uint MASK_ALL_FLAGS = 0x0003ffff;
    private const uint MASK_CRC = 0xfff80000;

    private const uint XOR_KEY_1 = 2818571206;
    private uint XOR_KEY_2 = 314288207;
    private const uint XOR_KEY_3 = 3304274393;
    private const uint XOR_KEY_4 = 2607275432;
    private const uint XOR_KEY_5 = 2358815861;

    private ushort m_nUser = 0;
    private ushort m_nEUser = 0;
    private bool bValid = false;

    public LSDKey(string strCustId, ushort nUser, ushort nEUser)
    {
        m_CustId = strCustId;
        m_nUser = nUser;
        m_nEUser = nEUser;
    }

    public LSDKey()
    {
    }
    public void CreateKey()
    {
        m_Key = CreateKey(m_CustId, m_nUser, m_nEUser);
        bValid = true;
    }
    public string CreateKey(string strCustId, ushort nUser, ushort nEUser)
    {
        // The counts enter the hash as decimal text between the constants, so changing any
        // constant or this order makes every earlier key fail ValidKey.
        string strB = M1 + strCustId + M2 + nUser + M3 + nEUser;
        MD5 objMD5 = MD5.Create();
        byte[] hash = objMD5.ComputeHash(Encoding.Default.GetBytes(strB));

        ZBase32Encoder objZB32 = new ZBase32Encoder();

        string strOK = objZB32.Encode(hash);
        

        byte[] strU = BitConverter.GetBytes(nUser);
        byte[] strE = BitConverter.GetBytes(nEUser);

        string strU_Str = "";
        string strE_Str = "";

        strU_Str = objZB32.Encode(strU);
        strE_Str = objZB32.Encode(strE);

        // The user count's encoding goes in at index 2 and the other count's at index 20, and
        // ValidKey reads them back from exactly these offsets, so both places must change
        // together.
        string strKey = strOK.Insert(2, strU_Str).Insert(20, strE_Str).ToUpper();

        // Dashes are inserted from the highest index down so each insertion leaves the lower
        // positions in place, giving five-character groups; ValidKey expects a 34-character body,
        // which becomes 40 characters.
        return strKey.Insert(30, "-").Insert(25, "-").Insert(20, "-").Insert(15, "-").Insert(10, "-").Insert(5, "-");
    }

    public bool ValidKey(string strCustId, string strOrgKey)
    {
        string strTemp = strOrgKey;
        if (strTemp.Length != 40)
        {
            bValid = false;
            return bValid;
        }
        strTemp = strTemp.Replace("-", "").ToLower();
        // A 40-character input only reaches 34 here if it held exactly six dashes.
        if (strTemp.Length != 34)
        {
            bValid = false;
            return bValid;
        }


        ZBase32Encoder objZB32 = new ZBase32Encoder();

        string strEnc = strTemp.Substring(20, 4);
        // Lower-casing earlier makes the decoder see the same letters that CreateKey produced
        // before upper-casing.
        ushort nOrg_EUser = BitConverter.ToUInt16(objZB32.Decode(strEnc), 0);

        strEnc = strTemp.Substring(2, 4);
        ushort nOrg_User = BitConverter.ToUInt16(objZB32.Decode(strEnc), 0);

        string strNewKey = CreateKey(strCustId, nOrg_User, nOrg_EUser);

        // The comparison includes the dashes, so a key with six dashes in the wrong places fails
        // here even though both length checks passed.
        if (strNewKey == strOrgKey.ToUpper())
        {
            m_nUser = nOrg_User;
            m_nEUser = nOrg_EUser;
            bValid = true;
        }
        else
            bValid = false;

        return bValid;
    }

    public int UserCnt
    {
        get { return m_nUser; }
    }

    public int EUserCnt
    {
        get {return m_nEUser; }
    }

    public string KEY
    {
        get {return m_Key; }
    }
}
