/*
 * Maps instrument kinds between four keys: a Guid type id, a short product id, an identifier
 * string, and a product string of the form "<pid>_<identifier without '&' and spaces>".
 * InstrumentTypes is the catalogue that the Guid and product-id lookups search, while the name,
 * identifier and id-by-name methods branch on the constants directly, so they also answer for ids
 * with no catalogue entry. Two catalogue entries share FLUOROSKAN_PID, so the overloads taking an
 * identification, and IsSameInstrumentType, look at the identifier only when the product id is
 * that one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Platform.Domain.Resources;

namespace Brimerel.MIP.Platform.Domain
{
    public static class InstrumentIdentification
    {
        #region current Product Ids

        /// <summary>
        /// Type ids that catalogue entries carry as InstrumentType.Id, which
        /// GetSupportedInstrumentTypes and GetInstrumentType(Guid) match against.
        /// </summary>
        public static readonly Guid MULTISKAN_GO_ID = new Guid("651B2778-C1CA-429D-889F-0F2DC0F64E58");
        public static readonly Guid MULTISKAN_SKY_ID = new Guid("EA033821-4E36-4D67-A3A5-7774F1AB43C2");
        public static readonly Guid ACCUSKAN_SKY_ID = new Guid("B1921BFB-1B5E-4878-ABFA-2A1A682F6E16");
        public static readonly Guid MULTISKAN_FC_ID = new Guid("C04CE6BE-09AE-4022-8348-E50E8AEA5CE1");
        public static readonly Guid SiLA_ID = new Guid("5A92C2A8-D3DF-4619-A789-07A4A9F67C78");
        public static readonly Guid VARIOSKAN_LUX_ID = new Guid("9A106B97-54BF-4798-9CC0-7D1B7CF834B4");
        public static readonly Guid FLUOROSKAN_ID = new Guid("440BC20E-5BDB-405A-9953-8A1248BD2AF1");
        public static readonly Guid LUMINOSKAN_ID = new Guid("ACF2566D-F7D1-4378-B22B-94F87F138919");
        public static readonly Guid VARIOSKAN_FLASH_ID = new Guid("6D06914A-F8AA-454A-B98C-B74ECFCD02FC");
        public static readonly Guid FLUOROSKAN_FL_ID = new Guid("2561BCE9-76F7-4317-9796-FAFE8C91BC75");
        #endregion

        public static IEnumerable<InstrumentType> InstrumentTypes
        {
            get
            {
                // A new list with seven new InstrumentType objects is built on every read, so
                // changes made to a returned entry are not seen by later lookups, and entry order
                // decides which match FirstOrDefault picks.
                return new List<InstrumentType>()
               {
                   new InstrumentType()
                   {Id = MULTISKAN_GO_ID, Name = "Multiskan GO", Category = "Reader", ProductId = MULTISKANGO_PID, Identifier = MULTISKANGO_IDENTIFIER, Description = "Multiskan GO"},
                   new InstrumentType()
                   {Id = MULTISKAN_SKY_ID, Name = "Multiskan Sky", Category = "Reader", ProductId = MULTISKANSKY_PID, Identifier = MULTISKANSKY_IDENTIFIER, Description = "Multiskan Sky"},
                   new InstrumentType()
                   {Id = VARIOSKAN_LUX_ID, Name = "Varioskan LUX", Category = "Reader", ProductId = VARIOSKANLUX_PID, Identifier = VARIOSKANLUX_IDENTIFIER, Description = "Varioskan LUX"},
                   new InstrumentType()
                   {Id = FLUOROSKAN_ID, Name = FLUOROSKAN_IDENTIFIER, Category = "Reader", ProductId = FLUOROSKAN_PID, Identifier = FLUOROSKAN_IDENTIFIER, Description = FLUOROSKAN_IDENTIFIER},
                   new InstrumentType()
                   {Id = LUMINOSKAN_ID, Name = LUMINOSKAN_IDENTIFIER, Category = "Reader", ProductId = LUMINOSKAN_PID, Identifier = LUMINOSKAN_IDENTIFIER, Description = LUMINOSKAN_IDENTIFIER},
                   new InstrumentType()
                   {Id = MULTISKAN_FC_ID, Name = "Multiskan FC", Category = "Reader", ProductId = MULTISKANFC_PID, Identifier = MULTISKANFC_IDENTIFIER, Description = "Multiskan FC"},
                   new InstrumentType()
                   {Id = FLUOROSKAN_FL_ID, Name = "Fluoroskan FL", Category = "Reader", ProductId = FLUOROSKAN_PID, Identifier = FLUOROSKANFL_IDENTIFIER, Description = "Fluoroskan FL"}
               };
            }
        }

        public static HashSet<Guid> GetSupportedInstrumentTypes()
        {
            // Holds exactly the Ids of the seven catalogue entries.
            return new HashSet<Guid>(InstrumentTypes.Select(s => s.Id));
        }

        public static InstrumentType GetInstrumentType(Guid instrumentTypeId)
        {
            // Returns null when no catalogue entry has this Id.
            return InstrumentTypes.FirstOrDefault(s => s.Id == instrumentTypeId);
        }

        public static InstrumentType GetInstrumentType(short pid)
        {
            // Returns null for an unknown pid; for FLUOROSKAN_PID the FLUOROSKAN_ID entry is
            // returned because it precedes the FLUOROSKAN_FL_ID entry that shares the same
            // ProductId.
            return InstrumentTypes.FirstOrDefault(s => s.ProductId == pid);
        }

        public static InstrumentType GetInstrumentType(short pid, string identification)
        {
            // Any pid other than FLUOROSKAN_PID ignores identification entirely and uses the pid
            // lookup.
            if (pid != FLUOROSKAN_PID) return GetInstrumentType(pid);
            // For the shared pid a blank identification cannot pick an entry, so it throws rather
            // than defaulting to the first match.
            if (string.IsNullOrWhiteSpace(identification)) throw new ArgumentNullException(nameof(identification));
            // Matches the unstripped Identifier ignoring case, so "fluoroskanfl" finds the
            // FLUOROSKAN_FL_ID entry; the pid is not compared again here.
            return InstrumentTypes.FirstOrDefault(s => s.Identifier.Equals(identification, StringComparison.InvariantCultureIgnoreCase));
        }

        public static bool IsAscentFamily(InstrumentType type)
        {
            // A null type throws here; a match on any one of the three product ids is enough.
            if (type.ProductId == ASCENTBASE_PID) return true;
            if (type.ProductId == FLUOROSKAN_PID) return true;
            if (type.ProductId == LUMINOSKAN_PID) return true;
            return false;
        }

        public static bool IsSameInstrumentType(InstrumentType type, string product)
        {
            // For "374_FluoroskanFL" the id is 374; a type whose ProductId differs is rejected
            // before the name is read.
            var id = GetProductId(product);
            if (type.ProductId != id)
            {
                return false;
            }
            // Only FLUOROSKAN_PID needs the name part, since every other product id maps to a
            // single catalogue entry.
            if (id != FLUOROSKAN_PID) return true;
            var name = GetProductName(product);
            // The identifier is stripped of spaces and '&' the same way GetProduct builds the
            // suffix, then compared ignoring case, so the FLUOROSKAN_ID entry rejects
            // "374_FluoroskanFL" while the FLUOROSKAN_FL_ID entry accepts it.
            if (!type.Identifier.Replace(" ", string.Empty).Replace("&", string.Empty).Equals(name, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            return true;
        }

        public static string GetInstrumentName(short pid)
        {
            // Returns localized resource text; ASCENTBASE_PID maps to the SiLA name and any
            // unlisted pid gives an empty string.
            if (pid == MULTISKANFC_PID) return Resources.Platform_Domain.InstrumentName_MultiskanFC;
            if (pid == MULTISKANGO_PID) return Resources.Platform_Domain.InstrumentName_MultiskanGO;
            if (pid == MULTISKANSKY_PID) return Resources.Platform_Domain.InstrumentName_MultiskanSky;
            if (pid == ACCUSKANSKY_PID) return Resources.Platform_Domain.InstrumentName_accuSkanSky;
            if (pid == VARIOSKAN_PID) return Resources.Platform_Domain.InstrumentName_Flash;
            if (pid == VARIOSKANLUX_PID) return Resources.Platform_Domain.InstrumentName_LUX;
            if (pid == ASCENTBASE_PID) return Resources.Platform_Domain.InstrumentName_SiLA;
            if (pid == FLUOROSKAN_PID) return Resources.Platform_Domain.InstrumentName_Fluoroskan;
            if (pid == LUMINOSKAN_PID) return Resources.Platform_Domain.InstrumentName_Luminoskan;
            return string.Empty;
        }

        public static string GetInstrumentName(short pid, string identification)
        {
            // For FLUOROSKAN_PID a blank identification yields an empty string here, unlike
            // GetInstrumentType(short, string), which throws.
            if (pid != FLUOROSKAN_PID) return GetInstrumentName(pid);
            if (string.IsNullOrWhiteSpace(identification)) return string.Empty;
            if (identification.Equals(FLUOROSKAN_IDENTIFIER, StringComparison.InvariantCultureIgnoreCase)) return Resources.Platform_Domain.InstrumentName_Fluoroskan;
            if (identification.Equals(FLUOROSKANFL_IDENTIFIER, StringComparison.InvariantCultureIgnoreCase)) return Resources.Platform_Domain.InstrumentName_FluoroskanFL;
            return string.Empty;
        }

        /// <summary>
        /// Returns the raw identifier with '&amp;' kept; pids not listed, including ASCENTBASE_PID,
        /// give an empty string.
        /// </summary>
        public static string GetInstrumentIdentifier(short pid)
        {
            if (pid == MULTISKANFC_PID) return MULTISKANFC_IDENTIFIER;
            if (pid == MULTISKANGO_PID) return MULTISKANGO_IDENTIFIER;
            if (pid == MULTISKANSKY_PID) return MULTISKANSKY_IDENTIFIER;
            if (pid == ACCUSKANSKY_PID) return ACCUSKANSKY_IDENTIFIER;
            if (pid == VARIOSKAN_PID) return VARIOSKAN_IDENTIFIER;
            if (pid == VARIOSKANLUX_PID) return VARIOSKANLUX_IDENTIFIER;
            if (pid == FLUOROSKAN_PID) return FLUOROSKAN_IDENTIFIER;
            if (pid == LUMINOSKAN_PID) return LUMINOSKAN_IDENTIFIER;
            return string.Empty;
        }

        public static string GetProduct(short pid, string name = "")
        {
            string appendix = string.Empty;
            // A given name takes priority over the pid lookup; GetProduct(1510) gives
            // "1510_MultiskanGO", and an unlisted pid with no name gives "<pid>_".
            if (string.IsNullOrEmpty(name))
            {
                appendix = GetInstrumentIdentifier(pid).Replace("&", string.Empty).Replace(" ", string.Empty);
            }
            else
            {
                appendix = name.Replace("&", string.Empty).Replace(" ", string.Empty);
            }
            return $"{pid.ToString()}_{appendix}";
        }

        public static string GetProduct(InstrumentType instrumentType)
        {
            // Produces the same format as GetProduct(short, string) for this entry's ProductId and
            // Identifier, so GetProductId and GetProductName can split it back.
            string appendix = instrumentType.Identifier.Replace("&", string.Empty).Replace(" ", string.Empty);
            return $"{instrumentType.ProductId}_{appendix}";
        }

        public static short GetProductId(string product)
        {
            if (!string.IsNullOrWhiteSpace(product))
            {
                // A missing '_' or one at index 0 yields 0; a non-numeric prefix makes
                // Convert.ToInt16 throw FormatException, and one outside the Int16 range throws
                // OverflowException.
                var separatorIndex = product.IndexOf("_");
                if (separatorIndex > 0)
                {
                    return Convert.ToInt16(product.Substring(0, separatorIndex));
                }
            }
            return 0;
        }

        /// <summary>
        /// A null identifier throws at the first Replace; no match returns 0.
        /// </summary>
        public static short GetProductIdByName(string identifier)
        {
            // The stripped form is compared case-sensitively with the constants, whose '&' is
            // stripped the same way, so "Multiskan&GO" and "MultiskanGO" both give 1510.
            switch (identifier.Replace("&", string.Empty).Replace(" ", string.Empty))
            {
                case var name when name == MULTISKANGO_IDENTIFIER.Replace("&", string.Empty):
                    return MULTISKANGO_PID;
                case var name when name == MULTISKANSKY_IDENTIFIER.Replace("&", string.Empty):
                    return MULTISKANSKY_PID;
                case var name when name == ACCUSKANSKY_IDENTIFIER.Replace("&", string.Empty):
                    return ACCUSKANSKY_PID;
                case var name when name == MULTISKANFC_IDENTIFIER.Replace("&", string.Empty):
                    return MULTISKANFC_PID;
                // These constants contain no '&' and are used as stored, so the match is exact and
                // case-sensitive, and both Fluoroskan identifiers give 374.
                case VARIOSKAN_IDENTIFIER:
                    return VARIOSKAN_PID;
                case VARIOSKANLUX_IDENTIFIER:
                    return VARIOSKANLUX_PID;
                case FLUOROSKAN_IDENTIFIER:
                case FLUOROSKANFL_IDENTIFIER:
                    return FLUOROSKAN_PID;
                case LUMINOSKAN_IDENTIFIER:
                    return LUMINOSKAN_PID;
                default:
                    return 0;
            }
        }

        public static string GetProductName(string product)
        {
            // Everything after the first '_' is returned; without '_' IndexOf gives -1, so the
            // whole string is returned, and a null product throws.
            return product.Substring(product.IndexOf("_")+1);
        }

        public const Int16 BRIMEREL_VID = 2742;

        public const Int16 READER_FAMILY_ID = 1;
        public const Int16 MAGNETICPARTICLE_FAMILY_ID = 2;
        public const Int16 WASHER_FAMILY_ID = 3;

        /// <summary>
        /// Product ids are Int16, the same type GetProductId parses the product-string prefix into.
        /// </summary>
        public const Int16 VARIOSKAN_PID = 3001;
        public const Int16 MULTIDROPCOMBI_PID = 836;
        public const Int16 COMBINL_PID = 838;
        public const Int16 MULTISKANFC_PID = 357;
        public const Int16 MULTISKANGO_PID = 1510;
        public const Int16 MULTISKANSKY_PID = 1530;
        public const Int16 ACCUSKANSKY_PID = 1540;
        public const Int16 KINGFISHERFLEX_PID = 711;
        public const Int16 VARIOSKANLUX_PID = 3020;
        public const Int16 ASCENTBASE_PID = 3233;
        public const Int16 FLUOROSKAN_PID = 374;
        public const Int16 LUMINOSKAN_PID = 392;

        /// <summary>
        /// Identifiers as stored; GetProduct and IsSameInstrumentType strip '&amp;' and spaces
        /// before they use these, and GetProductIdByName strips '&amp;' before comparing.
        /// </summary>
        public const string VARIOSKAN_IDENTIFIER = "Varioskan";
        public const string MULTISKANFC_IDENTIFIER = "Multiskan&FC";
        public const string MULTISKANGO_IDENTIFIER = "Multiskan&GO";
        public const string MULTISKANSKY_IDENTIFIER = "Multiskan&Sky";
        public const string ACCUSKANSKY_IDENTIFIER = "accuSkan&Sky";
        public const string VARIOSKANLUX_IDENTIFIER = "VarioskanLUX";
        public const string ASCENTBASE_IDENTIFIER = "AscentBase";
        public const string FLUOROSKAN_IDENTIFIER = "Fluoroskan";
        public const string FLUOROSKANFL_IDENTIFIER = "FluoroskanFL";
        public const string LUMINOSKAN_IDENTIFIER = "Luminoskan";
    }
}
