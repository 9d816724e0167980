/*
 * Holds in-memory data read during import: a fact with its date, comment and citations, an
 * individual's link to a marriage or to the parents' marriage, an address, a scrapbook image with
 * display flags, and medical details. IndMrg and IndParentage each build an FTWMrg from a marriage
 * number when they are created. They answer spouse, father and mother queries from that record's
 * husband and wife.
 */
using System.Collections.Generic;

namespace FTM.Import.FTW
{
	public class Fact
	{
		FIELDCODE m_fc;
		DATE m_date;
		string m_comment;
		public List<Citation> m_citList;

		public Fact(FIELDCODE fc, DATE dt, string strComment, List<Citation> alCitations)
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
			// Formats the stored DATE on every read; no result is cached.
			get { return m_date.DateToString; }
		}

		public string FactComment
		{
			get { return m_comment; }
			set { m_comment = value; }
		}

		public List<Citation> FactCitationList
		{
			get { return m_citList; }
			set { m_citList = value; }
		}
	}

	public class IndMrg
	{
		uint m_indnum;
		FTWMrg m_mrg;
		public bool IsPreferred;

		/// <summary>
		/// The marriage record is loaded when the link is made, so Spouse can answer from it later.
		/// </summary>
		public IndMrg(Db db, uint ind, uint mrg, bool bPref)
		{
			m_indnum = ind;
			m_mrg = new FTWMrg(db, mrg, false);
			IsPreferred = bPref;
		}

		public uint Spouse
		{
			get
			{
				// The spouse is whichever partner is not this individual. If the individual is
				// neither husband nor wife, 0 is returned.
				if ( m_indnum == m_mrg.GetHusband() )
				{
					return m_mrg.GetWife();
				}
				else
					if ( m_indnum == m_mrg.GetWife() )
				{
					return m_mrg.GetHusband();
				}

				return 0;
			}
		}

		public FTWMrg mrg
		{
			get { return m_mrg; }
		}
	}

	public class IndParentage
	{
		uint m_Indnum;
		public FTWMrg m_mrgParent;
		public bool IsPreferred;
		INDSTATUS m_istatParentage1;
		INDSTATUS m_istatParentage2;

		/// <summary>
		/// IsPreferred is not set here and stays false until a caller assigns it.
		/// </summary>
		public IndParentage(Db db, uint ind, uint mrgParent,
			INDSTATUS istatParentage1, INDSTATUS istatParentage2)
		{
			m_Indnum = ind;
			m_mrgParent = new FTWMrg(db, mrgParent, false);
			m_istatParentage1 = istatParentage1;
			m_istatParentage2 = istatParentage2;
		}

		public uint Father
		{
			// Father and mother come from the husband and wife of the parents' marriage.
			get { return m_mrgParent.GetHusband(); }
		}

		public uint Mother
		{
			get { return m_mrgParent.GetWife(); }
		}

		public INDSTATUS FatherStatus
		{
			// The first status passed to the constructor belongs to the father and the second to
			// the mother, and ParentItem shows them in that order.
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

		public Address(string street1, string street2, string city,
			string state, string zip, string country,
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
		public string fileName;
		public byte[] imageData;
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

		public ScrapbookImage()
		{
			picture = null;
			fileName = string.Empty;
			imageData = null;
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

		~ScrapbookImage()
		{
			// The bitmap is disposed only when the garbage collector runs this finalizer, at no
			// set time. Nothing else in this class releases it.
			if ( picture != null )
			{
				picture.Dispose();
				picture = null;
			}

            imageData = null;
		}
	}
	
    public class Medical
    {
        public float    m_height;
        public float    m_weight;
        public string   m_cause_of_death;
        public List<Citation> m_cause_citList;
        public string   m_info;
        public List<Citation> m_info_citList;

        public Medical(float height, float weight, string cause, 
            List<Citation> citCause, string info, List<Citation> citInfo)
        {
            // Values are stored as given, with separate citation lists for the cause of death and
            // for the other medical information.
            m_height = height;
            m_weight = weight;
            m_cause_of_death = cause;
            m_info = info;
            m_cause_citList = citCause;
            m_info_citList = citInfo;
        }
    }

}
