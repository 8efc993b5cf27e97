/*
 * Assigns the player to one of two A/B test groups and keeps that choice through PlayerPrefs
 * across sessions. SetIsNewUser builds the preference key from the test name and user name. It
 * then either computes a group with AbGroup and saves it, or loads the saved one. The result sits
 * in the static abGroup, which every getter reads.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace ABTesting
{
    public static class ABTest
    {
        public static readonly bool isDefined = true;
        private static readonly float[] ab = new[] {0.5f, 0.5f};
        private static readonly string testName = StringLookup.Lookup(1458734719);
        private static readonly string[] groupNames = new[] {StringLookup.Lookup(1458734691), StringLookup.Lookup(1458734669)};
        /// <summary>
        /// -1 means unassigned; GetAbTestGroupName needs it set first, since groupNames[-1] throws.
        /// </summary>
        private static int abGroup = -1;
        private static string abPrefKey = string.Empty;

        public static string AbGroupName(string userID)
        {
            return groupNames[AbGroup(userID)];
        }
        
        public static int AbGroup(string userID)
        {
            // Computed once per process: after the first assignment any userID gets the cached
            // group.
            if (abGroup == -1)
            {
                var random = new System.Random(userID.GetHashCode());
                var rangeVal = random.NextDouble();
                // Subtracts each weight from the draw until it falls inside one: a draw of 0.7
                // fails 0.5, becomes 0.2 and picks group 1.
                for(var i = 0; i < ab.Length; i++)
                {
                    var currentRangePercent = ab[i];
                    if(rangeVal < currentRangePercent)
                    {
                        abGroup = i;
                        break;
                    }
                    rangeVal -= currentRangePercent;
                }
            }

            return abGroup;
        }

        public static string GetAbTestGroupName()
        {
            return groupNames[abGroup];
        }

        public static int GetAbGroup()
        {
            return abGroup;
        }

        public static string GetAbTestAnalyticsGroupName()
        {
            if (abGroup == -1)
            {
                return string.Empty;
            }

            return StringLookup.Lookup(1458735540) + groupNames[abGroup];
        }

        public static string GetActiveTestName()
        {
            return testName;
        }

        public static string GetAbTestAnalyticsParamName()
        {
            return testName;
        }
        
        public static bool IsCRFActiveForPlayer()
        {
            // False only for group 1; group 0 and an unassigned -1 both count as active.
            return !(isDefined && abGroup == 1);
        }
        
        public static void SetIsNewUser(bool isNewUser, string userName)
        {
            abPrefKey = testName + userName;

            if (isNewUser)
            {
                abGroup = AbGroup(userName);
                UnityEngine.PlayerPrefs.SetInt(abPrefKey, abGroup);
            }
            else
            {
                // Existing users with no saved value default to group 0, which is then saved.
                abGroup = 0;
                
                if (UnityEngine.PlayerPrefs.HasKey(abPrefKey))
                {
                    abGroup = UnityEngine.PlayerPrefs.GetInt(abPrefKey);
                }
                else
                {
                    UnityEngine.PlayerPrefs.SetInt(abPrefKey, abGroup);
                }
            }

            Utility.Console.Log(StringLookup.Lookup(1458735520)+groupNames[abGroup]);
        }
        
        /// <summary>
        /// Hashes the string's ASCII bytes with 32-bit x86 MurmurHash3 and a fixed seed.
        /// </summary>
        static uint JavaStyleStringHashCode(string s)
        {
            byte[] stringBytes = Encoding.ASCII.GetBytes(s);

            return Murmur3.MurmurHash3_x86_32(stringBytes, (uint)stringBytes.Length, 8938176u); 
        }
    }
}
