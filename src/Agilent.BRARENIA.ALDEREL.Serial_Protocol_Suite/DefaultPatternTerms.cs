/*
 * Builds a fixed catalogue of named binary pattern terms on first request and hands out the
 * catalogue as an object array. PatternTerms triggers createDefaultPatternTerms, which calls one
 * factory method per term and appends its result to a shared static list. Each factory joins a
 * string array into one Data string with StringArrayToString, then sets a description, a group
 * name and, for the link-group terms only, the LaneZeroPattern flag. The order of the Add calls
 * fixes the order callers see, and later calls reuse the same list and the same term objects.
 */
using System;  

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
 /// <summary>
    /// The DefaultPatternTerms class provides the pattern term descriptions.
    /// </summary>
    /// <remarks>
    /// Format:  description, pattern string
    /// </remarks>
    public abstract class DefaultPatternTerms
    {
        /// <summary>
        /// Holds one catalogue entry as plain mutable state. Every factory below creates a new
        /// instance and fills it before returning, so nothing is shared between entries when they
        /// are built.
        /// </summary>
        public class PatternTermStorage
        {           
            /// <summary>
            /// Backing field for Description, initialised to an empty string so an unset
            /// description reads as "" rather than null.
            /// </summary>
            private string description = "";
            public string Description
            {
                get
                {
                    return description;
                }
                set
                {
                    description = value;
                }
            }
            /// <summary>
            /// The concatenated pattern text produced by StringArrayToString. Every built-in term
            /// starts it with "BIN:" followed by "2,", and the remaining characters are the digits
            /// 0, 1, 2 and, in some TLP terms, 3.
            /// </summary>
            public string Data = "";
            /// <summary>
            /// Defaults to "Other", but each factory in this class overwrites it with "Link
            /// Patterns", "DLLP Patterns" or "TLP Patterns", so the default shows only on instances
            /// built elsewhere.
            /// </summary>
            public string Group = "Other";
            /// <summary>
            /// Only the nine link-group factories set this to true. The DLLP and TLP factories
            /// leave it at its false default.
            /// </summary>
            public System.Boolean LaneZeroPattern = false;
        }

        /// <summary>
        /// Lazily built cache shared by all callers. It stays null until the first PatternTerms
        /// read, and after that it holds the 44 terms in Add order.
        /// </summary>
        private static System.Collections.ArrayList patternTerms = null;

        /// <summary>
        /// The class is abstract with a protected constructor, so it cannot be created directly and
        /// is used only through its static members.
        /// </summary>
        protected DefaultPatternTerms()
        {
        }

        /// <summary>
        /// Returns the catalogue, building it on first use. Elements are typed object and must be
        /// cast to PatternTermStorage by the caller.
        /// </summary>
        public static object[] PatternTerms
        {
            get
            {
                // A null cache means nothing has been built yet. Once built it is never reset, so
                // this branch runs at most once per non-null outcome.
                if (patternTerms == null)
                {
                    createDefaultPatternTerms();
                }

                // ArrayList.ToArray gives a new array on every call, but the elements are the same
                // cached PatternTermStorage objects. Changing a field on a returned element
                // therefore changes what every later caller sees.
                return patternTerms.ToArray();
            }
        }

        /// <summary>
        /// Fills the cache with 23 TLP terms, then 12 DLLP terms, then 9 link terms, 44 in all.
        /// Adding, removing or reordering Add calls directly changes the index and order of entries
        /// that callers get.
        /// </summary>
        private static void createDefaultPatternTerms()
        {
            // Repeats the null check so a direct call after the cache exists does not append a
            // second copy of every term.
            if (patternTerms == null)
            {
                patternTerms = new System.Collections.ArrayList();
                // TLP terms go first, with the generic "Any TLP" at index 0. Within a family the
                // generic term precedes its narrower variants in this list. For example CfgRead
                // precedes CfgRead0 and CfgRead1 here, even though its factory is defined after
                // them.
                patternTerms.Add(createAnyTLPPatternTerm());
                patternTerms.Add(createTLPMemReadPatternTerm());
                patternTerms.Add(createTLPMemRead32bPatternTerm());
                patternTerms.Add(createTLPMemRead64bPatternTerm());
                patternTerms.Add(createTLPMemWritePatternTerm());
                patternTerms.Add(createTLPMemWrite32bPatternTerm());
                patternTerms.Add(createTLPMemWrite64bPatternTerm());
                patternTerms.Add(createTLPIOPatternTerm());
                patternTerms.Add(createTLPIOReadPatternTerm());
                patternTerms.Add(createTLPIOWritePatternTerm());
                patternTerms.Add(createTLPCfgPatternTerm());
                patternTerms.Add(createTLPCfg0PatternTerm());
                patternTerms.Add(createTLPCfg1PatternTerm());
                patternTerms.Add(createTLPCfgReadPatternTerm());
                patternTerms.Add(createTLPCfgRead0PatternTerm());
                patternTerms.Add(createTLPCfgRead1PatternTerm());
                patternTerms.Add(createTLPCfgWritePatternTerm());
                patternTerms.Add(createTLPCfgWrite0PatternTerm());
                patternTerms.Add(createTLPCfgWrite1PatternTerm());
                patternTerms.Add(createTLPMsgPatternTerm());
                patternTerms.Add(createTLPCompletionPatternTerm());
                patternTerms.Add(createTLPCompletionNoDataPatternTerm());
                patternTerms.Add(createTLPCompletionDataPatternTerm());

                // DLLP terms occupy indices 23 to 34, starting with "Any DLLP".
                patternTerms.Add(createAnyDLLPPatternTerm());
                patternTerms.Add(createDLLPAckNakPatternTerm());
                patternTerms.Add(createDLLPAckPatternTerm());
                patternTerms.Add(createDLLPNakPatternTerm());
                patternTerms.Add(createDLLPPMPatternTerm());
                patternTerms.Add(createDLLPInitFC1PatternTerm());
                patternTerms.Add(createDLLPInitFC2PatternTerm());
                patternTerms.Add(createDLLPUpdateFCPatternTerm());
                patternTerms.Add(createDLLPUpdateFCPPatternTerm());
                patternTerms.Add(createDLLPUpdateFCNPPatternTerm());
                patternTerms.Add(createDLLPUpdateFCCplPatternTerm());
                patternTerms.Add(createDLLPVSPatternTerm());

                // Link terms occupy indices 35 to 43. These are the only entries with
                // LaneZeroPattern set.
                patternTerms.Add(createSKIPPatternTerm());
                patternTerms.Add(createEIDLPatternTerm());
                patternTerms.Add(createFTSPatternTerm());
                patternTerms.Add(createTS1PatternTerm());
                patternTerms.Add(createTS1PADPADPatternTerm());
                patternTerms.Add(createTS1LinkPatternTerm());
                patternTerms.Add(createTS1LinkLanePatternTerm());
                patternTerms.Add(createTS2PatternTerm());
                patternTerms.Add(createTS1orTS2PatternTerm());
            }
        }

        /// <summary>
        /// Joins the fragments in array order with no separator. For example { "BIN:", "2,",
        /// "01011100", "22222222" } becomes "BIN:2,0101110022222222". An empty array yields "". The
        /// fragments exist only to keep the patterns readable, so splitting a fragment differently
        /// does not change Data.
        /// </summary>
        private static string StringArrayToString(String [] sa)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            
            // StringBuilder avoids creating a new intermediate string for each of the up to 28
            // fragments some patterns have.
            foreach (string s in sa)
            {
                sb.Append(s);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Produces 24 digits after the prefix: an 8-digit lead group plus one 16-digit group. It
        /// shares the lead group with the EIDL and FTS terms and differs from them only in the
        /// 16-digit group.
        /// </summary>
        private static PatternTermStorage createSKIPPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "10111100", "0000000100011100" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Skip Ordered Set";
            pts.Group = "Link Patterns";
            pts.Data = StringArrayToString(pattern);
            // Marks this link-group term with LaneZeroPattern, like the other eight link terms.
            pts.LaneZeroPattern = true;
            return pts;
        }

        /// <summary>
        /// Same 24-digit shape as the Skip term. Only the 16-digit group differs:
        /// "0000000101111100" here against "0000000100011100" for Skip.
        /// </summary>
        private static PatternTermStorage createEIDLPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "10111100", "0000000101111100" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Electrical Idle Ordered Set";
            pts.Group = "Link Patterns";
            pts.Data = StringArrayToString(pattern);
            // Set to true here as in every link-group factory. Dropping it would give this term
            // the false default that the DLLP and TLP terms carry.
            pts.LaneZeroPattern = true;
            return pts;
        }

        /// <summary>
        /// Again 24 digits. The 16-digit group "0000000100111100" is what separates this term from
        /// the Skip and EIDL terms built above.
        /// </summary>
        private static PatternTermStorage createFTSPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "10111100", "0000000100111100" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Fast Training Sequence";
            pts.Group = "Link Patterns";
            pts.Data = StringArrayToString(pattern);
            pts.LaneZeroPattern = true;
            return pts;
        }

        /// <summary>
        /// Yields 248 digits: the 8-digit lead, five 16-digit groups made only of 2s, and two
        /// identical 80-digit groups. Each 80-digit group is the 16-digit run "0000000001001010"
        /// repeated five times. The other TS variants keep this 248-digit length and change only
        /// particular positions.
        /// </summary>
        private static PatternTermStorage createTS1PatternTerm()
        {
            string[] pattern = { "BIN:", "2,","10111100" ,"2222222222222222", "2222222222222222",
                                "2222222222222222", "2222222222222222",  "2222222222222222",  
                "00000000010010100000000001001010000000000100101000000000010010100000000001001010",
                "00000000010010100000000001001010000000000100101000000000010010100000000001001010"
            };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "TS1";
            pts.Group = "Link Patterns";
            pts.Data = StringArrayToString(pattern);
            pts.LaneZeroPattern = true;
            return pts;
        }

        /// <summary>
        /// Same 248-digit layout as TS1, but the first two 16-digit groups are fixed to
        /// "0000000111110111" instead of 2s. The remaining three groups and both 80-digit tails
        /// match TS1.
        /// </summary>
        private static PatternTermStorage createTS1PADPADPatternTerm()
        {
            string[] pattern = { "BIN:", "2,","10111100" ,"0000000111110111", 
                                "0000000111110111", "2222222222222222", 
                                "2222222222222222","2222222222222222",
                                "00000000010010100000000001001010000000000100101000000000010010100000000001001010",
                                "00000000010010100000000001001010000000000100101000000000010010100000000001001010"
            };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "TS1 with PAD/PAD";
            pts.Group = "Link Patterns";
            pts.Data = StringArrayToString(pattern);
            pts.LaneZeroPattern = true;
            return pts;
        }

        /// <summary>
        /// Differs from TS1 only in the first 16-digit group. There its first 8 digits are 0s and
        /// its last 8 are 2s, giving "0000000022222222".
        /// </summary>
        private static PatternTermStorage createTS1LinkPatternTerm()
        {
            string[] pattern = { "BIN:", "2,","10111100" ,"0000000022222222", 
                                "2222222222222222", "2222222222222222",
                                 "2222222222222222", "2222222222222222",
                                "00000000010010100000000001001010000000000100101000000000010010100000000001001010",
                                "00000000010010100000000001001010000000000100101000000000010010100000000001001010"
            };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "TS1 with valid Link Number";
            pts.Group = "Link Patterns";
            pts.Data = StringArrayToString(pattern);
            pts.LaneZeroPattern = true;
            return pts;
        }

        /// <summary>
        /// Extends the Link Number variant by fixing the second 16-digit group to
        /// "0000000022222222" as well. That leaves three groups of 2s before the tails, keeping the
        /// total at 248 digits.
        /// </summary>
        private static PatternTermStorage createTS1LinkLanePatternTerm()
        {
            string[] pattern = { "BIN:", "2,","10111100" ,"0000000022222222", "0000000022222222", 
                                "2222222222222222", "2222222222222222", "2222222222222222",
                                "00000000010010100000000001001010000000000100101000000000010010100000000001001010",
                                "00000000010010100000000001001010000000000100101000000000010010100000000001001010"
            };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "TS1 with valid Link/Lane number";
            pts.Group = "Link Patterns";
            pts.Data = StringArrayToString(pattern);
            pts.LaneZeroPattern = true;
            return pts;
        }

        /// <summary>
        /// Same 248-digit layout as TS1, with 2s in all five 16-digit groups. Its 80-digit tails
        /// repeat "0000000001000101" instead of TS1's "0000000001001010".
        /// </summary>
        private static PatternTermStorage createTS2PatternTerm()
        {
            string[] pattern = { "BIN:", "2,","10111100" ,"2222222222222222", "2222222222222222", 
                                "2222222222222222", "2222222222222222",  "2222222222222222",
                                "00000000010001010000000001000101000000000100010100000000010001010000000001000101",
                                "00000000010001010000000001000101000000000100010100000000010001010000000001000101"
            };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "TS2";
            pts.Group = "Link Patterns";
            pts.Data = StringArrayToString(pattern);
            pts.LaneZeroPattern = true;
            return pts;
        }

        /// <summary>
        /// The tails repeat "0000000001002222". The four 2s sit exactly where the TS1 run ("1010")
        /// and the TS2 run ("0101") disagree, and every other digit matches both.
        /// </summary>
        private static PatternTermStorage createTS1orTS2PatternTerm()
        {
            string[] pattern = { "BIN:", "2,","10111100" ,"2222222222222222", "2222222222222222",
                                 "2222222222222222", "2222222222222222",  "2222222222222222",
                                "00000000010022220000000001002222000000000100222200000000010022220000000001002222", 
                                "00000000010022220000000001002222000000000100222200000000010022220000000001002222" 
            };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "TS1 or TS2";
            pts.Group = "Link Patterns";
            pts.Data = StringArrayToString(pattern);
            pts.LaneZeroPattern = true;
            return pts;
        }

        /// <summary>
        /// The shortest DLLP term: the 8-digit lead "01011100" plus eight 2s, 16 digits in all.
        /// Every other DLLP term shares this lead but runs to 64 digits and ends with "11111101".
        /// </summary>
        private static PatternTermStorage createAnyDLLPPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "01011100", "22222222"  };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Any DLLP";
            pts.Group = "DLLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// 64 digits: lead, "00020000", 12 zeros, 12 twos, 16 twos and the trailing "11111101". The
        /// single 2 in the second group is the one position where the ACK term ("00000000") and the
        /// NAK term ("00010000") differ.
        /// </summary>
        private static PatternTermStorage createDLLPAckNakPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "01011100", "00020000", "000000000000", "222222222222", "2222222222222222", "11111101" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "DLLP ACK or NAK";
            pts.Group = "DLLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Identical to the ACK-or-NAK term except for a 0 in the fourth digit of the second group.
        /// </summary>
        private static PatternTermStorage createDLLPAckPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "01011100", "00000000", "000000000000", "222222222222","2222222222222222", "11111101" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "DLLP ACK";
            pts.Group = "DLLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Identical to the ACK term except for a 1 in the fourth digit of the second group.
        /// </summary>
        private static PatternTermStorage createDLLPNakPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "01011100", "00010000", "000000000000", "222222222222","2222222222222222", "11111101" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "DLLP NAK";
            pts.Group = "DLLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// 64 digits: lead, "00100000", 24 zeros, 16 twos, then "11111101". It shares this exact
        /// shape with the Vendor Specific term and differs from it only in the second group.
        /// </summary>
        private static PatternTermStorage createDLLPPMPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "01011100", "00100000", "000000000000000000000000","2222222222222222", "11111101" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "DLLP Power Management";
            pts.Group = "DLLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Splits the 8 digits after the lead into "01220" and "222", then continues "00", eight
        /// 2s, "00", 12 twos, 16 twos and "11111101", 64 digits in all. The flow-control terms
        /// below differ from this one only in the 5-digit "01220" fragment.
        /// </summary>
        private static PatternTermStorage createDLLPInitFC1PatternTerm()
        {
            string[] pattern =  { "BIN:", "2,", "01011100", "01220", "222", "00", "22222222", "00", "222222222222", "2222222222222222", "11111101" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "DLLP Init FC1";
            pts.Group = "DLLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Same as Init FC1 except that its 5-digit fragment starts with 1, giving "11220" instead
        /// of "01220".
        /// </summary>
        private static PatternTermStorage createDLLPInitFC2PatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "01011100", "11220", "222", "00", "22222222", "00", "222222222222", "2222222222222222", "11111101" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "DLLP Init FC2";
            pts.Group = "DLLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Uses fragment "10220". The three narrower Update FC terms fix the two 2s in that
        /// fragment to "00", "01" and "10".
        /// </summary>
        private static PatternTermStorage createDLLPUpdateFCPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "01011100", "10220", "222", "00", "22222222", "00", "222222222222", "2222222222222222", "11111101" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "DLLP Update FC";
            pts.Group = "DLLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fragment "10000", the Update FC fragment with both of its 2s set to 0. The rest of the
        /// 64 digits is shared with every flow-control term.
        /// </summary>
        private static PatternTermStorage createDLLPUpdateFCPPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "01011100", "10000", "222", "00", "22222222", "00", "222222222222", "2222222222222222", "11111101"  };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "DLLP Update FC-P";
            pts.Group = "DLLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fragment "10010". This differs from the FC-P term by one digit and from the FC-Cpl term
        /// by two digits.
        /// </summary>
        private static PatternTermStorage createDLLPUpdateFCNPPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "01011100", "10010", "222", "00", "22222222", "00", "222222222222", "2222222222222222", "11111101" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "DLLP Update FC-NP";
            pts.Group = "DLLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fragment "10100". This is the third specific value covered by the generic Update FC
        /// fragment "10220".
        /// </summary>
        private static PatternTermStorage createDLLPUpdateFCCplPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "01011100", "10100", "222", "00", "22222222", "00", "222222222222", "2222222222222222", "11111101"  };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "DLLP Update FC-Cpl";
            pts.Group = "DLLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Same layout as the Power Management term, but its second group is "00110000" rather than
        /// "00100000".
        /// </summary>
        private static PatternTermStorage createDLLPVSPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "01011100", "00110000", "000000000000000000000000", "2222222222222222", "11111101" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "DLLP Vendor Specific";
            pts.Group = "DLLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Base layout for every TLP term: the lead "11111011", sixteen 2s, then eleven fragments
        /// totalling 32 digits that end in "2222222223", 56 digits in all. Each TLP factory below
        /// repeats these fragments, fixing chosen ones (mainly the 2- and 5-digit fragments after
        /// the first "0") and appending extra fragments.
        /// </summary>
        private static PatternTermStorage createAnyTLPPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "22", "22222",
                                "0", "222", "0000", "2", "2", "22", "00", "2222222223" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Any TLP";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fixes the 2-digit fragment to "02" and the 5-digit fragment to "00002". It appends 32
        /// more digits of 2s in six fragments, giving 88 digits, which is the shorter form the
        /// Memory Write term also uses.
        /// </summary>
        private static PatternTermStorage createTLPMemReadPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "02", "00002",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Memory Read";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fixes the fragments to "00" and "00000" and appends a further 32 twos after the Memory
        /// Read tail. This gives 120 digits, 32 more than the generic Memory Read term.
        /// </summary>
        private static PatternTermStorage createTLPMemRead32bPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "00", "00000",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222", "22222222222222222222222222222222" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Memory Read 32b";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Uses "01" and "00000" and appends 64 twos instead of 32, making 152 digits, the longest
        /// pattern in the catalogue.
        /// </summary>
        private static PatternTermStorage createTLPMemRead64bPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "01", "00000",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222", "2222222222222222222222222222222222222222222222222222222222222222" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Memory Read 64b";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Same 88-digit layout as Memory Read, with fragments "12" and "00000". Here the 5-digit
        /// fragment is fully fixed, unlike Memory Read's "00002".
        /// </summary>
        private static PatternTermStorage createTLPMemWritePatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "12", "00000",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222"  };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Memory Write";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fragments "10" and "00000" with a 32-digit tail of 2s, 120 digits. This matches Memory
        /// Read 32b except for the first fragment digit.
        /// </summary>
        private static PatternTermStorage createTLPMemWrite32bPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "10", "00000",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222" ,"22222222222222222222222222222222"};
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Memory Write 32b";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fragments "11" and "00000" with a 64-digit tail of 2s, 152 digits. It mirrors Memory
        /// Read 64b except for the first fragment digit.
        /// </summary>
        private static PatternTermStorage createTLPMemWrite64bPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "11", "00000",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222", "2222222222222222222222222222222222222222222222222222222222222222"  };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Memory Write 64b";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Uses "20" with "00010" and a 32-digit tail, 120 digits. The 2 in "20" is where the I/O
        /// Read ("00") and I/O Write ("10") terms disagree.
        /// </summary>
        private static PatternTermStorage createTLPIOPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "20", "00010",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222",  "22222222222222222222222222222222"};
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "I/O Request";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Same 120-digit shape as the I/O Request term, with its first fragment fixed to "00".
        /// </summary>
        private static PatternTermStorage createTLPIOReadPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "00", "00010",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222",   "22222222222222222222222222222222"};
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "I/O Read";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Same as I/O Read except that its first fragment is "10".
        /// </summary>
        private static PatternTermStorage createTLPIOWritePatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "10", "00010",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222",  "22222222222222222222222222222222"};
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "I/O Write";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// All nine Config terms are 120 digits with an identical 32-digit tail made of fragments
        /// "22222222", "22222", "222", "0000", "2222", "222222" and "00". They vary only in the
        /// 2-digit fragment ("20", "00", "10") and the 5-digit fragment ("00102", "00100",
        /// "00101"), and this one carries a 2 in both varying places.
        /// </summary>
        private static PatternTermStorage createTLPCfgPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "20", "00102",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222", "22222222", "22222", 
                                 "222", "0000", "2222", "222222", "00" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Config Request";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fragments "20" and "00100": the last digit of the 5-digit fragment is fixed to 0, while
        /// the 2-digit fragment still carries a 2.
        /// </summary>
        private static PatternTermStorage createTLPCfg0PatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "20", "00100",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222", "22222222", "22222",
                                 "222", "0000", "2222", "222222", "00" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Config Request Type 0";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Like the Type 0 term but with "00101", so the two differ only in the last digit of the
        /// 5-digit fragment.
        /// </summary>
        private static PatternTermStorage createTLPCfg1PatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "20", "00101",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222", "22222222", "22222",
                                 "222", "0000", "2222", "222222", "00" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Config Request Type 1";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fixes both varying fragments, to "00" and "00100". Its counterparts are Config Read Type
        /// 1 ("00101") and Config Write Type 0 ("10").
        /// </summary>
        private static PatternTermStorage createTLPCfgRead0PatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "00", "00100",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222", "22222222", "22222",
                                 "222", "0000", "2222", "222222", "00" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Config Read Type 0";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fragments "00" and "00101". It differs from Config Read Type 0 by one digit.
        /// </summary>
        private static PatternTermStorage createTLPCfgRead1PatternTerm()
        {
            string[] pattern =  { "BIN:", "2,", "11111011", "2222222222222222", "0", "00", "00101",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222", "22222222", "22222",
                                 "222", "0000", "2222", "222222", "00" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Config Read Type 1";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fragments "00" and "00102". The trailing 2 of "00102" covers both of the Type 0 and Type
        /// 1 read terms that follow it in the catalogue.
        /// </summary>
        private static PatternTermStorage createTLPCfgReadPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "00", "00102",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222", "22222222", "22222",
                                 "222", "0000", "2222", "222222", "00" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Config Read";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fragments "10" and "00102". This matches Config Read except for the first digit of the
        /// 2-digit fragment.
        /// </summary>
        private static PatternTermStorage createTLPCfgWritePatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "10", "00102",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222", "22222222", "22222",
                                 "222", "0000", "2222", "222222", "00" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Config Write";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fragments "10" and "00100", the write counterpart of Config Read Type 0.
        /// </summary>
        private static PatternTermStorage createTLPCfgWrite0PatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "10", "00100",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222", "22222222", "22222",
                                 "222", "0000", "2222", "222222", "00" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Config Write Type 0";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fragments "10" and "00101", the write counterpart of Config Read Type 1.
        /// </summary>
        private static PatternTermStorage createTLPCfgWrite1PatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "10", "00101",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "22222222", "2222", "2222", "22222222", "22222",
                                 "222", "0000", "2222", "222222", "00" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Config Write Type 1";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Uses fragments "31" and "10222", with a digit 3 where the other request terms use 0, 1
        /// or 2. It appends five fragments of 2s totalling 32 digits, for 88 digits in all.
        /// </summary>
        private static PatternTermStorage createTLPMsgPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "31", "10222",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223",
                                 "22222222", "22222", "222", "22222222", "22222222" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Message Request";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Keeps only the 56-digit base layout, the same length as Any TLP, with fragments "30" and
        /// "01012". The two Completion terms below fix these to "00"/"10" and "01010" and extend to
        /// 120 digits.
        /// </summary>
        private static PatternTermStorage createTLPCompletionPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "30", "01012",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Completion";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Fragments "00" and "01010". It is followed by 64 digits in twelve fragments, all 2s
        /// except a single 0 in the second-last fragment, for 120 digits in all.
        /// </summary>
        private static PatternTermStorage createTLPCompletionNoDataPatternTerm()
        {
            string[] pattern =   { "BIN:", "2,", "11111011", "2222222222222222", "0", "00", "01010",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "222", "2", "222222222222", "22222222", "22222",
                                 "222", "22222222", "0", "2222222" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Completion without data";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }

        /// <summary>
        /// Differs from Completion without data only in its first fragment, "10" instead of "00".
        /// Both are 120 digits and share the same trailing fragments.
        /// </summary>
        private static PatternTermStorage createTLPCompletionDataPatternTerm()
        {
            string[] pattern = { "BIN:", "2,", "11111011", "2222222222222222", "0", "10", "01010",
                                 "0", "222", "0000", "2", "2", "22", "00", "2222222223", "22222222",
                                 "22222", "222", "222", "2", "222222222222", "22222222", "22222",
                                 "222", "22222222", "0", "2222222" };
            PatternTermStorage pts = new PatternTermStorage();
            pts.Description = "Completion with data";
            pts.Group = "TLP Patterns";
            pts.Data = StringArrayToString(pattern);
            return pts;
        }
    }
}
