/*
 * Tests strings as IPv4 addresses and keeps a delimited list of unique entries. The static methods
 * are independent of each other: ValidIPFormat and ValidIPMask each test a whole address with
 * different octet rules, and ValidIPInput judges one typed character against the text so far,
 * counting dots with CountStringOccurrences.
 */
using System;
using System.Text.RegularExpressions;


namespace SELRIRA
{
    class ErrorIPException : Exception
    {
        public ErrorIPException() : base() { }
    }

    public static class IPValition
    {
        /// <summary>
        /// Adds newText only if no splitChar-separated entry equals it, and leaves a trailing
        /// separator. For example, "a;b" plus "c" with ';' gives "a;b;c;", while adding "a" returns
        /// the input unchanged. A null or empty str yields newText plus ';'.
        /// </summary>
        public static string AppendAndSplit(string str, string newText, char splitChar)
        {
            string strResult = String.Empty;
            string[] valueArray = new string[0];
            if (string.IsNullOrEmpty(str))
            {
                return str += newText + ';';
            }
            valueArray = str.Split(new char[] { splitChar }, StringSplitOptions.RemoveEmptyEntries);
            bool exsts = false;
            foreach (var item in valueArray)
            {
                if (item == newText)
                {
                    exsts = true;
                    break;
                }
            }
            if (!exsts)
            {
                if (str.EndsWith(";"))
                {
                    str += newText + splitChar;
                }
                else
                {
                    str += splitChar + newText + splitChar;
                }
            }


            return str.ToString();
        }

        public static bool ValidIPFormat(string ip)
        {
            Regex r = new Regex(@"^\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}$");
            var b = r.IsMatch(ip);
            if (b)
            {
                string[] values = ip.Split('.');
                b = (values.Length == 4);
                for (int i = 0; b && i < 4; i++)
                {
                    int a = int.Parse(values[i]);
                    b = (a >= 0) && (a < 255);
                }
            }
            return b;
        }

        /// <summary>
        /// Counts non-overlapping matches by restarting the search just past each hit, so "aaa"
        /// holds one "aa".
        /// </summary>
        public static int CountStringOccurrences(string text, string pattern)
        {
            // Loop through all instances of the string 'pattern'.
            int count = 0;
            int i = 0;
            while ((i = text.IndexOf(pattern, i)) != -1)
            {
                i += pattern.Length;
                count++;
            }
            return count;
        }
        /// <summary>
        /// Returns true if input starts with anything but a control, digit, whitespace or dot, or
        /// if it starts with a dot once ipValue holds three or more dots. Empty input throws at
        /// charArray[0], and the catch turns that into false.
        /// </summary>
        public static bool ValidIPInput(string input, string ipValue)
        {

            bool valid = false;

            char[] charArray = input.ToCharArray();
            try
            {
                if (!Char.IsControl(charArray[0]) && !Char.IsDigit(charArray[0]) && !Char.IsWhiteSpace(charArray[0]) && charArray[0] != '.')
                {
                    valid = true;
                }

                if (charArray[0] == '.' && CountStringOccurrences(ipValue, ".") >= 3)
                {
                    valid = true;
                }

            }
            catch (Exception)
            {
                valid = false;
            }
            return valid;
        }

        public static bool ValidIPMask(string entry)
        {

            bool valid = false;
            // Validate ip address with regular expression
            try
            {
                string pattern = @"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-4])\.){3}([1-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-4])$";
                valid = Regex.IsMatch(entry, pattern);
            }
            catch (ErrorIPException) { valid = false; }
            return valid;
        }
    }
}
