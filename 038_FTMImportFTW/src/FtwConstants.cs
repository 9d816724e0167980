using System;
using System.Collections;
using System.IO;

namespace FTM.Import.FTW
{
	public class FtwConstant
	{		
		public const ushort FTWVERSION_PRE_4 = 28;
        public const ushort FTWVERSION_PRE_5 = 29;
        public const ushort FTWVERSION_PRE_9 = 33;
        public const ushort FTWVERSION_2005 = 36;
		public const ushort FTWVERSION_2006 = 38;
        /// <summary>
        /// Same value as FTWVERSION_2006, so a comparison against the version cannot tell these two
        /// apart.
        /// </summary>
        public const ushort FTWVERSION_16 = 38;

		/// <summary>
		///   Ftw constant for max number of individuals
		/// </summary>
		public const int DB_IND_MAX = 2000000;	/*
												 *maximum number of individuals per
												 * ftw file
												 */

		/// <summary>
		///   AUX_CONSTANTS
		/// </summary>

		public const int AUX_SIZE = 64;			/* the size of each aux portion */
		public const int AUX_OVERHEAD = 5;			/* AUX Overhead */
		public const int CHAIN_OVERHEAD = 8;			/* Chain overhead */
		public const int CHAIN_SPACE = 50;
		public const int SIZEOFCHAINRECORD = 59;

		/// <summary>
		/// 65535, the largest value a 16-bit length can hold.
		/// </summary>
		public const int CHAIN_MAX_LENGTH = (1024 * 64 - 1);

        /// <summary>
        /// Ftw constants for end individual records
        /// </summary>

        /* one and only Individual record */
        public const int IND_SIZE = 128;

        public const int NAME_SIZE = 49;	/* Full name, last part is unused */
		/// <summary>
		/// Equals the size of an individual number in bytes.
		/// </summary>
		public const ushort SIZEOFIND = 4;
		public const int NAME_TOTAL_SIZE = 106;
		public const int SHORTNAMESIZE = 46;
		public const int COPYRIGHT_CHARS = 300;
		public const int NAMEFASTFIND_NUM = 28;

		public const int UI_FINFO_PERM_SIZE = 512;
		public const int STYLE_INFO_PERM_SIZE = 392; /* Style info that applies to all
													 * users for given FTW files */
		public const int STYLE_INFO_REVERT_SIZE = 6;
		public const int UI_INFO_TEMP_SIZE = 20;

		/// <summary>
		///   Cache
		/// </summary>
		public const int DB_CACHEINDEX_CAPACITY = 256;	/*
														 * max num of entries in the cache
														 * index
														 */

        /* Ftw constants for events */
        public const int DB_AUX_MAX = 4000000;	/* maximum number of aux chains per ftw
                                                 * file */

        /// <summary>
        /// Ftw constants for the Buffer Manager
        /// </summary>
        public const int TEMP_SIZE = 1;		/*
												 * one byte each temporary record
												 */

		public const int DB_BUFFER_SIZE = 4096;	/* size of ftw buffers */
		/// <summary>
		/// 4096-byte buffers at one byte per temporary record would give 4096 per buffer, so this
		/// count does not follow from those two constants alone.
		/// </summary>
		public const int TEMP_PER_BUFFER = 32768;	/*
													 * how many TEMP Alt record per Buffer
													 */
		public const int DB_MAX_TEMP_BUFFERS = 183;	/* max num of temporary chains */

		public const int MAX_HISTORY_IND = 30;	/*
												 * maximum number of individuals in the
												 * history list
												 */

		public const int MAX_BOOKMARK_IND = 100;	/*
													 * maximum number of individuals in the
													 * bookmark list
													 */
		public const int MRG_NUM_BASE_CHILDREN = 4;

		public const int FILEIDRECORD_CAPACITY = 6;

		public const int SIZEOFGROUPA = 56;
		public const int SIZEOFGROUPB = 56;
		public const int SIZEOFGROUPC = 56;
		public const int SIZEOFGROUPD = 58;
		public const int SIZEOFGROUPE = 58;
		public const int SIZEOFGROUPH = 30;
		public const int SIZEOFGROUPI = 52;
		public const int SIZEOFGROUPJ = 12;
		public const int SIZEOFGROUPM = 58;
		public const int SIZEOFGROUPO = 12;
		public const int SIZEOFSOURCE = 12;
		public const int SIZEOFMRGRECORD = 59;
		public const int SIZEOFATTCHRECORD = 36;
		public const int SIZEOFFILEID = 6;
		public const int SIZEOFFILEIDRECORD = 41;
		public const int SIZEOFAUXCONTENTS = 59;
		public const int SIZEOFLIBRARYREC = 12;
		public const int SIZEOFGOBLISTHEADER = 32;
		public const int SIZEOFGOBLISTREC = 14;
		public const int SIZEOFBOOKGOB = 46;
		public const int SIZEOFBKIPRIVATEDATA = 26;
		public const int SourceDistance = 505;
		public const int SIZEOFSTYLEHEADER = 32;
		public const int NBITS = 512;
		public const int BITFIELDSZ = 64;
		public const int SIZEOFID = 12;
		public const int NAMEEXTFORMAT_CHARS_WIDTH = 25;

		/// <summary>
		/// Reads the first four bytes little-endian; needs at least four bytes.
		/// </summary>
		public static uint ByteArrayToUint(byte[] bytes)
		{
			MemoryStream ms = new MemoryStream(bytes);
			BinaryReader reader = new BinaryReader(ms);

			return reader.ReadUInt32();
		}

		/// <summary>
		/// Keeps one count per field code: an existing entry is replaced in place with its count
		/// plus one, so list order is the order of first insertion.
		/// </summary>
		public static void InsertRecord(ArrayList al, FIELDCODE fc)
		{
			for ( int i = 0; i < al.Count; i++ )
			{
				FIELDCODECOUNT fcc = (FIELDCODECOUNT)al[i];

				if ( fc == fcc.fc )
				{
					al.RemoveAt(i);
					al.Insert(i, new FIELDCODECOUNT(fc, fcc.ulCount + 1));
					return;
				}
			}

			al.Add(new FIELDCODECOUNT(fc, 1));
		}
	}

	public class MrgItem
	{
		public FTWMrg m_mrg;
		public uint m_indnum;
		string m_spousename;

		public MrgItem(uint ind, FTWMrg mrg, string spouseName)
		{
			m_indnum = ind;
			m_mrg = mrg;
			m_spousename = spouseName;
		}

		public string SpouseName
		{
			get { return m_spousename; }
		}

		public FTWMrg mrg
		{
			get { return m_mrg; }
		}
	}

	public class ParentItem
	{
		public IndParentage m_parentage;
		string m_fathername;
		string m_mothername;

		public ParentItem(IndParentage parentage, string father, string mother)
		{
			m_parentage = parentage;
			m_fathername = father;
			m_mothername = mother;
		}

		public string ParentageDetail
		{
			get
			{
				// The parentage status values are shown by their enum names.
				return String.Format(FTM.Shared.GlobalStrings.FatherLabel, m_fathername) + " (" + m_parentage.FatherStatus.ToString() +
					") ------------ " +
					String.Format(FTM.Shared.GlobalStrings.MotherLabel, m_mothername) + " (" + m_parentage.MotherStatus.ToString() +
					")";
			}
		}

		public FTWMrg MrgParent
		{
			get { return m_parentage.m_mrgParent; }
		}
	}

	public class FIELDCODECOUNT
	{
		FIELDCODE m_fc;
		uint m_ulCount;

		public FIELDCODECOUNT(FIELDCODE fcIn, uint ulCountIn)
		{
			m_fc = fcIn;
			m_ulCount = ulCountIn;
		}

		public FIELDCODE fc
		{
			get { return m_fc; }
			set { m_fc = value; }
		}

		public uint ulCount
		{
			get { return m_ulCount; }
			set { m_ulCount = value; }
		}
	}
}
