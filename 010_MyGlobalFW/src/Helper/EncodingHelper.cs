/*
 * Returns a UTF-8 encoding that writes a byte order mark only when isAvecBOM is true.
 */
using System.Text;

namespace MyGlobal.FW.Helper;

public static class EncodingHelper
{    
    public static Encoding GetUTF8(bool isAvecBOM) { return new UTF8Encoding(isAvecBOM); }    
}
