// One end user taken from the directory by the directory import (UtlImpEUserADList): its name and
// e-mail for the import's summary lists, and whether it was inserted (1) or updated (2).
public class UsersDTO
{
    public string UserName;
    public string Email;
    public bool ManualCreate;
    public bool IsLDAP;
    public int UpdateOrInsert;
}
