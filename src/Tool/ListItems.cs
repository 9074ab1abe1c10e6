/*
 * Supplies the fixed option lists behind the printer setting pickers. Every call builds a new
 * collection, so a caller may change its copy without affecting later calls. The plain lists are
 * identified by position only, while the dictionaries carry explicit integer keys that need not
 * match the position.
 */
using System.Collections.Generic;


namespace PirnterUtility.Tool
{
    class ListItems
    {
        /// <summary>
        /// Index 0 is "8 Bits" and index 1 is "7 Bits", the reverse of their numeric order.
        /// </summary>
        public static List<string> getCharBitsList()
        {
            return new List<string>
            {
                "8 Bits",
                "7 Bits"
            };
        }

        /// <summary>
        /// Keys 0 to 8 here and the 100, 200 and 300 ranges in get8BitsList do not overlap, so one
        /// key identifies both the table and the entry.
        /// </summary>
        public static Dictionary<int, string> get7BitsList()
        {
            return new Dictionary<int, string>
            {
                {0, "USA(USA)" },
                {1, "BRI(British)" },
                {2, "GER(German)" },
                {3, "FRE(French)" },
                {4, "DAN(Danish)" },
                {5, "ITA(Italian)" },
                {6, "SPA(Spanish)" },
                {7, "SWE(Swedish)" },
                {8, "SWI(Swiss)" }
            };
        }

        public static Dictionary<int, string> get8BitsList()
        {
            // Keys run 100 to 114 for the 437 to 869 pages, 200 to 213 for the Windows, East Asian
            // and UTF-8 sets, and 300 to 310 for the 8859 sets; each block restarts at a round
            // hundred, so a key is not derivable from its page number.
            return new Dictionary<int, string>
            {
                {100, "437(United States)" },
                {101, "737(Greek)" },
                {102, "850(Multilingual)" },
                {103, "851(Greek 1)" },
                {104, "852(Slavic)" },
                {105, "855(Cyrillic)" },
                {106, "857(Turkish)" },
                {107, "860(Portuguese)" },
                {108, "861(Icelandic)" },
                {109, "862(Hebrew)" },
                {110, "863(Canadian/French)" },
                {111, "864(Arabic)" },
                {112, "865(Nordic)" },
                {113, "866(Russian)" },
                {114, "869(Greek 2)" },
                {200, "1250(Central Europe)" },
                {201, "1251(Cyrillic)" },
                {202, "1252(Latin I)" },
                {203, "1253(Greek)" },
                {204, "1254(Turkish)" },
                {205, "1255(Hebrew)" },
                {206, "1256(Arabic)" },
                {207, "1257(Baltic)" },
                {208, "1258(Vietnam)" },
                {209, "932(Japanese Shift-JIS)" },
                {210, "936(Simplified Chinese GBK)" },
                {211, "949(Korean)" },
                {212, "950(Traditional Chinese Big5)" },
                {213, "UTF-8(UTF 8)" },
                {300, "8859-1(Latin 1)" },
                {301, "8859-2(Latin 2)" },
                {302, "8859-3(Latin 3)" },
                {303, "8859-4(Baltic)" },
                {304, "8859-5(Cyrillic)" },
                {305, "8859-6(Arabic)" },
                {306, "8859-7(Greek)" },
                {307, "8859-8(Hebrew)" },
                {308, "8859-9(Turkish)" },
                {309, "8859-10(Latin 6)" },
                {310, "8859-15(Latin 9)" }
            };
        }

        public static List<string> getEmulationList()
        {
            // Position 5 is "Unknown"; code that maps an emulation to an index by position depends
            // on this order.
            return new List<string>
            {
                "GPL",
                "ZPL",
                "TSPL",
                "DPL",
                "EPL",
                "Unknown"
            };
        }

        public static List<string> getKBDCountryList()
        {
            // Twenty-two countries with no keys, so the only identifier is the list position, from
            // 0 for "USA" to 21 for "Finnish".
            return new List<string>
            {
                "USA",
                "Canadian-French",
                "Spanish(Latin America)",
                "Dutch",
                "Belgian",
                "French(France)",
                "Spanish(Spain)",
                "Hungarian",
                "Yugoslavian",
                "Italian",
                "Switzerland",
                "Slovak",
                "United Kingdom",
                "Danish",
                "Swedish",
                "Norwegian",
                "Polish",
                "German",
                "Brazil",
                "English(International)",
                "Portuguese",
                "Finnish",
            };
        }

        public static Dictionary<int, string>  getUSBIDList()
        {
            // Key 102 is absent, so the six keys are not contiguous and cannot be computed as 100
            // plus an index: the third entry has key 103.
            return new Dictionary<int, string>
            {
                {100, "GP-1624T/GP-1634T" },
                {101, "GT800" },
                {103, "TE244/TE344" },
                {104, "GK888T(EPL)" },
                {105, "GK888T(ZPL)" },
                {106, "WEWIN(I70)" }
            };
        }
    }
}
