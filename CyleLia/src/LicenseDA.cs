/*
 * Validates a license key for a customer id and enforces the key's user limits. ValidateKey hands
 * back the key only when it checks out, and SetValidApp or SetInvalidApp then store the outcome
 * and limits as strings in a shared settings hashtable. AddNewUser and AddNewEUser read those
 * entries back, so one of the Set methods must run first.
 */
using System.Data.SqlClient;
using System.Collections;
using System.Security;
using System.Security.Cryptography;


namespace CyleLia
{
    public class LicenseDA
    {
        public LicenseDA()
        {

        }

        public static LSDKey ValidateKey(string strKey, string strCustId)
        {
            // Empty key or customer id returns null before any key object is built.
            if (strKey == "" || strCustId == "") return null;
            LSDKey key = new LSDKey();
            if (key.ValidKey(strCustId, strKey) == true)
                return key;
            else
                return null;
        }


        public static bool ValidateUserCnt(LSDKey key)
        {
            // A limit of zero means unlimited; otherwise 5 enabled users with a limit of 5 still
            // passes.
            if (key.UserCnt == 0) return true;
            if (ReqDA.GetEnableUserCnt() <= key.UserCnt)
                return true;
            else
                return false;
        }

        public static bool ValidateEUserCnt(LSDKey key)
        {
            if (key.EUserCnt == 0) return true;
            if (ReqDA.GetEnableEUserCnt() <= key.EUserCnt)
                return true;
            else
                return false;
        }

        public static void SetInvalidApp(Hashtable htSetting)
        {
            htSetting["KeyValid"] = "false";
            // AddNewUser and AddNewEUser return before reading these limits when KeyValid is
            // "false".
            htSetting["UserLimit"] = "-1";      // hardcode: main users
            htSetting["EUserLimit"] = "-1";     // hardcode: essential users
        }

        public static void SetValidApp(LSDKey key, Hashtable htSetting)
        {
            htSetting["KeyValid"] = "true";
            htSetting["UserLimit"] = key.UserCnt.ToString();
            htSetting["EUserLimit"] = key.EUserCnt.ToString();
        }

        public static bool AddNewUser(Hashtable htSetting)
        {
            // An invalid key lets users be added without any count check.
            if (htSetting["KeyValid"].ToString() == "false")
                return true;

            int iUserCnt = ReqDA.GetEnableUserCnt();
            // Throws if the entry is missing or not numeric.
            int iUserLimit = int.Parse(htSetting["UserLimit"].ToString());
            if (iUserLimit == 0)		// 0 = No limit
                return true;
            // Strict less-than leaves room for the one being added: 4 of 5 allows it, 5 of 5
            // refuses.
            if (iUserCnt < iUserLimit)
                return true;
            else
                return false;
        }

        public static bool AddNewEUser(Hashtable htSetting)
        {
            if (htSetting["KeyValid"].ToString() == "false")
                return true;

            int iEUserCnt = ReqDA.GetEnableEUserCnt();
            int iEUserLimit = int.Parse(htSetting["EUserLimit"].ToString());
            if (iEUserLimit == 0)		// 0 = No limit
                return true;
            if (iEUserCnt < iEUserLimit)
                return true;
            else
                return false;
        }



    }

}
