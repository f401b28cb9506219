/*
 * Composes fake player names by joining one random prefix, one random main name and one random
 * appendix with no separators. Each part is picked independently and uniformly from its static
 * array. The exclusive upper bound of Random.Range keeps every index below the array's length.
 */
using System;
using UnityEngine;

namespace Assets.Content.Scripts.Core.PvP.Player
{
    public static class PvPRandomNameGenerator
    {
        /// <summary>
        /// The main part of the name. Each entry keeps its own casing, which is carried into the
        /// result unchanged.
        /// </summary>
        private static string[] _mainNames = new string[]
        {
            "johny", "Django", "Killer", "Monty", "khal", "Cristiano", "Messi", "Loh",
            "Jeremy", "lord", "oxxxxy", "marko", "ben", "inahilator", "runner",
            "porter", "poleno", "krasava", "monstro", "man", "girl", "Queen", "King", "pooler",
            "pusher", "graspy", "lerpy", "levi", "nagibator", "darkside", "batman", "ripe", "Riper",
            "Singer", "saw", "hannibal", "tiger", "Lion", "USA", "DieYoung", "SoLDiER", "ptechka",
            "zoRRo", "Hemingway", "tompson", "death", "gRAvE", "XXXX", "OpOOopp",
            "WWWWWWW", "bear", "looser", "potato", "dendy", "bRUtto", "BEAST",
            "booob", "naRcO", "MOTHER", "Yankee"
        };

        /// <summary>
        /// The first part of the name. Entries can be added or removed freely, because the index
        /// range follows Length.
        /// </summary>
        private static string[] _prefixes = new string[]
        {
            "best", "super", "Red", "Green", "White", "black", "nice", "Slow", "fast", "small", "big",
            "dear", "WoW", "lu4wiy", "ComBO", "sunny", "dark", "LAST", "END", "Dead", "MommY", "daddy",
            "PerfEct", "worst", "BAD", "FAKE", "Victor", "Baked", "nullLLll", "PONTO", "Slm", "smll",
            "VCTR", "PRFCT", "dr", "mRS", "MR", "hyper", "african", "INDIAN", "American"
        };

        /// <summary>
        /// The last part of the name; these are appended as-is, symbols included.
        /// </summary>
        private static string[] _appendixes = new string[]
        {
            "234!", "777", "666", "111", "2222", "789", "12345", "!!", "xxx", "YYY", "II", "0()0", "oOo!", "***", "|!|", ".!."
        };

        public static string GetRandomName()
        {
            // A draw of prefix "dark", main "tiger" and appendix "777" gives darktiger777.
            return $"{_prefixes[(UnityEngine.Random.Range(0, _prefixes.Length))]}{_mainNames[UnityEngine.Random.Range(0, _mainNames.Length)]}{_appendixes[UnityEngine.Random.Range(0, _appendixes.Length)]}";
        }
    }
}
