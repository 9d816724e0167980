/*
 * Reads fixed-size little-endian records (fact label headers, fact labels, fact references and
 * field references) from byte buffers with BinaryReader, and converts between 16-bit fact numbers,
 * fact types and field codes. CFACT finds a label chain through the aux record's label header,
 * reads its first six bytes to learn the record length, and then reads the Nth label record.
 * m_GetFactLabel scans those records until it gets the 65535 marker, and m_CreateFactLabelDic
 * fills a dictionary from them. Facts below 21 fall into fixed ranges, while higher facts use an
 * arithmetic encoding of six field codes per fact from 2048 upward. CMRGFACT converts marriage
 * facts plus a subcode to mapped fact numbers based at 4096 and 4112, and back.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Generic;

namespace TaldaTor.FTM.Import.FTW
{
    [StructLayout(LayoutKind.Explicit, Size = 6, CharSet = CharSet.Ansi)]
    public class FACTLABELHEADER
    {
        [FieldOffset(0)]
        public UInt16 wSignature;
        [FieldOffset(2)]
        public UInt16 wVer;
        [FieldOffset(4)]
        public UInt16 wLength;

        /// <summary>
        /// Reads exactly six bytes starting at iOffset; the MemoryStream constructor throws if
        /// fewer than six bytes remain in the array after iOffset.
        /// </summary>
        public FACTLABELHEADER(Byte[] bytes, int iOffset)
        {
            MemoryStream memStrm = new MemoryStream(bytes, iOffset, 6);
            BinaryReader br = new BinaryReader(memStrm);
            wSignature = br.ReadUInt16();
            wVer = br.ReadUInt16();
            wLength = br.ReadUInt16();
        }
    };

    /// <summary>
    /// The fields take 34 bytes and bPad takes 25, which adds up to the declared size of 59, the
    /// number of bytes the byte constructor consumes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 59, CharSet = CharSet.Ansi)]
    public class FACTLABEL
    {
        public UInt16 wSignature;
        public UInt16 wVer;
        public UInt16 wLength;
        /// <summary>
        /// A fact of 65535 marks "no label" and is what m_GetFactLabelNth returns when the chain or
        /// index is out of range.
        /// </summary>
        public UInt16 fact;
        public Int32 fcFieldCode;
        public UInt16 factMapLabel;
        /// <summary>
        /// This is the line handed to db.DBLineToStr with FIELDCODE.FACT_LABEL to get the label
        /// text.
        /// </summary>
        public UInt32 lineFieldLabel;
        public Int32 bEditLabel;
        public Int32 bUsed;
        public Int32 bLDS;
        public Int32 bShow;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        public byte[] bPad;

        public FACTLABEL()
        {
        }

        /// <summary>
        /// Always parses from offset 0 of the array, so the caller must place the record at the
        /// start of the buffer, and the buffer needs at least 59 bytes or the stream constructor
        /// throws.
        /// </summary>
        public FACTLABEL(Byte[] bytes)
        {
            MemoryStream memStrm = new MemoryStream(bytes, 0, 59);
            BinaryReader br = new BinaryReader(memStrm);

            wSignature = br.ReadUInt16();
            wVer = br.ReadUInt16();
            wLength = br.ReadUInt16();
            fact = br.ReadUInt16();
            fcFieldCode = br.ReadInt32();
            factMapLabel = br.ReadUInt16();
            lineFieldLabel = br.ReadUInt32();
            bEditLabel = br.ReadInt32();
            bUsed = br.ReadInt32();
            bLDS = br.ReadInt32();
            bShow = br.ReadInt32();
            bPad = br.ReadBytes(25);
        }
    };

    /// <summary>
    /// The record is 8 bytes of DATE plus two 4-byte values and one subcode byte, for 17 bytes in
    /// all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 17, CharSet = CharSet.Ansi)]
    public class FACTREFSTORAGE
    {
        public DATE date;
        public UInt32 line;
        public UInt32 srcref;
        public byte bySubcode;

        public FACTREFSTORAGE()
        {
            date = new DATE();
            line = 0;
            srcref = 0;
            bySubcode = 0;
        }
        /// <summary>
        /// Reads from the start of the array and ignores bytes after the 17th; if the array runs
        /// out, BinaryReader throws EndOfStreamException on the integer reads.
        /// </summary>
        public FACTREFSTORAGE(Byte[] bytes)
        {
            MemoryStream memStrm = new MemoryStream(bytes);
            BinaryReader br = new BinaryReader(memStrm);
            date = new DATE((br.ReadBytes(8)));
            line = br.ReadUInt32();
            srcref = br.ReadUInt32();
            // Together with a marriage fact, this subcode is what CMRGFACT combines into a mapped
            // fact number.
            bySubcode = br.ReadByte();
        }
    };

    /// <summary>
    /// A 17-byte FACTREFSTORAGE followed by a 106-byte Name, giving the declared 123 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 123, CharSet = CharSet.Ansi )]
    public class FACTREF
    {
        public FACTREFSTORAGE factrefstorage;
        public Name name;

        public FACTREF()
        {
            factrefstorage = new FACTREFSTORAGE();
            name = new Name();
        }
        public FACTREF(Byte[] bytes)
        {
            MemoryStream memStrm = new MemoryStream(bytes);
            BinaryReader br = new BinaryReader(memStrm);
            // The slices are taken in order from one reader, so the Name always starts at byte 17.
            factrefstorage = new FACTREFSTORAGE((br.ReadBytes(17)));
            name = new Name((br.ReadBytes(106)));
        }
    };

    /// <summary>
    /// A 2-byte fact number followed by a 4-byte chain, 6 bytes in total.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,Size = 6,CharSet = CharSet.Ansi )]
    public class FIELDREF
    {
        public UInt16 fact;
        public UInt32 chain;

        public FIELDREF(UInt16 factIn,UInt32 chainIn)
        {
            fact = factIn;
            chain = chainIn;
        }

        public FIELDREF(Byte [] bytes)
        {
            MemoryStream memStrm = new MemoryStream(bytes);
            BinaryReader br = new BinaryReader(memStrm);
            fact = br.ReadUInt16();
            chain = br.ReadUInt32();
        }
    };

    /// <summary>
    /// Two single bytes followed by eight 6-byte FIELDREF entries make up the declared 50 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 50, CharSet = CharSet.Ansi)]
    public class FIELDREF_RECORD
    {
        public byte fieldversion;
        public byte byUnused;  // NOT USED
        [MarshalAs(UnmanagedType.ByValArray,SizeConst = 8)]
        public FIELDREF [] fieldref;

        public FIELDREF_RECORD(Byte[] bytes)
        {
            MemoryStream memStrm = new MemoryStream(bytes);
            BinaryReader br = new BinaryReader(memStrm);
            fieldversion = br.ReadByte();
            byUnused = br.ReadByte();
            fieldref = new FIELDREF[8];
            // Each pass hands the next 6-byte slice to FIELDREF, so entry i comes from bytes 2 +
            // 6*i through 7 + 6*i.
            for (int i = 0; i < 8; i++)
            {
                fieldref.SetValue(new FIELDREF(br.ReadBytes(6)), i);
            }
        }
    };

    public class CFACT
    {
        /// <summary>
        /// Turns a fact number and fact type into a field code. For example, fact 3 with FACT_LOC
        /// gives IND_BIRTH_LOCATION + 3, and fact 16 with FACT_CITE gives MRG_MARR_SOURCE. Any type
        /// other than LOC or CITE falls to the date case through the default label.
        /// </summary>
        static public FIELDCODE m_MapFacttoFC(UInt16 fact, FACT_TYPE ftFactType)
        {
            FIELDCODE fcFieldCode = FIELDCODE.FIELDCODE_NONE;

            // 65534 is the value m_MapFCtoFact returns for FIELDCODE_NONE, so the two methods
            // round-trip the empty case.
            if (fact == 65534)
            {
                return (FIELDCODE.FIELDCODE_NONE);
            }

            if (fact < 15)    /* 0 - 14 */
            {
                switch (ftFactType)
                {
                    case FACT_TYPE.FACT_DATE:
                    default:
                        fcFieldCode = FIELDCODE.IND_BIRTH_DATE + fact;
                        break;
                    case FACT_TYPE.FACT_LOC:
                        fcFieldCode = FIELDCODE.IND_BIRTH_LOCATION + fact;
                        break;
                    case FACT_TYPE.FACT_CITE:
                        fcFieldCode = FIELDCODE.IND_BIRTH_SOURCE + fact;
                        break;
                }
            }
            else if (fact < 19)
            {
                switch (ftFactType)
                {
                    case FACT_TYPE.FACT_DATE:
                    default:
                        fcFieldCode = FIELDCODE.MRG_MARR_DATE + (fact - 16);
                        break;
                    case FACT_TYPE.FACT_LOC:
                        fcFieldCode = FIELDCODE.MRG_MARR_LOCATION + (fact - 16);
                        break;
                    case FACT_TYPE.FACT_CITE:
                        fcFieldCode = FIELDCODE.MRG_MARR_SOURCE + (fact - 16);
                        break;
                }
            }
            else if(fact < 21)
            {
                switch (ftFactType)
                {
                    case FACT_TYPE.FACT_DATE:
                    default:
                        // The date and location types both give IND_NAME for fact 20; only the
                        // citation type gets a separate code.
                        fcFieldCode = FIELDCODE.IND_NAME + (fact - 20);
                        break;
                    case FACT_TYPE.FACT_LOC:
                        fcFieldCode = FIELDCODE.IND_NAME + (fact - 20);
                        break;
                    case FACT_TYPE.FACT_CITE:
                        fcFieldCode = FIELDCODE.IND_NAME_SOURCE + (fact - 20);
                        break;
                }
            }
            else
            {
                // The base type and any value of 65534 or more are treated as the date type before
                // encoding.
                if (FACT_TYPE.FACT_BASE == ftFactType || (int)ftFactType >= 65534)
                {
                    ftFactType = FACT_TYPE.FACT_DATE;
                }
                // Extended facts reserve six consecutive codes each, starting from 2048. For
                // example, fact 2050 gives 2*6 + 2048 = 2060, plus the integer value of the type.
                fcFieldCode = (FIELDCODE)(((fact - 2048) * 6) +
                            (int)ftFactType + 2048);
            }
            return (fcFieldCode);
        }

        // mapping from FIELDCODE to FACT_TYPE 
        static public FACT_TYPE m_MapFCtoFactType(FIELDCODE fcFieldCode)
        {
            // Codes from 0 to 2047 are system codes and are classified by their enum ranges. A
            // system code that matches no listed range is reported as FACT_DATE.
            if (FIELDCODE.FIELDCODE_NONE == fcFieldCode) { return (FACT_TYPE.FACT_DATE); }

            if ((UInt16)fcFieldCode >= 0 && (UInt16)fcFieldCode <= 2047)
            {
                if ((fcFieldCode >= FIELDCODE.IND_BIRTH_DATE && fcFieldCode <= FIELDCODE.IND_EVENT_2_DATE) 
                        || ( fcFieldCode >= FIELDCODE.MRG_MARR_DATE && fcFieldCode <= FIELDCODE.MRG_MARR_DATE2))
                {
                    return (FACT_TYPE.FACT_DATE);
                }
                else if ((fcFieldCode >= FIELDCODE.IND_BIRTH_LOCATION && fcFieldCode <= FIELDCODE.IND_EVENT_2_LOCATION)
                       || (fcFieldCode >= FIELDCODE.MRG_MARR_LOCATION && fcFieldCode <= FIELDCODE.MRG_MARR_LOCATION2)
                        || fcFieldCode == FIELDCODE.IND_NAME )
                {
                    return (FACT_TYPE.FACT_LOC);
                }
                else if ((fcFieldCode >= FIELDCODE.IND_BIRTH_SOURCE && fcFieldCode <= FIELDCODE.IND_EVENT_2_SOURCE)
                          || (fcFieldCode >= FIELDCODE.MRG_MARR_SOURCE && fcFieldCode <= FIELDCODE.MRG_MARR_SOURCE2)
                            || fcFieldCode == FIELDCODE.IND_NAME_SOURCE )
                {
                    return (FACT_TYPE.FACT_CITE);
                }
                return (FACT_TYPE.FACT_DATE);
            }
            // This undoes the extended encoding by taking the remainder; for code 2063, (2063 -
            // 2048) % 6 = 3.
            return ((FACT_TYPE )(((UInt16)fcFieldCode - 2048) % 6));
        }

        // mapping from FIELDCODE to FACT
        static public UInt16 m_MapFCtoFact(FIELDCODE fcFieldCode)
        {
            // 65534 feeds back into m_MapFacttoFC as FIELDCODE_NONE.
            if (FIELDCODE.FIELDCODE_NONE == fcFieldCode) { return (65534); }

            if ((UInt16)fcFieldCode >= 0 && (UInt16)fcFieldCode <= 2047)
            {
                // Both name codes map to fact 20, the one fact number that m_MapFacttoFC turns
                // into name codes.
                if (fcFieldCode == FIELDCODE.IND_NAME || fcFieldCode == FIELDCODE.IND_NAME_SOURCE)
                {
                    return(20);
                }

                if (fcFieldCode >= FIELDCODE.IND_BIRTH_DATE && fcFieldCode <= FIELDCODE.IND_EVENT_2_DATE)
                {
                    return ((UInt16)(fcFieldCode - FIELDCODE.IND_BIRTH_DATE));
                }
                else if (fcFieldCode >= FIELDCODE.IND_BIRTH_LOCATION && fcFieldCode <= FIELDCODE.IND_EVENT_2_LOCATION)
                {
                    return ((UInt16)(fcFieldCode - FIELDCODE.IND_BIRTH_LOCATION));
                }
                else if (fcFieldCode >= FIELDCODE.IND_BIRTH_SOURCE && fcFieldCode <= FIELDCODE.IND_EVENT_2_SOURCE)
                {
                    return ((UInt16)(fcFieldCode - FIELDCODE.IND_BIRTH_SOURCE));
                }
                else if (fcFieldCode >= FIELDCODE.MRG_MARR_DATE && fcFieldCode <= FIELDCODE.MRG_MARR_DATE2)
                {
                    // The marriage ranges are offset by 16, which puts MRG_MARR_DATE at fact 16,
                    // matching the marriage branch of m_MapFacttoFC.
                    return ((UInt16)(fcFieldCode - FIELDCODE.MRG_MARR_DATE + 16));
                }
                else if (fcFieldCode >= FIELDCODE.MRG_MARR_LOCATION && fcFieldCode <= FIELDCODE.MRG_MARR_LOCATION2)
                {
                    return ((UInt16)(fcFieldCode - FIELDCODE.MRG_MARR_LOCATION + 16));
                }
                else if (fcFieldCode >= FIELDCODE.MRG_MARR_SOURCE && fcFieldCode <= FIELDCODE.MRG_MARR_SOURCE2)
                {
                    return ((UInt16)(fcFieldCode - FIELDCODE.MRG_MARR_SOURCE + 16));
                }
                else
                {
                    // A system code outside every listed range yields 65535, the same value used
                    // as the end marker for labels.
                    return (65535);
                }
            }
            else
            {
                // Subtracts the type, then divides by six. For code 2063 the type is 3, so (2063 -
                // 3 - 2048) / 6 + 2048 = 2050, which inverts the 2060 + type example above.
                return ((UInt16)(((int)fcFieldCode - (int)m_MapFCtoFactType(fcFieldCode) - 2048) / 
                    6 + 2048));
            }
        }

        // Fetch AuxRecord header file
        static public LABELHEADER m_GetLabelHeader(Db db)
        {
            // Fetches the aux record again on every call, so loops that call this once per index
            // re-read the header on each pass.
            AuxRecord aux = db.GetAuxRecord(db.chnFactLabels);
            return aux.lblheader;
        }

        // returns true if it's 'Extended' fact code, else System fact code
        static public bool m_IsExtFactFC(FIELDCODE fcFieldCode)
        {
            // Field codes above 2047 use the six-per-fact extended encoding.
            return (UInt16)fcFieldCode > 2047;
        }

        // returns true if it's 'Extended' event fact code, else System event fact code
        static public bool m_IsExtFactFact(UInt16 fact)
        {
            // Any fact of 21 or more counts as extended, but m_GetFactClass only assigns a class
            // to extended facts inside its listed ranges.
            return fact >= 21;
        }

        // Fetch the number of IND and MRG Fact codes.
        static public UInt16 m_GetNumFactCode(Db db, FACT_CLASS clIndMrg)
        {
            LABELHEADER tmpLabelHeader = m_GetLabelHeader(db);
            // Only CLASS_MRG selects the marriage count; every other class, including CLASS_ERROR,
            // gets the individual count.
            if (clIndMrg == FACT_CLASS.CLASS_MRG)
            {
                return tmpLabelHeader.liMrgLabelNext;
            }
            return tmpLabelHeader.liIndLabelNext;
        }
        // Classify a fact by event or fact
        static public FACT_CLASS m_GetFactClass(UInt16 fact)
        {
            // Extended facts from 2048 to 3071 are individual, 3072 to 3583 are marriage, and 4096
            // to 4127 cover the mapped marriage facts from CMRGFACT (4112 plus subcodes up to 15).
            // Facts below 21 split into 0 to 14 individual, 15 to 18 marriage and 19 to 20
            // individual.
            if (m_IsExtFactFact(fact))
            {
                if (fact >= 2048 && fact <= 3071)
                {
                    return FACT_CLASS.CLASS_IND;
                }
                else if (fact >= 3072 && fact <= 3583)
                {
                    return FACT_CLASS.CLASS_MRG;
                }
                else if (fact >= 4096 && fact < 4128)
                {
                    return FACT_CLASS.CLASS_MRG;
                }
            }
            else
            {
                if (fact < 15)
                {
                    return FACT_CLASS.CLASS_IND;
                }
                else if (fact < 19)
                {
                    return FACT_CLASS.CLASS_MRG;
                }
                else if (fact < 21)
                {
                    return FACT_CLASS.CLASS_IND;
                }
            }
            return FACT_CLASS.CLASS_ERROR;
        }

        static public FACTLABEL m_GetFactLabelNth(Db db, UInt16 iIdx, FACT_CLASS clIndMrg)
        {
            UInt32 chnFactLabels;
            UInt32 uSize;
            FACTLABEL fltLabelIn = new FACTLABEL();
            LABELHEADER tmpLabelHeader = m_GetLabelHeader(db);

            // The 65535 marker is what the caller receives whenever the label can't be read.
            fltLabelIn.fact = 65535;

            // Any class other than CLASS_IND, including CLASS_ERROR, reads the marriage label
            // chain.
            if (clIndMrg == FACT_CLASS.CLASS_IND)
            {
                chnFactLabels = (uint)tmpLabelHeader.acIndLabels;
            }
            else
            {
                chnFactLabels = (uint)tmpLabelHeader.acMrgLabels;
            }
            // A chain number of 0 means there is no label chain for this class.
            if (chnFactLabels == 0)
            {
                return fltLabelIn;
            }

            AltChain acLabel = new AltChain(db, chnFactLabels);
            uSize = acLabel.SizeOf;
            // The six-byte header must be readable before the record length is known.
            if (uSize < 6)  // need at least six bytes
            {
                return fltLabelIn;
            }

            byte[] buf = new byte[uSize];
            acLabel.Read(db, buf, 0, 6);

            // The header is read from offset 0, so record 0 begins with these same three fields.
            FACTLABELHEADER fltLabelInHeader = new FACTLABELHEADER(buf, 0);

            // Bounds check on the whole record. For example, with wLength 59 and uSize 177, index
            // 2 passes because 3*59 = 177, while index 3 fails and returns the marker. The UInt16
            // operands are promoted to int, so the product can't wrap.
            if ((iIdx + 1) * fltLabelInHeader.wLength <= uSize)
            {
                acLabel.Read(db, buf, (UInt32)iIdx * fltLabelInHeader.wLength, fltLabelInHeader.wLength);
                // FACTLABEL always parses from the start of buf, whatever offset was read from the
                // chain.
                fltLabelIn = new FACTLABEL(buf);
            }
            return fltLabelIn;
        }

        // Get label string for a given fact code
        static public string m_GetFactLabel(Db db, UInt16 fact)
        {
            UInt16 uLabelIdx;
            FACT_CLASS clIndMrg;
            FACTLABEL fltLabelIn = new FACTLABEL();

            // The fact's class picks which chain is scanned, so a fact is only found among labels
            // of its own class.
            clIndMrg = m_GetFactClass(fact);

            fltLabelIn.fact = 0;
            uLabelIdx = 0;
            // Indices are tried from 0 upward until m_GetFactLabelNth returns the marker, which
            // happens once the index runs past the chain.
            while (fltLabelIn.fact != 65535)
            {
                fltLabelIn = m_GetFactLabelNth(db, uLabelIdx, clIndMrg);
                if (fltLabelIn.fact == 65535)
                {
                    break;
                }
                if (fltLabelIn.fact == fact)
                {
                    return (db.DBLineToStr(fltLabelIn.lineFieldLabel, FIELDCODE.FACT_LABEL));
                }
                uLabelIdx++;
            }
            // An empty string means no label in the chain carries this fact number.
            return (string.Empty);
        }

        static public void m_CreateFactLabelDic(FACT_CLASS factClass, Db db, Dictionary<FIELDCODE, string> alFactLabels)
        {
            FACTLABEL fltLabelIn;

            // The upper bound comes from the header's next-label count for the class, and it is
            // fetched again on each pass of the loop.
            for (UInt16 uLabelIdx = 0; uLabelIdx < m_GetNumFactCode(db, factClass); uLabelIdx++)
            {
                fltLabelIn = m_GetFactLabelNth(db, uLabelIdx, factClass);
                // FACT_LABEL is passed here, as in m_GetFactLabel.
                string label = db.DBLineToStr(fltLabelIn.lineFieldLabel, FIELDCODE.FACT_LABEL);
                // Dictionary.Add throws ArgumentException if two labels share a field code, or if
                // the dictionary already holds that code from an earlier call.
                alFactLabels.Add((FIELDCODE)fltLabelIn.fcFieldCode, label);
            }
        }
    };

    /// <summary>
    /// Pairs a marriage fact number with the base of its mapped range; a mapped fact is the base
    /// plus a subcode.
    /// </summary>
    public class FACTMAP
    {
        public UInt16 fact;
        public UInt16 factMapBase;

        public FACTMAP(UInt16 factIn, UInt16 factMapBaseIn)
        {
            fact = factIn;
            factMapBase = factMapBaseIn;
        }
    };

    public class CMRGFACT
    {
        /// <summary>
        /// Fact 16 maps from 4096 and fact 17 from 4112, giving each fact 16 subcode slots before
        /// the next base. Both lookups below loop over exactly these two entries.
        /// </summary>
        public static FACTMAP[] factsMapped = 
        { 
            new FACTMAP(16, 4096),   // MRG_MARR 
            new FACTMAP(17, 4112)
        };

        #region Static Member Functions

        /// <summary>
        /// For example, fact 17 with subcode 3 gives 4112 + 3 = 4115. Facts not in the table are
        /// returned unchanged, and their subcode is dropped.
        /// </summary>
        public static UInt16 m_MapFactSubtoFact(UInt16 fact, byte bSubcode)
        {
            // convert mapped merged fact
            // we need to point to the original fact, with the subcode determining how
            // the new fact is interpreted
            for (UInt16 uFactMapIdx = 0; uFactMapIdx < 2; uFactMapIdx++)
            {
                if (factsMapped[uFactMapIdx].fact == fact)
                {
                    return (UInt16)(factsMapped[uFactMapIdx].factMapBase + bSubcode);
                }
            }
            return fact;
        }

        public static UInt16 m_MapFacttoFactSub(UInt16 factMap, ref byte bSubcode)
        {
            // Scans from the highest base down, so 4115 matches 4112 first and returns fact 17
            // with subcode 3. A value below 4096 matches nothing.
            for (UInt16 factsMappedIdx = 2; factsMappedIdx > 0; factsMappedIdx--)
            {
                if (factsMapped[factsMappedIdx - 1].factMapBase <= factMap)
                {
                    bSubcode = (byte)(factMap - factsMapped[factsMappedIdx - 1].factMapBase);
                    factMap = factsMapped[factsMappedIdx - 1].fact;
                    return factMap;
                }
            }
            // Unmapped values come back unchanged with subcode 0.
            bSubcode = 0;
            return factMap;
        }

        #endregion Static Member Functions
    };

}
