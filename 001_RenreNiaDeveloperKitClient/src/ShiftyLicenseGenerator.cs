using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Services;

namespace RenreNia.DeveloperKitClient
{
    public class ShiftyLicenseGenerator
    {
        private static byte[] bits = new byte[] { 128, 64, 32, 16, 8, 4, 2, 1 };

        private static int productCodeMaxLength = 10;
        private static string dictionary = "23456789ABCDEFGHJKLMNPQRSTUVWXYZ";

        private short productVersion;
        private DateTime expirationDate;
        private string productCodeName;

        public short ProductVersion
        {
            get { return productVersion; }
            set { productVersion = value; }
        }

        public DateTime ExpirationDate
        {
            get { return expirationDate; }
            set { expirationDate = value; }
        }

        public string ProductCodeName
        {
            get { return productCodeName; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (value.Length > productCodeMaxLength)
                    throw new ArgumentException(
                      string.Format("Product code name must be {0} characters or less.", productCodeMaxLength));

                productCodeName = value;
            }
        }

        public static ShiftyLicenseGenerator DecodeKey(string licenseKey)
        {
            if (licenseKey == null)
                return null;

            StringBuilder outString = new StringBuilder();

            // Takes a Registration Key and converts it into a bits string
            for (int i = 0; i < licenseKey.Length; i++)
            {
                char c = licenseKey[i];
                int index = dictionary.IndexOf(c);
                if (index >= 0)
                {
                    byte b = (byte)index;
                    string str = ByteToBits(b);
                    outString.Append(str.Substring(3, 5));
                }
            }

            if (outString.Length <= 0)
                return null;

            // converts the bits string into a byte array
            byte[] keyBytes = BitsToByteArray(outString.ToString());

            if (keyBytes.Length < 15)
                return null;

            // The byte array is twice as big as we want right now so we merge each two bytes into one
            byte[] bytes = new byte[keyBytes.Length / 2];
            for (int i = 0; i <= keyBytes.Length - 2; i += 2)
            {
                byte first = keyBytes[i];
                byte second = keyBytes[i + 1];

                first &= 15;
                second &= 15;

                first <<= 4;

                byte b = (byte)(first | second);
                bytes[i / 2] = b;
            }

            // the first two bytes is the product version
            short ver = (short)((bytes[0] << 8) | bytes[1]);

            // the next 4 bytes is a 32bit long integer
            //  its the count of days in this century of when the expiration
            // date should be for the license
            int inDays = (int)((bytes[2] << 24)
                                | (bytes[3] << 16)
                                | (bytes[4] << 8)
                                | (bytes[5]));

            // the product name is the leftover bytes
            int restLen = bytes[6];

            if (restLen < 0 || restLen > productCodeMaxLength)
                return null;

            byte[] productCodeBytes = new byte[restLen];
            for (int i = 7; i < bytes.Length && i < 7 + restLen; i++)
                productCodeBytes[i - 7] = bytes[i];

            // Because of .net encoding the restOfProductName may now be longer
            //  than what was originally passed in because of the
            //  0 that encoder puts at the end
            System.Text.ASCIIEncoding ae = new System.Text.ASCIIEncoding();
            string restOfProductName = ae.GetString(productCodeBytes);

            ShiftyLicenseGenerator lic = new ShiftyLicenseGenerator();
            lic.ProductVersion = ver;
            lic.ProductCodeName = restOfProductName;
            lic.ExpirationDate = DateInThisCentury(20, inDays);

            return lic;
        }

        public static DateTime DateInThisCentury(int century, int days)
        {

            DateTime firstOfCentury = new DateTime(century * 100, 1, 1);

            return firstOfCentury.AddDays(days - 1);
        }

        public static string ByteArrayToBits(IList<byte> bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Count * 8);
            foreach (byte b in bytes)
                foreach (byte by in bits)
                    sb.Append((b & by) == by ? "1" : "0");

            return sb.ToString();
        }

        public static string ByteToBits(byte byteValue)
        {
            byte[] bytes;
            bytes = new byte[] { byteValue };

            return ByteArrayToBits(bytes);
        }

        public static byte[] BitsToByteArray(string bitString)
        {
            List<byte> bytes = new List<byte>((bitString.Length / 8));

            for (int i = 0; i <= bitString.Length - 8; i += 8)
            {
                byte b = 0;
                string str = bitString.Substring(i, 8);

                for (int c = 0; c < str.Length; c++)
                    if (str[c] == '1')
                        b |= bits[c];

                bytes.Add(b);
            }

            return bytes.ToArray();
        }
    }
}
