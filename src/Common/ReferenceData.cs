/*
 * Supplies country, US state and Canadian province choices as lists of model objects, built from
 * the name and abbreviation constants declared here. Each list is created on the first read of its
 * property and then cached in a static field. Every caller therefore gets the same mutable List
 * instance, and a change one caller makes is seen by all later callers. States and Provinces build
 * their list only while its field is null, whereas Countries refills whenever its list is empty.
 * The abbreviation "CA" belongs to both Canada and California, so a lookup by abbreviation has to
 * know which list it searches.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using System.Collections.Generic;
using System.Linq;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Common
{
    public class ReferenceData
    {
        /// <summary>
        /// Created empty up front rather than left null, because Countries checks for zero items,
        /// not a null reference, to decide whether to fill it. If any caller clears this shared
        /// list, the next read of Countries adds both countries again.
        /// </summary>
        private static List<CountryModel> _countries = new List<CountryModel>();
        /// <summary>
        /// Null until States is first read. Once set, it is never reset here, so a caller that
        /// empties the returned list leaves it empty for everyone.
        /// </summary>
        private static List<StateModel> _states;
        /// <summary>
        /// Follows the same null-until-first-read rule as _states and is filled by Provinces.
        /// </summary>
        private static List<ProvinceModel> _provinces;

        /// <summary>
        /// Full country names are paired with two-letter abbreviations. Countries passes the
        /// abbreviation first and the full name second.
        /// </summary>
        public const string UsaCountry = "USA";
        public const string UsaCountryAbbreviation = "US";
        public const string CanadaCountry = "Canada";
        /// <summary>
        /// The same text as CaliforniaStateAbbreviation, so "CA" alone cannot tell Canada from
        /// California.
        /// </summary>
        public const string CanadaCountryAbbreviation = "CA";

        //States and provinces
        public const string AlabamaState = "Alabama";
        /// <summary>
        /// Constants for US states, the District of Columbia and Canadian provinces and territories
        /// are mixed together in alphabetical order, and all use the State suffix. The constant
        /// name therefore does not say which list an entry belongs to; only the contents of States
        /// and Provinces decide that.
        /// </summary>
        public const string AlabamaStateAbbreviation = "AL";
        public const string AlbertaState = "Alberta";
        public const string AlbertaStateAbbreviation = "AB";
        public const string AlaskaState = "Alaska";
        public const string AlaskaStateAbbreviation = "AK";
        public const string ArizonaState = "Arizona";
        public const string ArizonaStateAbbreviation = "AZ";
        public const string ArkansasState = "Arkansas";
        public const string ArkansasStateeAbbreviation = "AR";
        public const string BritishColumbiaState = "British Columbia";
        public const string BritishColumbiaStateAbbreviation = "BC";
        public const string CaliforniaState = "California";
        /// <summary>
        /// The States list below passes the literal "CA" instead of this constant. Both have the
        /// same value today, so changing this constant alone would not change the list.
        /// </summary>
        public const string CaliforniaStateAbbreviation = "CA";
        public const string ColoradoState = "Colorado";
        public const string ColoradoStateAbbreviation = "CO";
        public const string ConnecticutState = "Connecticut";
        public const string ConnecticutStateAbbreviation = "CT";
        public const string DelawareState = "Delaware";
        public const string DelawareStateAbbreviation = "DE";
        public const string DistrictOfColumbiaState = "District Of Columbia";
        public const string DistrictOfColumbiaStateAbbreviation = "DC";
        public const string FloridaState = "Florida";
        public const string FloridaStateAbbreviation = "FL";
        public const string GeorgiaState = "Georgia";
        public const string GeorgiaStateAbbreviation = "GA";
        public const string HawaiiState = "Hawaii";
        public const string HawaiiStateAbbreviation = "HI";
        public const string IdahoState = "Idaho";
        public const string IdahoStateAbbreviation = "ID";
        public const string IllinoisState = "Illinois";
        public const string IllinoisStateAbbreviation = "IL";
        public const string IndianaState = "Indiana";
        public const string IndianaStateAbbreviation = "IN";
        public const string IowaState = "Iowa";
        public const string IowaStateAbbreviation = "IA";
        public const string KansasState = "Kansas";
        public const string KansasStateAbbreviation = "KS";
        public const string KentuckyState = "Kentucky";
        public const string KentuckyStateAbbreviation = "KY";
        public const string LouisianaState = "Louisiana";
        public const string LouisianaStateAbbreviation = "LA";
        public const string MaineState = "Maine";
        public const string MaineStateAbbreviation = "ME";
        public const string ManitobaState = "Manitoba";
        public const string ManitobaStateAbbreviation = "MB";
        public const string MarylandState = "Maryland";
        public const string MarylandStateAbbreviation = "MD";
        public const string MassachusettsState = "Massachusetts";
        public const string MassachusettsStateAbbreviation = "MA";
        public const string MichiganState = "Michigan";
        public const string MichiganStateAbbreviation = "MI";
        public const string MinnesotaState = "Minnesota";
        public const string MinnesotaStateAbbreviation = "MN";
        public const string MississippiState = "Mississippi";
        public const string MississippiStateAbbreviation = "MS";
        public const string MissouriState = "Missouri";
        public const string MissouriStateAbbreviation = "MO";
        public const string MontanaState = "Montana";
        public const string MontanaStateAbbreviation = "MT";
        public const string NebraskaState = "Nebraska";
        public const string NebraskaStateAbbreviation = "NE";
        public const string NevadaState = "Nevada";
        public const string NevadaStateAbbreviation = "NV";
        public const string NewBrunswickState = "New Brunswick";
        public const string NewBrunswickStateAbbreviation = "NB";
        public const string NewfoundlandAndLabradorState = "Newfoundland and Labrador";
        public const string NewfoundlandAndLabradorStateAbbreviation = "NL";
        public const string NewHampshireState = "New Hampshire";
        public const string NewHampshireStateAbbreviation = "NH";
        public const string NewJerseyState = "New Jersey";
        public const string NewJerseyStateAbbreviation = "NJ";
        public const string NewMexicoState = "New Mexico";
        public const string NewMexicoStateAbbreviation = "NM";
        public const string NewYorkState = "New York";
        public const string NewYorkStateAbbreviation = "NY";
        public const string NorthCarolinaState = "North Carolina";
        public const string NorthCarolinaStateAbbreviation = "NC";
        public const string NorthDakotaState = "North Dakota";
        public const string NorthDakotaStateAbbreviation = "ND";
        public const string NorthwestTerritoriesState = "Northwest Territories";
        public const string NorthwestTerritoriesStateAbbreviation = "NT";
        public const string NovaScotiaState = "Nova Scotia";
        public const string NovaScotiaStateAbbreviation = "NS";
        public const string NunavutState = "Nunavut";
        public const string NunavutStateAbbreviation = "NU";
        public const string OhioState = "Ohio";
        public const string OhioStateAbbreviation = "OH";
        public const string OklahomaState = "Oklahoma";
        public const string OklahomaStateAbbreviation = "OK";
        public const string OntarioState = "Ontario";
        public const string OntarioStateAbbreviation = "ON";
        public const string OregonState = "Oregon";
        public const string OregonStateAbbreviation = "OR";
        public const string PennsylvaniaState = "Pennsylvania";
        public const string PennsylvaniaStateAbbreviation = "PA";
        public const string PrinceEdwardIslandState = "Prince Edward Island";
        public const string PrinceEdwardIslandStateeAbbreviation = "PE";
        public const string QuebecState = "Quebec";
        public const string QuebecAbbreviation = "QC";
        public const string RhodeIslandState = "Rhode Island";
        public const string RhodeIslandStateAbbreviation = "RI";
        public const string SaskatchewanState = "Saskatchewan";
        public const string SaskatchewanStateAbbreviation = "SK";
        public const string SouthCarolinaState = "South Carolina";
        public const string SouthCarolinaStateAbbreviation = "SC";
        public const string SouthDakotaState = "South Dakota";
        public const string SouthDakotaStateAbbreviation = "SD";
        public const string TennesseeState = "Tennessee";
        public const string TennesseeStateAbbreviation = "TN";
        public const string TexasState = "Texas";
        public const string TexasStateAbbreviation = "TX";
        public const string UtahState = "Utah";
        public const string UtahStateAbbreviation = "UT";
        public const string VirginiaState = "Virginia";
        public const string VirginiaStateAbbreviation = "VA";
        public const string VermontState = "Vermont";
        public const string VermontStateAbbreviation = "VT";
        public const string WashingtonState = "Washington";
        public const string WashingtonStateAbbreviation = "WA";
        public const string WestVirginiaState = "West Virginia";
        public const string WestVirginiaStateAbbreviation = "WV";
        public const string WisconsinState = "Wisconsin";
        public const string WisconsinStateAbbreviation = "WI";
        public const string WyomingState = "Wyoming";
        public const string WyomingStateAbbreviation = "WY";
        public const string YukonState = "Yukon";
        public const string YukonStateAbbreviation = "YT";

        /// <summary>
        /// Returns the 50 US states plus the District of Columbia, 51 entries in alphabetical order
        /// of full name, each built with the abbreviation first and the full name second. Canadian
        /// entries are kept out of this list even though their constants sit among the state
        /// constants above.
        /// </summary>
        public static List<StateModel> States
        {
            get
            {
                // Builds the list only on the first read, while the field is still null. Later
                // reads skip this block entirely.
                if (_states is null)
                {
                    // Target-typed new creates a List<StateModel> from the collection initializer,
                    // and each new(...) entry is a StateModel built from two strings.
                    _states = new()
                    {
                        new(AlabamaStateAbbreviation, AlabamaState),
                        new(AlaskaStateAbbreviation, AlaskaState),
                        new(ArizonaStateAbbreviation, ArizonaState),
                        new(ArkansasStateeAbbreviation, ArkansasState),
                        new("CA", CaliforniaState),
                        new(ColoradoStateAbbreviation, ColoradoState),
                        new(ConnecticutStateAbbreviation, ConnecticutState),
                        new(DelawareStateAbbreviation, DelawareState),
                        new(DistrictOfColumbiaStateAbbreviation, DistrictOfColumbiaState),
                        new(FloridaStateAbbreviation, FloridaState),
                        new(GeorgiaStateAbbreviation, GeorgiaState),
                        new(HawaiiStateAbbreviation, HawaiiState),
                        new(IdahoStateAbbreviation, IdahoState),
                        new(IllinoisStateAbbreviation, IllinoisState),
                        new(IndianaStateAbbreviation, IndianaState),
                        new(IowaStateAbbreviation, IowaState),
                        new(KansasStateAbbreviation, KansasState),
                        new(KentuckyStateAbbreviation, KentuckyState),
                        new(LouisianaStateAbbreviation, LouisianaState),
                        new(MaineStateAbbreviation, MaineState),
                        new(MarylandStateAbbreviation, MarylandState),
                        new(MassachusettsStateAbbreviation, MassachusettsState),
                        new(MichiganStateAbbreviation, MichiganState),
                        new(MinnesotaStateAbbreviation, MinnesotaState),
                        new(MississippiStateAbbreviation, MississippiState),
                        new(MissouriStateAbbreviation, MissouriState),
                        new(MontanaStateAbbreviation, MontanaState),
                        new(NebraskaStateAbbreviation, NebraskaState),
                        new(NevadaStateAbbreviation, NevadaState),
                        new(NewHampshireStateAbbreviation, NewHampshireState),
                        new(NewJerseyStateAbbreviation, NewJerseyState),
                        new(NewMexicoStateAbbreviation, NewMexicoState),
                        new(NewYorkStateAbbreviation, NewYorkState),
                        new(NorthCarolinaStateAbbreviation, NorthCarolinaState),
                        new(NorthDakotaStateAbbreviation, NorthDakotaState),
                        new(OhioStateAbbreviation, OhioState),
                        new(OklahomaStateAbbreviation, OklahomaState),
                        new(OregonStateAbbreviation, OregonState),
                        new(PennsylvaniaStateAbbreviation, PennsylvaniaState),
                        new(RhodeIslandStateAbbreviation, RhodeIslandState),
                        new(SouthCarolinaStateAbbreviation, SouthCarolinaState),
                        new(SouthDakotaStateAbbreviation, SouthDakotaState),
                        new(TennesseeStateAbbreviation, TennesseeState),
                        new(TexasStateAbbreviation, TexasState),
                        new(UtahStateAbbreviation, UtahState),
                        new(VermontStateAbbreviation, VermontState),
                        new(VirginiaStateAbbreviation, VirginiaState),
                        new(WashingtonStateAbbreviation, WashingtonState),
                        new(WestVirginiaStateAbbreviation, WestVirginiaState),
                        new(WisconsinStateAbbreviation, WisconsinState),
                        new(WyomingStateAbbreviation, WyomingState),
                    };
                }
                // Returns the cached list itself, not a copy, so sorting, filtering or editing it
                // in place changes what every later caller sees.
                return _states;
            }
        }

        /// <summary>
        /// Returns the 13 Canadian provinces and territories in alphabetical order of full name,
        /// built the same way as States, with the abbreviation before the name.
        /// </summary>
        public static List<ProvinceModel> Provinces
        {
            get
            {
                // Uses the same null-checked build as States, and the list is kept once created.
                if (_provinces is null)
                {
                    _provinces = new()
                    {
                        new(AlbertaStateAbbreviation, AlbertaState),
                        new(BritishColumbiaStateAbbreviation, BritishColumbiaState),
                        new(ManitobaStateAbbreviation, ManitobaState),
                        new(NewBrunswickStateAbbreviation, NewBrunswickState),
                        new(NewfoundlandAndLabradorStateAbbreviation, NewfoundlandAndLabradorState),
                        new(NorthwestTerritoriesStateAbbreviation, NorthwestTerritoriesState),
                        new(NovaScotiaStateAbbreviation, NovaScotiaState),
                        new(NunavutStateAbbreviation, NunavutState),
                        new(OntarioStateAbbreviation, OntarioState),
                        new(PrinceEdwardIslandStateeAbbreviation, PrinceEdwardIslandState),
                        new(QuebecAbbreviation, QuebecState),
                        new(SaskatchewanStateAbbreviation, SaskatchewanState),
                        new(YukonStateAbbreviation, YukonState),
                    };
                }
                // Hands back the shared instance, as States does.
                return _provinces;
            }
        }

        /// <summary>
        /// Returns two CountryModel entries, USA first and Canada second, each built from an
        /// abbreviation and a full name. The order of the two Add calls sets the order callers see.
        /// </summary>
        public static List<CountryModel> Countries
        {
            get
            {
                // Fills the list whenever it has no items, not only on the first read, so a list
                // emptied by a caller is refilled on the next access. A list that still holds any
                // item, even a single unrelated entry added by a caller, is returned without the
                // two countries being added.
                if (!_countries.Any())
                {
                    _countries.Add(new CountryModel(UsaCountryAbbreviation, UsaCountry));
                    // Uses the literal "CA", which equals CanadaCountryAbbreviation, so a change
                    // to that constant would not reach this entry.
                    _countries.Add(new CountryModel("CA", CanadaCountry));
                }
                return _countries;
            }
        }
    }
}
