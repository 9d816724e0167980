namespace FTM.Import.Constants
{
    /// <summary>
    /// GEDCOM tags (short and long forms) and the text pieces the reader compares lines with.
    /// </summary>
    internal static class C
    {
        public const string Empty = "";
        public const char SpaceChar = ' ';
        public const string SpaceString = " ";
        public const char at = '@';
        public const char hash = '#';
        public const string _ = "_";
        public const string SDouble_Slash = "//";
        public const string VOIDXREF = "@VOID@";
        public const string privacy = "privacy";
        public const string Arrival = "Arrival";
        public const string Departure = "Departure";
        public const string AKA = "AKA";
        public const string UserReferenceNumber = "User Reference Number";

        public const string noteSpace = "NOTE ";
        public const string snoteSpace = "SNOTE ";
        public const string objeSpace = "OBJE ";
        public const string objectSpace = "OBJECT ";
        public const string repoSpace = "REPO ";
        public const string repositorySpace = "REPOSITORY ";
        public const string sourSpace = "SOUR ";
        public const string sourceSpace = "SOURCE ";

        public const string ADDR = "ADDR";
        public const string ADDRESS = "ADDRESS";
        public const string AFN = "AFN";
        public const string ALIA = "ALIA";
        public const string ALIAS = "ALIAS";
        public const string ANCES_INTEREST = "ANCES_INTEREST";
        public const string ANCI = "ANCI";
        public const string ARVL = "ARVL";
        public const string CAUS = "CAUS";
        public const string CHAN = "CHAN";
        public const string CHANGET = "CHANGET";
        public const string CHILDREN_COUNT = "CHILDREN_COUNT";
        public const string COMM = "COMM";
        public const string CONC = "CONC";
        public const string CONCATENATION = "CONCATENATION";
        public const string CONT = "CONT";
        public const string CONTINUED = "CONTINUED";
        public const string DATE = "DATE";
        public const string DESCENDANT_INT = "DESCENDANT_INT";
        public const string DESI = "DESI";
        public const string DPRT = "DPRT";
        public const string EVEN = "EVEN";
        public const string EVENT = "EVENT";
        public const string FACT = "FACT";
        public const string FAMC = "FAMC";
        public const string FAMILY_CHILD = "FAMILY_CHILD";
        public const string FAMILY_SPOUSE = "FAMILY_SPOUSE";
        public const string FAMS = "FAMS";
        public const string IDENT_NUMBER = "IDENT_NUMBER";
        public const string IDNO = "IDNO";
        public const string INDI = "INDI";
        public const string INDIVIDUAL = "INDIVIDUAL";
        public const string MARRIAGE_COUNT = "MARRIAGE_COUNT";
        public const string NAME = "NAME";
        public const string NCHI = "NCHI";
        public const string NMR = "NMR";
        public const string NOTE = "NOTE";
        public const string OBJE = "OBJE";
        public const string OBJECT = "OBJECT";
        public const string REC_FILE_NUMBER = "REC_FILE_NUMBER";
        public const string REC_ID_NUMBER = "REC_ID_NUMBER";
        public const string REFERENCE = "REFERENCE";
        public const string REFN = "REFN";
        public const string REPO = "REPO";
        public const string REPOSITORY = "REPOSITORY";
        public const string RESN = "RESN";
        public const string RESTRICTION = "RESTRICTION";
        public const string RFN = "RFN";
        public const string RIN = "RIN";
        public const string SEX = "SEX";
        public const string SNOTE = "SNOTE";
        public const string SOUR = "SOUR";
        public const string SOURCE = "SOURCE";
        public const string SUBM = "SUBM";
        public const string SUBMITTER = "SUBMITTER";
        public const string TYPE = "TYPE";
        public const string _FSFTID = "_FSFTID";
        public const string _GUID = "_GUID";
        public const string _PHOTO = "_PHOTO";
        public const string _UID = "_UID";
    }
}
