/*
 * Returns the MD5 digest of the argument's UTF-8 bytes as a lowercase hexadecimal string, with
 * each step called through late-bound runtime helpers.
 */
using System;
using System.Security.Cryptography;

using UnityEngine;
using System.Text;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class Md5 : MonoBehaviour
{
    public Md5()
    {
    }

    public static string Md5Sum(object strToEncrypt)
    {
        UTF8Encoding ue;
        ue = new UTF8Encoding();

        object bytes;
        // GetBytes is resolved at run time from the argument's actual type, so a string argument
        // uses the string overload.
        bytes = UnityRuntimeServices.Invoke(ue, "GetBytes", new object[] { strToEncrypt }, typeof(MonoBehaviour));

        MD5CryptoServiceProvider md5;
        md5 = new MD5CryptoServiceProvider();

        object hashBytes;
        hashBytes = UnityRuntimeServices.Invoke(md5, "ComputeHash", new object[] { bytes }, typeof(MonoBehaviour));

        string hashString;
        hashString = string.Empty;

        // Each byte is printed in base 16 and left-padded to two digits, so 10 becomes "0a" rather
        // than "a". A 16-byte digest yields 32 characters, which the final PadLeft leaves
        // unchanged.
        for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(hashBytes, "Length"))); i++)
        {
            object hexByte;
            hexByte = UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(typeof(System.Convert), "ToString", new object[] { RuntimeServices.GetSlice(hashBytes, string.Empty, new object[] { i }), 16 }, typeof(MonoBehaviour)), "PadLeft", new object[] { 2, '0' }, typeof(MonoBehaviour));

            object appended;
            appended = RuntimeServices.InvokeBinaryOperator("op_Addition", hashString, hexByte);
            if (!(appended is string))
            {
                appended = RuntimeServices.Coerce(appended, typeof(string));
            }

            hashString = (string) appended;
        }

        return hashString.PadLeft(32, '0');
    }
}
