/*
 * Decodes fixed-size little-endian records from byte arrays and converts between fact numbers and
 * field codes. Each record class wraps the given bytes in a BinaryReader and reads its fields in
 * declaration order, so the byte counts (17 for reference storage, 123 for a reference with its
 * name, 6 per field reference) must match the stored layout. CFACT maps a fact number plus a
 * FACT_TYPE to a FIELDCODE and back, and sorts facts into individual and marriage classes. It
 * finds fact labels by reading the label header, then reading the individual or marriage label
 * chain one fixed-length record at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FTM.Import.FTW
{
	public class FACTLABELHEADER
	{
		public ushort wSignature;
		public ushort wVer;
		public ushort wLength;

		/// <summary>
		/// Reads only 6 bytes at iOffset: signature, version and the record length that
		/// m_GetFactLabelNth uses as its stride.
		/// </summary>
		public FACTLABELHEADER(byte[] bytes, int iOffset)
		{
			MemoryStream ms = new MemoryStream(bytes, iOffset, 6);
			BinaryReader reader = new BinaryReader(ms);

			wSignature = reader.ReadUInt16();
			wVer = reader.ReadUInt16();
			wLength = reader.ReadUInt16();
		}
	}

	public class FACTLABEL
	{
		public ushort wSignature;
		public ushort wVer;
		public ushort wLength;
		public ushort fact;
		public int fcFieldCode;		// 32-bit: actually the base itself if an extended fact
		public ushort factMapLabel;
		public uint lineFieldLabel;
		public int bEditLabel;
		public int bUsed;
		public int bLDS;
		public int bShow;

		[ System.Runtime.InteropServices.MarshalAsAttribute(
			System.Runtime.InteropServices.UnmanagedType.ByValArray,
			SizeConst = 25
		) ]

		public byte[] bPad;

		public FACTLABEL()
		{
		}

		public FACTLABEL(byte[] bytes)
		{
			// Needs at least 59 bytes from index 0: eleven fixed fields take 34 bytes, followed by
			// 25 pad bytes.
			MemoryStream ms = new MemoryStream(bytes, 0, 59);
			BinaryReader reader = new BinaryReader(ms);

			wSignature = reader.ReadUInt16();
			wVer = reader.ReadUInt16();
			wLength = reader.ReadUInt16();
			fact = reader.ReadUInt16();
			fcFieldCode = reader.ReadInt32();
			factMapLabel = reader.ReadUInt16();
			lineFieldLabel = reader.ReadUInt32();
			bEditLabel = reader.ReadInt32();
			bUsed = reader.ReadInt32();
			bLDS = reader.ReadInt32();
			bShow = reader.ReadInt32();
			bPad = reader.ReadBytes(25);
		}
	}

	public class FACTREFSTORAGE
	{
		public DATE date;        // 8 bytes
		public uint line;		// 4 bytes
		public uint srcref;		// 4 bytes
		public byte bySubcode;	// 1 byte


		public FACTREFSTORAGE()
		{
			date = new DATE();
			line = 0;
			srcref = 0;
			bySubcode = 0;
		}

		public FACTREFSTORAGE(byte[] bytes)
		{
			MemoryStream ms = new MemoryStream(bytes);
			BinaryReader reader = new BinaryReader(ms);

			// The first 8 bytes go to DATE, then two 32-bit values and the subcode byte follow, 17
			// bytes in all.
			date = new DATE(reader.ReadBytes(8));

			line = reader.ReadUInt32();
			srcref = reader.ReadUInt32();
			bySubcode = reader.ReadByte();
		}
	}

	public class FACTREF
	{
		public FACTREFSTORAGE factrefstorage;
		public Name name;

		public FACTREF()
		{
			factrefstorage = new FACTREFSTORAGE();
			name = new Name();
		}

		public FACTREF(byte[] bytes)
		{
			MemoryStream ms = new MemoryStream(bytes);
			BinaryReader reader = new BinaryReader(ms);

			// The 17-byte storage block comes first, and the next 106 bytes hold the name.
			factrefstorage = new FACTREFSTORAGE(reader.ReadBytes(17));

			name = new Name(reader.ReadBytes(106));
		}
	}

	public class FIELDREF
	{
		public ushort fact;
		public uint chain;

		public FIELDREF(ushort factIn, uint chainIn)
		{
			fact = factIn;
			chain = chainIn;
		}

		public FIELDREF(byte[] bytes)
		{
			MemoryStream ms = new MemoryStream(bytes);
			BinaryReader reader = new BinaryReader(ms);

			fact = reader.ReadUInt16();
			chain = reader.ReadUInt32();
		}
	}

	public class FIELDREF_RECORD
	{
		public byte fieldversion;
		public byte byUnused;
		[ System.Runtime.InteropServices.MarshalAsAttribute(
			System.Runtime.InteropServices.UnmanagedType.ByValArray,
			SizeConst = 8
		) ]

		public FIELDREF[] fieldref;

		public FIELDREF_RECORD(byte[] bytes)
		{
			MemoryStream ms = new MemoryStream(bytes);
			BinaryReader reader = new BinaryReader(ms);

			fieldversion = reader.ReadByte();
			byUnused = reader.ReadByte();

			// After the two header bytes come exactly eight 6-byte entries, 50 bytes in all.
			fieldref = new FIELDREF[8];
			for ( int i = 0; i < 8; i++ )
				fieldref.SetValue(new FIELDREF(reader.ReadBytes(6)), i);
		}
	}

	public class CFACT
	{
		public static FIELDCODE m_MapFacttoFC(
			ushort	fact,
			FACT_TYPE	ftFactType
			)
		{
			// 65534 is the fact number paired with FIELDCODE_NONE, and m_MapFCtoFact returns it
			// for that code.
			if ( fact == 65534 )
			{
				return FIELDCODE.FIELDCODE_NONE;
			}

			// Static facts keep one code block per type, so the fact number is an offset from the
			// block start. Facts 15 to 18 use the NEW_INDNAME blocks shifted by 16, and facts 19
			// to 20 use the name codes shifted by 20.
			if ( fact < 15 )
			{
				// 0 - 14 are 'event'
				switch ( ftFactType )
				{
					case FACT_TYPE.FACT_LOC:
						return (FIELDCODE)(FIELDCODE.FACT0_LOC + fact);
					case FACT_TYPE.FACT_CITE:
						return (FIELDCODE)(FIELDCODE.FACT0_CITE + fact);
					default:
						return (FIELDCODE)(FIELDCODE.FACT0_DATE + fact);
				}
			}
			else if ( fact < 19 )
			{
				switch ( ftFactType )
				{
					case FACT_TYPE.FACT_LOC:
						return (FIELDCODE)(FIELDCODE.NEW_INDNAME_LOC + fact - 16);
					case FACT_TYPE.FACT_CITE:
						return (FIELDCODE)(FIELDCODE.NEW_INDNAME_CITE + fact - 16);
					default:
						return (FIELDCODE)(FIELDCODE.NEW_INDNAME_DATE + fact - 16);
				}
			}
			else if ( fact < 21 )
			{
				switch ( ftFactType )
				{
					case FACT_TYPE.FACT_LOC:
						return (FIELDCODE)(FIELDCODE.IND_NAME + fact - 20);
					case FACT_TYPE.FACT_CITE:
						return (FIELDCODE)(FIELDCODE.IND_NAME_SOURCE + fact - 20);
					default:
						return (FIELDCODE)(FIELDCODE.IND_NAME + fact - 20);
				}
			}
			else
			{
				// extended facts
				if ( (ftFactType == FACT_TYPE.FACT_BASE) || (ftFactType >= FACT_TYPE.FACT_EMPTY) )
				{
					// FACT_BASE and types from FACT_EMPTY upward have no slot of their own, so
					// they fold into the date slot.
					ftFactType = FACT_TYPE.FACT_DATE;
				}
				// Each extended fact owns six consecutive codes above 2048, one per type value.
				// Example: fact 2049 with a type of value 2 gives (1 * 6) + 2 + 2048 = 2056.
				return (FIELDCODE)((fact - 2048)
					* 6 + ftFactType + 2048);
			}
		}

		public static FACT_TYPE m_MapFCtoFactType(FIELDCODE fcFieldCode)
		{
			// Static codes outside every known block still report FACT_DATE, so callers always get
			// a usable type.
			if ( fcFieldCode == FIELDCODE.FIELDCODE_NONE )
			{
				return FACT_TYPE.FACT_DATE;         /* don't know what it is, just */
												   /* recognize it */
			}

			if ( ((ushort)fcFieldCode >= 0) && ((ushort)fcFieldCode <= 2047) )
			{	/* smaller than a special fact, 1..2047
				 *, is all static fact */

				if ( ((fcFieldCode >= FIELDCODE.FACT0_DATE) && (fcFieldCode <= FIELDCODE.FACT9_DATE))
				    || ((fcFieldCode >= FIELDCODE.NEW_INDNAME_DATE) && (fcFieldCode <= FIELDCODE.NEW_INDNAME_DATE1)) )
				{
					return FACT_TYPE.FACT_DATE;
				}
				else if ( ((fcFieldCode >= FIELDCODE.FACT0_LOC) && (fcFieldCode <= FIELDCODE.FACT9_LOC))
				         || ((fcFieldCode >= FIELDCODE.NEW_INDNAME_LOC) && (fcFieldCode <= FIELDCODE.NEW_INDNAME_LOC1))
				         || (fcFieldCode == FIELDCODE.IND_NAME) )
				{
					return FACT_TYPE.FACT_LOC;
				}
				else if ( ((fcFieldCode >= FIELDCODE.FACT0_CITE) && (fcFieldCode <= FIELDCODE.FACT9_CITE))
				         || ((fcFieldCode >= FIELDCODE.NEW_INDNAME_CITE) && (fcFieldCode <= FIELDCODE.NEW_INDNAME_CITE1))
				         || (fcFieldCode == FIELDCODE.IND_NAME_SOURCE) )
				{
					return FACT_TYPE.FACT_CITE;
				}
				else
				{
					return FACT_TYPE.FACT_DATE;     /* don't know what type it is, just
													 * recognize it */
				}
			}
			else
			{	/* extended fact */
				// The type is the position within the six-code group: 2056 gives (2056 - 2048) % 6
				// = 2.
				return (FACT_TYPE)(((ushort)fcFieldCode - 2048) % 6);
			}
		}

		public static ushort m_MapFCtoFact(FIELDCODE fcFieldCode)
		{
			if ( fcFieldCode == FIELDCODE.FIELDCODE_NONE )
			{
				return 65534;    /* don't know what it is, just recognize it */
			}

			if ( ((ushort)fcFieldCode >= 0) && ((ushort)fcFieldCode <= 2047) )
			{	/* smaller than a special fact, 1..2047
				 *, is all static fact */

				if ( (fcFieldCode == FIELDCODE.IND_NAME)
				    || (fcFieldCode == FIELDCODE.IND_NAME_SOURCE) )
				{
					// Both name codes collapse to fact 20, so the location versus source
					// distinction is lost here.
					return 20;
				}
				else if ( (fcFieldCode >= FIELDCODE.FACT0_DATE) && (fcFieldCode <= FIELDCODE.FACT9_DATE) )
				{
					return (ushort)(fcFieldCode - FIELDCODE.FACT0_DATE);
				}
				else if ( (fcFieldCode >= FIELDCODE.FACT0_LOC) && (fcFieldCode <= FIELDCODE.FACT9_LOC) )
				{
					return (ushort)(fcFieldCode - FIELDCODE.FACT0_LOC);
				}
				else if ( (fcFieldCode >= FIELDCODE.FACT0_CITE) && (fcFieldCode <= FIELDCODE.FACT9_CITE) )
				{
					return (ushort)(fcFieldCode - FIELDCODE.FACT0_CITE);
				}
				else if ( (fcFieldCode >= FIELDCODE.NEW_INDNAME_DATE) && (fcFieldCode <= FIELDCODE.NEW_INDNAME_DATE1) )
				{
					return (ushort)(fcFieldCode - FIELDCODE.NEW_INDNAME_DATE + 16);
				}
				else if ( (fcFieldCode >= FIELDCODE.NEW_INDNAME_LOC) && (fcFieldCode <= FIELDCODE.NEW_INDNAME_LOC1) )
				{
					return (ushort)(fcFieldCode - FIELDCODE.NEW_INDNAME_LOC + 16);
				}
				else if ( (fcFieldCode >= FIELDCODE.NEW_INDNAME_CITE) && (fcFieldCode <= FIELDCODE.NEW_INDNAME_CITE1) )
				{
					return (ushort)(fcFieldCode - FIELDCODE.NEW_INDNAME_CITE + 16);
				}
				else
				{
					// 65535 marks a static code with no fact number; m_GetFactLabelNth uses the
					// same value to mean no label.
					return 65535;  // not externalized fact
				}
			}
			else
			{	// extended fact
				// Subtracting the type first makes the division exact: 2056 gives (2056 - 2 -
				// 2048) / 6 + 2048 = 2049, which undoes m_MapFacttoFC.
				return (ushort)(((int)fcFieldCode - (int)m_MapFCtoFactType(fcFieldCode) - 2048) / 6 + 2048);
			}
		}

		public static LABELHEADER m_GetLabelHeader(Db db)
		{
			// The header sits in the auxiliary record of the database's fact-label chain, and
			// every label lookup below reads it again.
			return db.GetAuxRecord(db.chnFactLabels).lblheader;
		}

		public static bool m_IsExtFactFC(FIELDCODE fcFieldCode)
		{
			return (ushort)fcFieldCode > 2047;
		}

		public static bool m_IsExtFactFact(ushort fact)
		{
			return (fact >= 21);
		}

		/// <summary>
		/// The header's next-label counter serves as the label count for the class, and
		/// m_CreateFactLabelDic uses it as its loop bound.
		/// </summary>
		public static ushort m_GetNumFactCode(Db db, FACT_CLASS clIndMrg)
		{
			LABELHEADER labelheader = m_GetLabelHeader(db);

			if ( clIndMrg == FACT_CLASS.CLASS_MRG )
			{
				return labelheader.liMrgLabelNext;
			}
			return labelheader.liIndLabelNext;
		}

		public static FACT_CLASS m_GetFactClass(ushort fact)
		{
			// Extended facts fall into fixed ranges: 2048-3071 are individual, 3072-3583 are
			// marriage, and 4096-4127 are the marriage facts CMRGFACT combines with a subcode. Any
			// other number from 21 up is an error.
			if ( m_IsExtFactFact(fact) )
			{
				if ( (fact >= 2048) && (fact <= 3071) )
					return FACT_CLASS.CLASS_IND;
				else
					if ( (fact >= 3072) && (fact <= 3583) )
						return FACT_CLASS.CLASS_MRG;
					else
						if ( (fact >= 4096)
						    && (fact < 4128) )
							return FACT_CLASS.CLASS_MRG;
						else
							return FACT_CLASS.CLASS_ERROR;
			}
			else
			{
				// Static numbers: 0-14 are individual events, 15-18 are marriage facts, and 19-20
				// are individual facts.
				if ( fact < 15 )
				{
					return FACT_CLASS.CLASS_IND;
				}

				if ( fact < 19 )
				{
					return FACT_CLASS.CLASS_MRG;
				}

				if ( fact < 21 )
				{
					return FACT_CLASS.CLASS_IND;
				}

				return FACT_CLASS.CLASS_ERROR;
			}
		}

		public static FACTLABEL m_GetFactLabelNth(Db db, ushort iIdx, FACT_CLASS clIndMrg)
		{
			uint chn = 0;

			// Any class other than CLASS_IND, including CLASS_ERROR, reads the marriage chain.
			if ( clIndMrg == FACT_CLASS.CLASS_IND )
			{
				chn = m_GetLabelHeader(db).acIndLabels;
			}
			else
			{
				chn = m_GetLabelHeader(db).acMrgLabels;
			}

			FACTLABEL labelOut = new FACTLABEL();
			// Fact 65535 in the returned label tells callers that the index could not be read.
			labelOut.fact = 65535;

			if ( chn == 0 )
			{
				return labelOut;
			}

			AltChain chnHandle = new AltChain(db, chn);
			uint dwDataSize = chnHandle.SizeOf;
			if ( dwDataSize < 6 )
			{
				return labelOut;
			}

			byte[] pData = new byte[dwDataSize];
			// The 6-byte header is read first because its wLength is the record stride. Example:
			// with wLength 59 and iIdx 2, the chain must hold at least 177 bytes and the record
			// starts at 118.
			chnHandle.Read(db, pData, 0, 6);
			FACTLABELHEADER label = new FACTLABELHEADER(pData, 0);

			/* make sure we have the info to return to the caller */
			if ( ((iIdx + 1) * label.wLength) <= dwDataSize )
			{
				/* OK, read it */
				chnHandle.Read(db, pData, (uint)iIdx * label.wLength, label.wLength);

				/* OK, have it, copy it over */
				labelOut = new FACTLABEL(pData);
			}
			// When any check fails, labelOut still carries the 65535 sentinel set above.
			return labelOut;
		}

		public static String m_GetFactLabel(Db db, ushort fact)
		{
			FACT_CLASS classIndMrg = FACT_CLASS.CLASS_IND;
			FACTLABEL labelTmp = new FACTLABEL();

			// The class picks which chain is searched, so a fact is only found among labels of its
			// own class.
			classIndMrg = m_GetFactClass(fact);

			labelTmp.fact = 0;
			ushort i = 0;
			// Walks indices upward from 0 until the sentinel comes back, so the cost grows with
			// the label's position in the chain.
			while ( labelTmp.fact != 65535 )
			{
				labelTmp = CFACT.m_GetFactLabelNth(db, i, classIndMrg);

				if ( labelTmp.fact == 65535 )
				{
					break;
				}

				/* This is the label for the chose fact, continue */
				if ( labelTmp.fact == fact )
				{
					// Label text is stored as a database line and is decoded with the FACT_LABEL
					// field code.
					return db.DBLineToStr(labelTmp.lineFieldLabel,
						FIELDCODE.FACT_LABEL);
				}

				i++;
			}

			// No label of this class carries the fact.
			return string.Empty;
		}

		public static void m_CreateFactLabelDic(FACT_CLASS factClass, Db db, Dictionary<FIELDCODE, string> alFactLabels)
		{
			// The count is fetched on every pass, which reads the label header again each time.
			for ( ushort i = 0; i < CFACT.m_GetNumFactCode(db, factClass); i++ )
			{
				FACTLABEL labelTmp = CFACT.m_GetFactLabelNth(db, i, factClass);

				String labelString = db.DBLineToStr(labelTmp.lineFieldLabel, FIELDCODE.FACT_LABEL);

				// Keys are the labels' field codes, and Dictionary.Add throws if a key repeats or
				// is already in alFactLabels. An index the chain cannot supply yields the sentinel
				// label, whose field code and line are 0.
				alFactLabels.Add((FIELDCODE)labelTmp.fcFieldCode, labelString);
			}
		}
	}
}
