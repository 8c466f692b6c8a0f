/*
 * Maps transponder display names to TranspondersRoot ids and picks a text color and a background
 * color for each id. The static TRANSPONDER_NAMES dictionary serves lookups in both directions:
 * GetTransponderId looks up a name directly, GetTransponderName scans the entries for an id, and
 * GetTransponderNames lists every name. The color methods switch on the id cast to
 * TranspondersRoot and fall back to black text on white for anything not listed. No method changes
 * the dictionary after its static initialization.
 */
using System;
using System.Collections.Generic;

using System.Drawing;

namespace DRAROTIA.Core.Transponders
{
    public class TranspondersLib
    {
        /// <summary>
        /// Names are the keys and are compared with the default case-sensitive comparer, so lookups
        /// need the exact spacing and capitalization. Adding the same name twice would make the
        /// initializer's Add throw when the class is first used.
        /// </summary>
        private static Dictionary<string, Int32> TRANSPONDER_NAMES = new Dictionary<string, int>()
        {
            {"Legic Prime", (int)TranspondersRoot.Transponder_LEGIC_PRIME},
            {"Legic Advant", (int)TranspondersRoot.Transponder_LEGIC_ADVANT},
            {"Mifare Classic 1k", (int)TranspondersRoot.Transponder_MIFARE_1K},
            {"Mifare Classic 4k", (int)TranspondersRoot.Transponder_MIFARE_4K},
            {"Mifare Ultralight", (int)TranspondersRoot.Transponder_MIFARE_UL},
            {"NTAG 21x", (int)TranspondersRoot.Transponder_NTAG_21x},

            {"Mifare DESFire", (int)TranspondersRoot.Transponder_MIFARE_DESFIRE},
            {"Mifare Plus", (int)TranspondersRoot.Transponder_MIFARE_PLUS},
            {"Hitag 1", (int)TranspondersRoot.Transponder_HITAG1},
            {"Hitag 2", (int)TranspondersRoot.Transponder_HITAG2},
            {"Hitag S", (int)TranspondersRoot.Transponder_HITAGS},
            {"EM 4102/4200", (int)TranspondersRoot.Transponder_HIDPLUS},
            {"Q5 / T55x7", (int)TranspondersRoot.Transponder_Q5},
            {"HID Prox", (int)TranspondersRoot.Transponder_HID},
            {"EM4450 (Titan)", (int)TranspondersRoot.Transponder_EM4450},

            //plans
            {"I-Code SLI", (int)TranspondersRoot.Transponder_ICODE_SLI},
            {"ISO 15693", (int)TranspondersRoot.Transponder_ISO_15693},
            {"SLE 4442", (int)TranspondersRoot.Transponder_SLE4442},

            //not ready
            {"Mifare SAM AV2", (int)TranspondersRoot.Transponder_SMARTMX},
            {"Gemalto.NET", (int)TranspondersRoot.Transponder_GEMALTO_NET},
            {"IDPrime MD",(int)TranspondersRoot.Transponder_GEMALTO_4T},
            {"SmartCafeExpert", (int) TranspondersRoot.Transponder_NFC_A_1},
            {"Gen2 (UHF)", (int)TranspondersRoot.Transponder_GEN2},
            {"Print Only", (int)TranspondersRoot.Transponder_PRINT_ONLY},
        };

        public static int GetTransponderId(string TransponderName)
        {
            // TryGetValue sets id to 0 on a miss, so an unknown name returns 0; a null name throws
            // ArgumentNullException.
            int id = 0;
            TRANSPONDER_NAMES.TryGetValue(TransponderName, out id);
            return id;
        }

        public static string GetTransponderName(int TransponderIndex)
        {
            string name = "";
            // Scans every entry in turn and returns the first key whose value matches; an id with
            // no entry returns an empty string.
            foreach(KeyValuePair<string, int> entry in TRANSPONDER_NAMES)
            {
                if(entry.Value == TransponderIndex) {
                    name = entry.Key;
                    break;
                }
            }

            return name;
        }

        public static List<string> GetTransponderNames()
        {
            // Builds a new list on each call, so callers may change it without touching the
            // dictionary.
            List<string> names = new List<string>();
            foreach(KeyValuePair<string, int> entry in TRANSPONDER_NAMES)
            {
                names.Add(entry.Key);
            }
            return names;
        }

        /// <summary>
        /// Any int is accepted, because the cast to TranspondersRoot does not validate; ids without
        /// a case, including unknown ones, keep the default Black.
        /// </summary>
        public static Color GetTransponderForeColor(int TransponderId)
        {
            Color color = Color.Black;

            switch ((TranspondersRoot)TransponderId)
            {
                case TranspondersRoot.Transponder_LEGIC_PRIME:
                    // Colors come from HTML hex strings; for example, "#c42626" parses to red 196,
                    // green 38 and blue 38.
                    color = ColorTranslator.FromHtml("#ffffff");
                    break;
                case TranspondersRoot.Transponder_LEGIC_ADVANT:
                    color = ColorTranslator.FromHtml("#ffffff");
                    break;
                // Stacked case labels fall through to one branch, so every id in the group gets
                // the same color.
                case TranspondersRoot.Transponder_MIFARE_1K:
                case TranspondersRoot.Transponder_MIFARE_4K:
                case TranspondersRoot.Transponder_MIFARE_UL:
                case TranspondersRoot.Transponder_NTAG_21x:
                case TranspondersRoot.Transponder_MIFARE_PLUS:
                    color = ColorTranslator.FromHtml("#c42626");
                    break;
                case TranspondersRoot.Transponder_MIFARE_DESFIRE:
                case TranspondersRoot.Transponder_SMARTMX:
                    color = ColorTranslator.FromHtml("#ffffff");
                    break;
                case TranspondersRoot.Transponder_HITAG1:
                case TranspondersRoot.Transponder_EM4450:
                case TranspondersRoot.Transponder_HIDPLUS:
                case TranspondersRoot.Transponder_GEMALTO_NET:
                case TranspondersRoot.Transponder_GEN2:
                case TranspondersRoot.Transponder_HID:
                case TranspondersRoot.Transponder_NFC_A_1:
                case TranspondersRoot.Transponder_GEMALTO_4T:
                    color = ColorTranslator.FromHtml("#f6ea2f");
                    break;
                case TranspondersRoot.Transponder_HITAG2:
                    color = ColorTranslator.FromHtml("#ffffff");
                    break;
                case TranspondersRoot.Transponder_HITAGS:
                    color = ColorTranslator.FromHtml("#d9d9d9");
                    break;
                case TranspondersRoot.Transponder_Q5:
                    color = ColorTranslator.FromHtml("#0e2b89");
                    break;
                case TranspondersRoot.Transponder_ICODE_SLI:
                case TranspondersRoot.Transponder_SLE4442:
                case TranspondersRoot.Transponder_ISO_15693:
                    color = ColorTranslator.FromHtml("#ffffff");
                    break;
                // PRINT_ONLY gives black on white, the same pair an unknown id gets.
                case TranspondersRoot.Transponder_PRINT_ONLY:
                    color = ColorTranslator.FromHtml("#000000");
                    break;
                default:
                    break;
            }

            return color;
        }

        /// <summary>
        /// Uses the same case groups as GetTransponderForeColor, so each id gets a matching text
        /// and background pair; ids without a case keep White.
        /// </summary>
        public static Color GetTransponderBackColor(int TransponderId)
        {
            Color color = Color.White;

            switch ((TranspondersRoot)TransponderId)
            {
                case TranspondersRoot.Transponder_LEGIC_PRIME:
                    color = ColorTranslator.FromHtml("#7bbe00");
                    break;
                case TranspondersRoot.Transponder_LEGIC_ADVANT:
                    color = ColorTranslator.FromHtml("#0094e7");
                    break;
                case TranspondersRoot.Transponder_MIFARE_1K:
                case TranspondersRoot.Transponder_MIFARE_4K:
                case TranspondersRoot.Transponder_MIFARE_UL:
                case TranspondersRoot.Transponder_NTAG_21x:
                case TranspondersRoot.Transponder_MIFARE_PLUS:
                    color = ColorTranslator.FromHtml("#ffe400");
                    break;
                case TranspondersRoot.Transponder_MIFARE_DESFIRE:
                case TranspondersRoot.Transponder_SMARTMX:
                    color = ColorTranslator.FromHtml("#96231f");
                    break;
                case TranspondersRoot.Transponder_HITAG1:
                case TranspondersRoot.Transponder_EM4450:
                case TranspondersRoot.Transponder_HIDPLUS:
                case TranspondersRoot.Transponder_GEMALTO_NET:
                case TranspondersRoot.Transponder_GEN2:
                case TranspondersRoot.Transponder_HID:
                case TranspondersRoot.Transponder_NFC_A_1:
                case TranspondersRoot.Transponder_GEMALTO_4T:
                    color = ColorTranslator.FromHtml("#45afec");
                    break;
                // HITAG2 and HITAGS get the same background as the group above but different text
                // colors.
                case TranspondersRoot.Transponder_HITAG2:
                    color = ColorTranslator.FromHtml("#45afec");
                    break;
                case TranspondersRoot.Transponder_HITAGS:
                    color = ColorTranslator.FromHtml("#45afec");
                    break;
                // Besides PRINT_ONLY, Q5 is the only listed id with a white background, paired
                // with #0e2b89 text.
                case TranspondersRoot.Transponder_Q5:
                    color = ColorTranslator.FromHtml("#ffffff");
                    break;
                case TranspondersRoot.Transponder_ICODE_SLI:
                case TranspondersRoot.Transponder_SLE4442:
                case TranspondersRoot.Transponder_ISO_15693:
                    color = ColorTranslator.FromHtml("#32498f");
                    break;
                case TranspondersRoot.Transponder_PRINT_ONLY:
                    color = ColorTranslator.FromHtml("#ffffff");
                    break;
                default:
                    break;
            }

            return color;
        }
    }
}
