using System;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{	
	 /// <summary>
	 /// Fixed sizes and limits of the file format; these must match the bytes on disk, or reads go
	 /// out of alignment.
	 /// </summary>
	 public class FtwConstant
	 {
		// File format versions
		public const UInt16	FTWVERSION_PRE_4 = 28;
		public const UInt16	FTWVERSION_PRE_9 = 33;
		public const UInt16 FTWVERSION_2005 = 36;
		public const UInt16 FTWVERSION_2006 = 37;
		public const UInt16 FTWVERSION_16 = 38; 

		// The largest number of index entries.
		public const Int32 	  DB_IND_MAX = 2000000;
		// The num. of bytes to reserve in the .ind file for each attachment.
		public const Int32	AUX_SIZE = 64;
		// Number of bytes in each auxilary entry that is not userdata from the .ind file
		public const Int32 	AUX_OVERHEAD = 5;
		// Number of bytes that a chain node takes up as static file overhead.
		public const Int32	CHAIN_OVERHEAD	= 8;
		// Amount of space kept for each chain in the static .ind file.
		public const Int32	CHAIN_SPACE = 50;
		// Number of bytes that a chain record takes, when it is saved to file
		// this includes overhead, as defined above
		public const Int32	SIZEOFCHAINRECORD = 59;
		public const Int32 DB_CACHEINDEX_CAPACITY = 256;
		public const Int32	DB_AUX_MAX = 4000000;
		public const Int32	TEMP_SIZE = 1;
		public const Int32	DB_BUFFER_SIZE = 4096;
		public const Int32	TEMP_PER_BUFFER = 32768;	
		// default size for an individal record, in bytes.
		public const Int32	IND_SIZE = 128;
		// Number of bytes in the keys' text for both primary indexes
		public const Int32	NAME_SIZE =                49;
		public const ushort		SIZEOFIND = 4; // Size of an index record header
		// Number of bytes in the .ind file that is space for one individual.
		public const Int32	NAME_TOTAL_SIZE = 106;
		
		// This is the number of bytes in the semi-cannonical short
		// version of a name.
		public const Int32 SHORTNAMESIZE = 46;

		public const Int32 COPYRIGHT_CHARS = 300;
		public const Int32 NAMEFASTFIND_NUM = 28;
		
		// Number of persistant bytes drawn for each source under each entry for ui_finfo_perm
		public const Int32	UI_FINFO_PERM_SIZE = 512;
		public const Int32	STYLE_INFO_PERM_SIZE = 392;
		public const Int32	STYLE_INFO_REVERT_SIZE = 6;
		
		// Number of bytes for each individual under info in ui_finfo_temp
		public const Int32	UI_INFO_TEMP_SIZE = 20;
		
		public const Int32	DB_MAX_TEMP_BUFFERS = 183;
		
		public const Int32	MAX_HISTORY_IND = 	30;  	/* Size of the history list */
		public const Int32	MAX_BOOKMARK_IND =	100;	/* Size of the bookmark list */
		
		public const Int32	MRG_NUM_BASE_CHILDREN = 4;		/* The base number of children who can fit in a marriage record. */

		public const Int32	FILEIDRECORD_CAPACITY	= 6; 
		
		
		/**********************************************************
		**     the constant that refer to our record sizes
		**********************************************************/
		public const Int32	SIZEOFGROUPA = 56;
		public const Int32	SIZEOFGROUPB = 56;
		public const Int32	SIZEOFGROUPC = 56;
		public const Int32	SIZEOFGROUPD = 58;
		public const Int32	SIZEOFGROUPE = 58;
		public const Int32	SIZEOFGROUPH = 30;
		public const Int32	SIZEOFGROUPI = 52;
		public const Int32	SIZEOFGROUPJ = 12;
		public const Int32	SIZEOFGROUPM = 58;
		public const Int32	SIZEOFGROUPO = 12;
		public const Int32	SIZEOFSOURCE = 12;
		public const Int32	SIZEOFMRGRECORD = 59;
		public const Int32	SIZEOFATTCHRECORD = 36;
		public const Int32	SIZEOFFILEID = 6;
		public const Int32	SIZEOFFILEIDRECORD = 41;
		public const Int32	SIZEOFAUXCONTENTS = 59;
		
		/// <summary>
		/// Byte distance between source entries; its use depends on the reading code.
		/// </summary>
		public const Int32		SourceDistance	= 505;
		
		public const Int32	NAMEEXTFORMAT_CHARS_WIDTH = 25;
		
		/// <summary>
		/// Reads the first four bytes little-endian; fewer than four bytes make BinaryReader throw
		/// EndOfStreamException.
		/// </summary>
		public static UInt32 ByteArrayToUint(byte[] bytes)
		{
			MemoryStream ms = new MemoryStream(bytes);
			BinaryReader br = new BinaryReader(ms);
			return br.ReadUInt32();
		}
		
		/// <summary>
		/// Keeps a count for each field code. A new code is added at the end with count 1, and a
		/// repeat code raises the count of the existing entry.
		/// </summary>
		public static void InsertRecord(System.Collections.ArrayList al, FIELDCODE fc)
		{
			// for sort purposes
			for (Int32 i=0; i< al.Count; i++)
			{
				FIELDCODECOUNT fc2 = (FIELDCODECOUNT)(al[i]);
				if (fc==fc2.fc)
				{
					// The entry is replaced in the same place rather than changed, so the order of
					// first appearance stays the same.
					al.RemoveAt(i);
					// The count is UInt32; in unchecked arithmetic it wraps to 0 after 4294967295.
					al.Insert(i,new FIELDCODECOUNT(fc, fc2.ulCount+1));
					return;
				}
			}
			// Every item in the list must be a FIELDCODECOUNT, or the cast above throws.
			al.Add(new FIELDCODECOUNT(fc, 1));
		}

	}
	
	/// <summary>
	/// Pairs a marriage with the person it was looked up for and a spouse name that has already
	/// been resolved.
	/// </summary>
	public class MrgItem
	{
		public FTW.FTWMrg m_mrg;
		public UInt32 m_indnum;
		string m_spousename;
		
		public MrgItem(UInt32 ind, FTW.FTWMrg mrg, string spouseName)
		{
			m_indnum	= ind;
			m_mrg		= mrg;
			m_spousename= spouseName;
		}
		
		public string SpouseName
		{
			get {return m_spousename;}
		}
		
		public FTWMrg mrg
		{
			get{return m_mrg;}
		}
	}

    /// <summary>
    /// Holds parents' names found elsewhere, so the detail text needs no more lookups.
    /// </summary>
    public class ParentItem
    {
        public FTW.IndParentage m_parentage;
        string m_fathername;
        string m_mothername;

        public ParentItem(IndParentage parentage, string father, string mother)
		{
			m_parentage		= parentage;
            m_fathername    = father;
            m_mothername    = mother;
		}
		
		public string ParentageDetail
		{
			get {
                // Layout: "Father: name (status) ------------ Mother: name (status)"; a null name
                // leaves that part blank.
                return "Father: " + m_fathername + " (" + m_parentage.FatherStatus + ") ------------ Mother: " +
                                m_mothername + " (" + m_parentage.MotherStatus + ")";
            }
		}
		
		public FTWMrg MrgParent
		{
			get{return m_parentage.m_mrgParent;}
		}
    }
	
	public class FIELDCODECOUNT
	{
		FIELDCODE m_fc;
		UInt32 m_ulCount;
		
		public FIELDCODECOUNT(FIELDCODE fcIn, UInt32 ulCountIn)
		{
			m_fc = fcIn;
			m_ulCount = ulCountIn;
		}

		public FIELDCODE fc
		{
			get { return m_fc; }
			set { m_fc = value; }
		}

		public UInt32 ulCount
		{
			get { return m_ulCount; }
			set { m_ulCount = value; }
		}
	}
	
	/// <summary>
	/// The date is stored by reference, so showing an interpreted date can change the caller's
	/// DATE.
	/// </summary>
	public class Fact
	{
		FIELDCODE m_fc;
		DATE m_date;
		string m_comment;
		public System.Collections.Generic.List<Citation> m_citList;

		public Fact(FIELDCODE fc, DATE dt, string strComment, System.Collections.Generic.List<Citation> alCitations)
		{
			m_fc = fc;
			m_date = dt;
			m_comment = strComment;
			m_citList = alCitations;
		}

		public FIELDCODE fc
		{
			get { return m_fc; }
			set { m_fc = value; }
		}
		
		public string FactDate
		{
			// Throws if the fact was built with a null date.
			get {return m_date.DateToString; }
		}

		public string FactComment
		{
			get { return m_comment; }
            set { m_comment = value; }
		}

		public System.Collections.Generic.List<Citation> FactCitationList
		{
			get { return m_citList; }
			set { m_citList = value; }
		}
	}

	public class IndMrg
	{
		UInt32 m_indnum;
		FTW.FTWMrg m_mrg;
		public bool IsPreferred;
		
		/// <summary>
		/// Loads the marriage record straight away from the database.
		/// </summary>
		public IndMrg(FTW.Db db, UInt32 ind, UInt32 mrg, bool bPref)
		{
			m_indnum	= ind;
			m_mrg		= new FTWMrg(db, mrg);
			IsPreferred = bPref;
		}
		
		/// <summary>
		/// Returns the partner of this person in the marriage, or 0 when the person is neither
		/// husband nor wife.
		/// </summary>
		public UInt32 Spouse
		{
			get
			{ if (m_indnum == m_mrg.GetHusband())
                return m_mrg.GetWife();
				if (m_indnum == m_mrg.GetWife())
                return m_mrg.GetHusband();
				return 0;}
		}
		
		public FTWMrg mrg
		{
			get{return m_mrg;}
		}
	}
	
	/// <summary>
	/// One parent link for a person; the two statuses belong to the father and mother in that
	/// order.
	/// </summary>
	public class IndParentage
	{
		UInt32 m_Indnum;
		public FTW.FTWMrg m_mrgParent;
		public bool IsPreferred;
        INDSTATUS m_istatParentage1;
        INDSTATUS m_istatParentage2;
		
		public IndParentage(FTW.Db db, UInt32 ind, UInt32 mrgParent, INDSTATUS istatParentage1, INDSTATUS istatParentage2)
		{
			m_Indnum	= ind;
			m_mrgParent	= new FTWMrg(db, mrgParent);
            m_istatParentage1 = istatParentage1;
            m_istatParentage2 = istatParentage2;
		}

        /// <summary>
        /// The father is taken as the husband of the parents' marriage, and the mother as the wife.
        /// </summary>
        public UInt32 Father
        {
            get { return m_mrgParent.GetHusband(); }
            
        }

        public UInt32 Mother
        {
            get 
            { 
                return m_mrgParent.GetWife(); 
            }

        }
        public INDSTATUS FatherStatus
        {
            get { return m_istatParentage1; }
            
        }
        public INDSTATUS MotherStatus
        {

            get { return m_istatParentage2; }

        }

	}
	
	public class Address
	{
		public string m_street_1;
		public string m_street_2;
		public string m_city;
		public string m_state;
		public string m_zip;
		public string m_country;
		public string m_phone;
		public string m_email;
		
		public Address(string street1, string street2, string city, string state, String zip, string country,
											 string phone, string email)
		{
			m_street_1 = street1;
			m_street_2 = street2;
			m_city = city;
			m_state = state;
			m_country = country;
			m_zip = zip;
			m_phone = phone;
			m_email = email;
		}
	}

    public class ScrapbookImage
    {
        public System.Drawing.Bitmap picture;
        public string caption;
        public string category;
        public DATE dateOrigin;
        public string description;
        public bool bInScrapbook;
        public bool bInShow;
        public bool bPrefFGS;
        public bool bPrefLabel;
        public bool bPrefTree1;
        public bool bPrefTree2;
        public bool bPrefTree3;
        public bool bPrefHP;
        /// <summary>
        /// Starts with no picture, empty text, a new empty date and every flag off, so none of the
        /// fields is null except the picture.
        /// </summary>
        public ScrapbookImage()
        {
            picture = null;
            caption = string.Empty;
            category = string.Empty;
            dateOrigin = new DATE();
            description = string.Empty;
            bInScrapbook = false;
            bInShow = false;
            bPrefFGS = false;
            bPrefLabel = false;
            bPrefTree1 = false;
            bPrefTree2 = false;
            bPrefTree3 = false;
            bPrefHP = false;
        }

    }

    public class Medical
    {
        public float m_height;
        public float m_weight;
        public string m_cause_of_death;
        public System.Collections.Generic.List<Citation> m_cause_citList;
        public string m_info;
        public System.Collections.Generic.List<Citation> m_info_citList;
        public Medical(float height, float weight, string cause, System.Collections.Generic.List<Citation> citCause, string info, System.Collections.Generic.List<Citation> citInfo)
        {
            m_height = height;
            m_weight = weight;
            m_cause_of_death = cause;
            m_info = info;
            m_cause_citList = citCause;
            m_info_citList = citInfo;
        }
    }

}
