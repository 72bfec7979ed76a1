/*
 * Holds a primary name plus up to five alternative names in a value type, built by constructors
 * taking one to six strings. The flags record which of the first three alternatives were supplied.
 * Equals(string) and GetValue consult only Key and AliasKey, GetTM4039FValue hands back
 * SecondAliasKey, and the fourth and fifth names are reachable only through their public fields.
 */
using System;
using System.Linq;

namespace SELRIRA
{
    public struct AliasedNameKey
    {
        public string Key;
        public bool HasAlias;
        public bool HasSecondAlias;
        public bool HasThirdAlias;

        
        public string AliasKey;
        public string SecondAliasKey;
        public string ThirdAliasKey;
        public string FourthAliasKey;
        public string FifthAliasKey;

        /// <summary>
        /// Assigns every field, including the unused alias slots as null, because a struct
        /// constructor in this language must leave every field assigned.
        /// </summary>
        public AliasedNameKey(string key)
        {
            Key = key;
            HasAlias = false;
            HasSecondAlias = false;
            HasThirdAlias = false;

            AliasKey = null;
            SecondAliasKey = null;
            ThirdAliasKey = null;

            FourthAliasKey = null;
            FifthAliasKey = null;
        }

        public AliasedNameKey(string key, string aliasKey)
        {
            Key = key;
            HasAlias = true;
            HasSecondAlias = false;
            HasThirdAlias = false;

            AliasKey = aliasKey;
            SecondAliasKey = null;
            ThirdAliasKey = null;

            FourthAliasKey = null;
            FifthAliasKey = null;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison against Key, then against AliasKey only when HasAlias
        /// is set; e.g. ("Temp", "T") matches "T" but not "t". A null Key, or a null AliasKey with
        /// HasAlias set, makes this throw NullReferenceException.
        /// </summary>
        public bool Equals(string other)
        {
            return Key.Equals(other) || (HasAlias && AliasKey.Equals(other));
        }

        /// <summary>
        /// Falls back to Key when no alias was given, so new AliasedNameKey("A").GetValue(true)
        /// returns "A", while ("A", "B") returns "B".
        /// </summary>
        public string GetValue(bool alias = false)
        {
            return alias && HasAlias ? AliasKey : Key;
        }

        /// <summary>
        /// This function is used for getting TM series value from instrument
        /// </summary>
        public string GetTM4039FValue(bool alias = false)
        {
            // Returns SecondAliasKey for any argument; it is null for keys built with fewer than
            // three strings.
            return SecondAliasKey;
        }

        public AliasedNameKey(string key, string aliasKey, string secondAliasKey)
        {
            Key = key;
            HasAlias = true;
            HasSecondAlias = true;
            HasThirdAlias = false;

            AliasKey = aliasKey;
            SecondAliasKey = secondAliasKey;
            ThirdAliasKey = null;

            FourthAliasKey = null;
            FifthAliasKey = null;
        }

        public AliasedNameKey(string key, string aliasKey, string secondAliasKey, string thirdAliasKey)
        {
            Key = key;
            HasAlias = true;
            HasSecondAlias = true;
            HasThirdAlias = true;

            AliasKey = aliasKey;
            SecondAliasKey = secondAliasKey;
            ThirdAliasKey = thirdAliasKey;

            FourthAliasKey = null;
            FifthAliasKey = null;
        }

        /// <summary>
        /// HasThirdAlias is the last flag, so nothing records whether the fourth name was supplied;
        /// check FourthAliasKey for null instead.
        /// </summary>
        public AliasedNameKey(string key, string aliasKey, string secondAliasKey, string thirdAliasKey, string fourthAliaskey)
        {
            Key = key;
            HasAlias = true;
            HasSecondAlias = true;
            HasThirdAlias = true;

            AliasKey = aliasKey;
            SecondAliasKey = secondAliasKey;
            ThirdAliasKey = thirdAliasKey;

            FourthAliasKey = fourthAliaskey;
            FifthAliasKey = null;
        }

        public AliasedNameKey(string key, string aliasKey, string secondAliasKey, string thirdAliasKey, string fourthAliaskey, string fifthAliasKey)
        {
            Key = key;
            HasAlias = true;
            HasSecondAlias = true;
            HasThirdAlias = true;

            AliasKey = aliasKey;
            SecondAliasKey = secondAliasKey;
            ThirdAliasKey = thirdAliasKey;

            FourthAliasKey = fourthAliaskey;
            FifthAliasKey = fifthAliasKey;
        }
    }
}
