using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace MyGlobal.FW.Cryptage;

public static class MyDES
{
    [Obfuscation(Feature = "virtualization")]
    private const string _SALT = "SALT_PLACEHOLDER";

    const CipherMode _CIPHER_MODE = CipherMode.CBC;

    const PaddingMode _PADDING_MODE = PaddingMode.Zeros;

    [Obfuscation(Feature = "virtualization")]
    private static readonly byte[] _Key = [0x10, 0x20, 0x30, 0x40, 0x50, 0x60, 0x70, 0x80];

    [Obfuscation(Feature = "virtualization")]
    private static DES GetDes()
    {
        DES des = DES.Create();
        des.Padding = PaddingMode.Zeros;
        des.Key = _Key;
        des.Mode = CipherMode.CBC;

        return des;
    }

    [Obfuscation(Feature = "virtualization")]
    public static string Crypter(string input, string? sel)
    {
        // A null input is encrypted as an empty string.
        input ??= "";

        if (!string.IsNullOrEmpty(sel))
        {
            input += _SALT + sel.ToLower();
        }

        // The key is the same on every call. Only the IV generated below varies, so the same input
        // gives different output each time.
        using var des = GetDes();

        var b = Encoding.Unicode.GetBytes(input);

        //Ajout d'un IV pour éviter les attaques par dictionnaire
        des.GenerateIV();

        // The IV is also stored as the first plaintext block. On decryption a different IV garbles
        // only that first 8-byte CBC block, which is then skipped.
        b = [.. des.IV.Concat(b)];

        //Ajout d'au maximum 7 caractères bidon pour obtenir un multiple de 8
        b = [.. b.Concat(new byte[8 - (b.Length % 8)])];

        //Placement du dernier caractère de remplissage en dernier octet du tableau
        // ReSharper disable once PossibleLossOfFraction
        b[^1] = (byte)(input.Length * 2 % 8);

        var s = Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(b, 0, b.Length));

        return s;
    }

    [Obfuscation(Feature = "virtualization")]
    public static string DeCrypter(string input, string? sel)
    {
        // input must be valid Base64 whose decoded length is a multiple of 8, or the conversion or
        // the decryptor throws.
        var array = Convert.FromBase64String(input);
        using var des = GetDes();

        var b = des.CreateDecryptor().TransformFinalBlock(array, 0, array.Length);

        //On saute les 8 premiers octets qui correspondent à l'IV
        string decrypted = Encoding.Unicode.GetString(b.Skip(8).ToArray());

        //Nombre de caractère ajoutés
        //La division finale permet de ne rajouter que les bytes incomplets
        if (string.IsNullOrEmpty(decrypted))
            return decrypted;

        // Drops the padding characters. Example: "abc" leaves 8 bytes, which is 4 chars, with last
        // byte 6, so 4 - 3 = 1 char is removed. "abcd" leaves 16 bytes, which is 8 chars, with
        // last byte 0, so 4 chars are removed.
        var decrypted2 = decrypted.Substring(0, decrypted.Length - (4 - (b.Last() / 2)));

        //Si aucun sel n'est fourni, on retourne la chaine décryptée
        if (string.IsNullOrEmpty(sel))
            return decrypted2;

        //Si un sel est fourni, on tente une première qui essaie de supprimer le sel
        string unSalt = VallaRix.FW.Helper.StringHelper.Remplacer(decrypted2, _SALT + sel, "", StringComparison.OrdinalIgnoreCase);

        //Si la chaine n'a pas changé, c'est que le format est le nouveau format avec sel.
        if (unSalt.Equals(decrypted2, StringComparison.Ordinal))
            unSalt = decrypted2.RemoveFromEnd(_SALT);

        // The salt is first removed as _SALT + sel, ignoring case. If nothing changed, only a
        // trailing _SALT is removed.
        return unSalt;
    }

    private static string RemoveFromEnd(this string s, string suffix)
    {
        if (s.EndsWith(suffix, StringComparison.Ordinal))
        {
            return s[0..^suffix.Length];
        }

        return s;
    }
}
