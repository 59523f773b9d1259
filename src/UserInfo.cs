/*
 * Holds the single user value Suc, which starts empty rather than null.
 */
using UnityEngine;

public class UserInfo
{
    string _suc = string.Empty;


    public string Suc
    {
        get
        {
            return _suc;
        }
        set
        {
            _suc = value;
        }
    }
}
