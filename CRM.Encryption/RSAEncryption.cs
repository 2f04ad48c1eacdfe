using System;
using System.Linq;
using System.Numerics;
using System.Text;

namespace CRM.Encryption
{
    public static class RSAEncryption
    {
        // The project's one key pair (1024 bits): modulus and private exponent.
        private static readonly BigInteger Modulus = BigInteger.Parse("154799481599836989282726463088226735080700363460065632575439284208035242266001229712831668860366797788192217660311983387701333145238884489657109736797853111778232729118412357088362064065506839134916418166048839442687555633538369542393553217876710901096359622163243783357928488778213475626881518872094669832959");
        private static readonly BigInteger PrivateExponent = BigInteger.Parse("83194948516249728191955559193944215679882023922218467591927040730814918337627528158831759778443312200676050024131539113502545982294032218360662208363122837869940456315663454743357149895212662841008833836139575140150890162117756243633524862881137156593782377452210639187532569275566924913732861681887443272369");

        // The raw private-key operation m^d mod n on the UTF-8 bytes, as Base64: the same text always gives the same result.
        public static string PrivateEncryption(string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data ?? string.Empty);
            BigInteger m = new BigInteger(bytes.Reverse().Concat(new byte[] { 0 }).ToArray());
            BigInteger c = BigInteger.ModPow(m, PrivateExponent, Modulus);
            byte[] result = c.ToByteArray().Reverse().SkipWhile(b => b == 0).ToArray();
            return Convert.ToBase64String(result);
        }
    }
}
