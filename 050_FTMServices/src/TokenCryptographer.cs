/*
 * Encrypts a string as UTF-8 bytes and returns the cipher text as Base64, which is the form
 * TokenHeader writes into header text.
 */
using System;
using System.Security.Cryptography;

namespace FTM.Services
{
    public class TokenCryptographer : Cryptographer
    {
        public TokenCryptographer(byte[] token)
            : base(token)
        {
        }

        public string Encypt(string value)
        {
            return Convert.ToBase64String(Encrypt(GetBytes(value)));
        }
    }
}
