/*
 * SQL IsByteSequenceValidForUTF8Decoding(blob) returns false only when the bytes fail strict UTF-8
 * decoding. Null, non-blob and empty input, and any other error, all count as valid.
 */
using FTM.Shared;
using System;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Text;

namespace FTM.SQLiteCustomFunctions
{
    [SQLiteFunction(Name = "IsByteSequenceValidForUTF8Decoding", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class IsByteSequenceValidForUTF8Decoding : SQLiteFunction
    {
        // Функция параметр, последовательность байт, может ли она быть интерпретирована в строку формата UTF-8
        public override object Invoke(object[] args)
        {
            // A value that is not a byte array, such as text, becomes null here and so yields
            // true.
            byte[] byteArr = args[0] as byte[];
            if (byteArr == null || byteArr.Length == 0) return true;

            try
            {
                System.Text.Encoding encData;
                // With exception fallbacks the decoder throws DecoderFallbackException on an
                // invalid sequence instead of inserting U+FFFD. That exception is what turns
                // decoding into a validity test.
                encData = System.Text.Encoding.GetEncoding("utf-8", new System.Text.EncoderExceptionFallback(),
                    new System.Text.DecoderExceptionFallback());

                try
                {
                    encData.GetString(byteArr);
                }
                catch (DecoderFallbackException)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Если что-то идет не так, то говорим что IS_VALID_STRING_LITERAL={true}
            }
            return true;
        }
    }
}
