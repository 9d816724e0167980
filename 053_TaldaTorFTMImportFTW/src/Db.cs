/*
 * Parses the fixed header of a database from the GENERAL.DB bytes, then answers lookups against
 * the aux record stream in AUXfileobj and the source B-tree in SRCfileobj. Most reads go through
 * DBChainRead or DBChainLength, which follow linked 64-byte aux records holding 50 payload bytes
 * each. Lines, fact references, field references and attachment lists are all decoded from those
 * payloads. Source lookups map a 0-based index to a record number with DBSourceGetOrder, then
 * build a Source from that record's line. uInternal, read early in the header, decides which
 * header fields exist and which sizes apply.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using TaldaTor.FTM.Import.FTW.CompoundFile.Storage;

#endregion

namespace TaldaTor.FTM.Import.FTW
{
    public class Db
    {
        public uint ulSpare; // FTW : UINT32
        public ushort uMajor; // FTW : ushort 
        public ushort uMinor; // FTW : ushort 
        /// <summary>
        /// Internal format number. The IsFTWVersion checks and DBSrcCitationSize branch on it, and
        /// the byte constructor reads the last five header fields only when it is above 28.
        /// </summary>
        public ushort uInternal; // FTW : ushort 
        public ushort uSpare; // FTW : ushort 
        /// <summary>
        /// The byte constructor reads 600 bytes into this field.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 300)] public byte[] wzCopyright; // FTW : WCHAR[] 
        public ushort bUnicode; // FTW : BOOL16 
        public ushort bByteFlip; // FTW : BOOL16 
        /// <summary>
        /// With indInUse and indHeadFree, this is the only part of the header that SaveDB writes
        /// back.
        /// </summary>
        public uint indTotalCount; // FTW : UINT32 
        public uint indInUse; // FTW : UINT32 
        public uint indHeadFree; // FTW : UINT32 
        public uint auxTotalCount; // FTW : UINT32 
        public uint auxInUse; // FTW : UINT32 
        public uint auxHeadFree; // FTW : UINT32 
        public BTRHEADER bthNameIndex; // FTW : BTR-HEADER 
        public BTRHEADER bthBirthIndex; // FTW : BTR-HEADER 
        /// <summary>
        /// Not filled by the byte constructor, which skips 3248 bytes after the birth index header.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
        public NAMEFASTFIND[] nffNameFstFnd; // FTW : NAME-FASTFIND [28] 
        public FILEID fidFileIdNext; // FTW : FILE-ID 
        public FILEID fidFileIdPreAllocated; // FTW : FILE-ID 
        public FILEID fidFileIdNextAtCommit; // FTW : FILE-ID 
        public ushort uChunksAvailable; // FTW : UINT16 
        public uint ulTakenFromFreeOld; // FTW : UINT32 
        public uint fidlistFreeOld; // FTW : UINT32 
        public uint fidlistFreeNew; // FTW : UINT32 
        public ushort uClosedImproperlyAndOpened; // FTW : ushort 
        public ushort uInteralOriginal; // FTW : ushort 
        public uint attchClipboard; // FTW : DB ATTACHMENT-CHAIN ? : UINT32 
        public uint attchDelete; // FTW : DB ATTACHMENT-CHAIN ? : UINT32 
        public uint auxLibraries; // FTW : UINT32
        public uint auxSavedViewGroups; // FTW : UINT32
        public uint chnIndGroupInfo; // FTW : CHAIN 
        public uint ulIndCount; // FTW : UINT32 
        /// <summary>
        /// B-tree header of the source index. DBSourceGetOrder uses its root, first and final leaf,
        /// level count and biEntries.
        /// </summary>
        public BTRHEADER bthSourceIndex; // FTW : BTR - HEADER 
        /// <summary>
        /// Holds the leaf (btsLeaf) and slot (uOffset) left by the last DBSourceGetOrder call, and
        /// in biExternal the index that call resolved.
        /// </summary>
        public BTICACHE btiSourceCache; // FTW : BTI - CACHE ? BTR - LEAF-CACHE(FTM 2006 only)
        public uint dwDeletedSources; // FTW : UINT32 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] byUIInfoPerm; // FTW : BYTE[512] ; UIINFO strucure
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 392)]
        public byte[] byStyleInfoPerm; // FTW : BYTE[392] ; STYLEINFO structure 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] byStyleInfoRevert; // FTW : BYTE[6] ; STYLEINFO structure
        public ushort wHoldEmpty; // FTW : UINT16 
        public uint stStyleInfoSave; // FTW : DB STYLE - INFO ? : UINT32 
        public uint chainToDoItems; // FTW : DB CITATION-CHAIN ? : UINT32 
        public uint chnFactLabels; // FTW : CHAIN 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1746)]
        public byte[] byEmptySpace; // FTW : BYTE[1746] 
        /// <summary>
        /// The byte constructor does not read this field or any field below it, so they keep their
        /// defaults unless set elsewhere.
        /// </summary>
        public uint lpstoCompoundFile; // FTW : LPSTORAGE 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
        public uint[] lpstmStreams; // FTW : LPSTREAM[9] 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] byUIInfoTemp; // FTW : BYTE[20] ; UIINFO structure 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] byStyleInfoTemp; // FTW : BYTE[20] ; STYLEINFO structure 
        public ushort bnBUNList; // FTW :  Unused in Internal 34 and prior versions. BNOTE* used in prior versions.Else Unused
        public CACHEINDEX ciIndx; // FTW : DB CACHE - INDEX ? : CACHE-INDEX 
        public CACHEINDEX ciAuxs; // FTW : DB CACHE - INDEX ? : CACHE-INDEX 
        public BTRCACHE bcNameIndexCache; // FTW : DB CACHE - INDEX ? BTR - CACHE ? (FTM2006 only): BTR-CACHE
        public BTRCACHE bcBirthIndexCache; // FTW : DB CACHE - INDEX ? BTR - CACHE ? (FTM2006 only) : BTR-CACHE 
        public uint ulTempBit1Set; // FTW : UINT32 
        public uint ulLastTempIndex1; // FTW : UINT32 
        public uint ulLastTempUnitOffset1; // FTW : UINT32 
        public ushort uLastTempBitOffset1; // FTW : ushort 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 183)]
        public byte[] bnTempIndex; // FTW : BYTE bnTempIndex[183] ; Only used in failed BuildIndexFile. Then points to a BUFLIST
        public uint lprelKinshipRels; // FTW : REL-PACKAGE 
        public uint lpulKinshipHash; // FTW : UINT32 
        public uint ulKinshipEntriesInUse; // FTW : UINT32 
        public byte byAncGenerations; // FTW : BYTE 
        public byte byDescGenerations; // FTW : BYTE 
        public byte byCousinDegrees; // FTW : BYTE 
        public byte byNauralOrLoasestOnly; // FTW : BYTE
        public uint lpitcIndTempCount; // FTW : UINT32 
        public uint lpavTable; // FTW : UINT32
        public uint dwTableEntries; // FTW : DWORD (Internal size  >= 40) 
        public uint indOffset; // FTW : UINT32 (Internal size  >= 35) (FTM 2008 only - 20.0)
        public ulong uliHonestSize; // FTW : UINT64 (Internal size  >= 35) (FTM 2008 only - 20.0)
        public uint spenSpillListSize; // FTW : UINT32 (Internal size  >= 35) (FTM 2008 only - 20.0)
        public byte bDBCharacter; // FTW : BYTE (Internal size  >= 36)
        public ushort bCompressed; // FTW : ushort (Internal size  >= 36)
        public uint lpLockBytes; // FTW : UINT32 (Internal size  >= 36)
        public INDGROUPCACHE indgrpcache; // (Internal size  >= 38) (FTM 2006 - 16.0)
        public uint indDeleted; // FTW : UINT32 (Internal size  >= 38)
        public uint auxLastAllocated; // FTW : UINT32 (Internal size  >= 38) (FTM 2006 - 16.0)
        public ushort iDrive; // FTW : ushort (Internal size  >= 39)
        public uint lpvFFRExpansion; // FTW : UINT32 (Internal size  >= 39)
        public uint lpwcCitationBuffer; // FTW : UINT32 (Internal size  >= 39)
        public uint lpwzCitationEnd; // FTW : UINT32 (Internal size  >= 39)
        public uint citchainLastCitation; // FTW : UINT32 (Internal size  >= 39)
        public uint lpwcDlgCitationBuffer; // FTW : UINT32 (Internal size  >= 39)
        public uint lpwzDlgCitationEnd; // FTW : UINT32 (Internal size  >= 39)
        public uint citchaindlgLastCitation; // FTW : UINT32 (Internal size  >= 39)
        public uint lpCFact; // FTW : UINT32 (Internal size  >= 39)
        public uint lpCMrgFact; // FTW : UINT32 (Internal size  >= 39)
        public uint lpLabelCache; // FTW : UINT32 (Internal size  >= 39)
        public uint lpvFFRMatch; // FTW : UINT32 (Internal size  >= 39)
        public ushort bLangEnglish; // FTW : ushort (Internal size  >= 40)
        public uint lptzFileIdUndoFileName; // FTW : UINT32 (Internal size  >= 40)
        public FILEID fidLastPutInUndo; // FTW : FILE-ID (Internal size  >= 40)
        public uint lptzTempFileName; // FTW : UINT32 (Internal size  >= 40)
        public uint lptzWFTExprtFileName; // FTW : UINT32 (Internal size  >= 40)
        public byte historyListDirty; // FTW : BYTE (Internal size  >= 40) (FTM 2006 - 16.0)
        public byte historyListCount; // FTW : BYTE
        public byte bookmarkListDirty; // FTW : BYTE (Internal size  >= 40)
        public byte bookmarkListCount; // FTW : BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public uint[] historyList; // FTW : CHAIN [30] (Internal size  >= 40)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public uint[] bookmarkList;
        /// <summary>
        /// Storage wrapper. SaveDB, DBGetBitmap, DBGetNote and DBGetFile look up named file objects
        /// in its foCollection.
        /// </summary>
        public IBaseStorageWrapper m_isw;
        private FileObject _auxfileobject;
        public FileObject INDfileobj;
        /// <summary>
        /// Source B-tree stream. DBSourceGetOrder builds its branch and leaf nodes from it.
        /// </summary>
        public FileObject SRCfileobj;
        public Dictionary<uint, AuxRecord> auxRecords;

        /// <summary>
        /// Aux record stream read by every chain, line, fact, attachment and source-record method.
        /// </summary>
        public FileObject AUXfileobj
        {
            get { return _auxfileobject; }
            set { _auxfileobject = value; }
        }

        public Db()
        {
        }


        #region DB 핸들러 초기 설정

        public void SaveDB()
        {
            // Packs indTotalCount, indInUse and indHeadFree as three little-endian uint32 values
            // into a 12-byte buffer. BinaryWriter always writes little-endian.
            var uArray = new byte[12];
            var stream = new MemoryStream(uArray);
            var binwriter = new BinaryWriter(stream);

            binwriter.Write(indTotalCount);
            binwriter.Write(indInUse);
            binwriter.Write(indHeadFree);

            binwriter.Flush();
            binwriter.Close();

            
            // When the storage has no GENERAL.DB entry, or that entry is not writable, nothing is
            // written and no error is raised.
            if (m_isw.foCollection != null && m_isw.foCollection.ContainsKey("GENERAL.DB"))
            {
                var fileobj = m_isw.foCollection["GENERAL.DB"];

                if (fileobj.CanWrite)
                {
                    // Offset 616 is where the constructor found indTotalCount, after 4 + 4×2 + 600
                    // + 2 + 2 bytes. Only these three counters are overwritten and the rest of the
                    // header is untouched.
                    fileobj.Seek(616, SeekOrigin.Begin);
                    fileobj.Write(uArray, 0, 12);
                }
            }
        }

        /// <summary>
        ///     ftw의 기초정보를 읽어들인다.(오리지널 테이블의 구조를 따르지 않는다.)
        /// </summary>
        public Db(byte[] GeneralDBbytes, IBaseStorageWrapper isw)
        {
            // Fields are read in file order with a little-endian BinaryReader. Each read advances
            // the stream, so the order of the reads must match the header layout exactly.
            var ms = new MemoryStream(GeneralDBbytes);
            var binReader = new BinaryReader(ms);

            ulSpare = binReader.ReadUInt32();

            uMajor = binReader.ReadUInt16();
            uMinor = binReader.ReadUInt16();
            uInternal = binReader.ReadUInt16();
            uSpare = binReader.ReadUInt16();
            wzCopyright = binReader.ReadBytes(600);
            bUnicode = binReader.ReadUInt16();
            bByteFlip = binReader.ReadUInt16();
            indTotalCount = binReader.ReadUInt32();
            indInUse = binReader.ReadUInt32();
            indHeadFree = binReader.ReadUInt32();
            auxTotalCount = binReader.ReadUInt32();
            auxInUse = binReader.ReadUInt32();
            auxHeadFree = binReader.ReadUInt32();
            // Each BTRHEADER is built from a 28-byte slice, and the slices follow each other with
            // no gap.
            bthNameIndex = new BTRHEADER(binReader.ReadBytes(28));
            bthBirthIndex = new BTRHEADER(binReader.ReadBytes(28));
            // The 3248 bytes after the birth index header are skipped, not parsed.
            binReader.ReadBytes(3248);
            fidFileIdNext = new FILEID(binReader.ReadBytes(6));
            fidFileIdPreAllocated = new FILEID(binReader.ReadBytes(6));
            fidFileIdNextAtCommit = new FILEID(binReader.ReadBytes(6));
            uChunksAvailable = binReader.ReadUInt16();
            ulTakenFromFreeOld = binReader.ReadUInt32();
            fidlistFreeOld = binReader.ReadUInt32();
            fidlistFreeNew = binReader.ReadUInt32();
            uClosedImproperlyAndOpened = binReader.ReadUInt16();
            uInteralOriginal = binReader.ReadUInt16();
            attchClipboard = binReader.ReadUInt32();
            attchDelete = binReader.ReadUInt32();
            auxLibraries = binReader.ReadUInt32();
            auxSavedViewGroups = binReader.ReadUInt32();
            chnIndGroupInfo = binReader.ReadUInt32();
            ulIndCount = binReader.ReadUInt32();
            bthSourceIndex = new BTRHEADER(binReader.ReadBytes(28));
            // The 10 stored bytes become the starting value of btiSourceCache, which
            // DBSourceGetOrder later overwrites.
            btiSourceCache = new BTICACHE(binReader.ReadBytes(10));
            dwDeletedSources = binReader.ReadUInt32();
            byUIInfoPerm = binReader.ReadBytes(512);
            byStyleInfoPerm = binReader.ReadBytes(392);
            byStyleInfoRevert = binReader.ReadBytes(6);
            // Only formats with uInternal above 28 carry these five fields. For 28 and below they
            // stay at 0 or null.
            if (!IsFTWVersionPre40())
            {
                wHoldEmpty = binReader.ReadUInt16();
                stStyleInfoSave = binReader.ReadUInt32();
                chainToDoItems = binReader.ReadUInt32();
                chnFactLabels = binReader.ReadUInt32();
                byEmptySpace = binReader.ReadBytes(1746);
            }

            // Each stream starts as an empty FileObject. The lookup methods read from whatever
            // these hold when they are called.
            m_isw = isw;
            INDfileobj = new FileObject();
            AUXfileobj = new FileObject();
            SRCfileobj = new FileObject();
        }

        #endregion

        #region DB VERSION CHECK

        public bool IsFTWVersion16()
        {
            return uInternal == 38;
        }

        /// <summary>
        /// Determine if FTW is FTM 2006
        /// </summary>
        /// <returns></returns>
        public bool IsFTWVersion2006()
        {
            // Internal 37. DBSrcCitationSize treats it the same as 38.
            return uInternal == 37;
        }

        public bool IsFTWVersionPre90()
        {
            // Internal 33 or lower. This range includes every value that IsFTWVersionPre40
            // accepts.
            return uInternal <= 33;
        }

        public bool IsFTWVersionPre40()
        {
            // Internal 28 or lower. The byte constructor uses this test to skip the trailing
            // header fields.
            return uInternal <= 28;
        }

        #endregion


        #region Source

        public ushort DBSrcCitationSize
        {
            get
            {
                // Example: internal 38 gives 7, internal 30 gives 5, and internal 35 or 40 gives
                // 6. The 37/38 test comes first, though the ranges do not overlap.
                if (IsFTWVersion16() || IsFTWVersion2006())
                {
                    return 7;
                }
                if (IsFTWVersionPre90())
                {
                    return 5;
                }
                return 6;
            }
        }


        /// <summary>
        ///     SOURCE-SPEC sibs = { tags = {"SibSource"} }
        /// </summary>
        /// <returns></returns>
        public uint DBSourceGetNumberSources()
        {
            // biEntries is the total entry count of the source index, so valid indices for
            // DBSourceGetOrder run from 0 to this value minus 1.
            return bthSourceIndex.biEntries;
        }

        /// <summary>
        ///     sibs참고 DBSourceTouchSourceN(int n) internal == 38을 테스트
        /// </summary>
        /// <param name="uNth"></param>
        /// <returns></returns>
        public uint DBSourceGetOrder(uint uNth)
        {
            // Resolves entry uNth (0-based) of the source index to the uint stored in that leaf
            // slot. It picks the cheapest start: the first leaf when uNth is under 505, the final
            // leaf when uNth is within 504 of the end and closer to it, and otherwise a descent
            // from the root. From that start it steps leaf by leaf. The final leaf and offset are
            // left in btiSourceCache.
            var biTotal = DBSourceGetNumberSources();

            // 505 is one past the 504-step walking limit, so this value marks that no walking
            // start has been chosen yet.
            var iDistance = 505;

            // Near the front, the walk goes forward uNth entries from offset 0 of the first leaf.
            // For uNth 0 the distance is 0 and the walk is skipped.
            if (Math.Abs(iDistance) > (int) uNth)
            {
                iDistance = (int) uNth;
                btiSourceCache.btsLeaf = bthSourceIndex.btsFirstLeaf;
                btiSourceCache.uOffset = 0;
            }

            CBtrLeaf leaf;
            // Near the back, when biTotal - 1 - uNth is the shorter distance, the walk starts at
            // the last slot of the final leaf and goes backward, so iDistance becomes negative.
            // Example: biTotal 100 and uNth 85 give iDistance -14.
            if (Math.Abs((int) biTotal - 1 - (int) uNth) < Math.Abs(iDistance))
            {
                iDistance = (int) uNth - ((int) biTotal - 1);
                if (Math.Abs(iDistance) <= 504)
                {
                    btiSourceCache.btsLeaf = bthSourceIndex.btsFinalLeaf;

                    leaf = new CBtrLeaf(SRCfileobj, btiSourceCache.btsLeaf);
                    btiSourceCache.uOffset = (short) (leaf.uEntries - 1);
                }
            }

            uint order;
            // When neither end is within 504 entries, the method descends from the root. At the
            // leaf, whatever is left of order becomes the slot offset and no walking is needed.
            if (Math.Abs(iDistance) > 504)
            {
                order = uNth;

                var btsNodePos = bthSourceIndex.btsRoot;
                // The loop runs ulLevels - 1 times, once per branch level. A one-level tree skips
                // it and treats the root itself as the leaf.
                for (var i = bthSourceIndex.ulLevels; i > 1; i--)
                {
                    var branch = new CBtrBranch(SRCfileobj, btsNodePos);

                    var fFound = true;
                    ushort uEntry = 0;
                    while (fFound)
                    {
                        // DwCount is the number of entries under a branch entry. Counts are
                        // subtracted until one exceeds the remaining order. Example: with counts
                        // 504, 504 and order 700, the first entry is skipped (700 - 504 = 196),
                        // and the second is followed because 504 > 196.
                        if (branch.bbeBranchEntry[uEntry].DwCount <= order)
                        {
                            order -= branch.bbeBranchEntry[uEntry].DwCount;
                        }
                        else
                        {
                            fFound = false;
                            btsNodePos = branch.bbeBranchEntry[uEntry].BtsNode;
                        }
                        uEntry++;
                    }
                }

                btiSourceCache.btsLeaf = btsNodePos;
                btiSourceCache.uOffset = (short) order;
                iDistance = 0;
            }

            while (iDistance != 0)
            {
                leaf = new CBtrLeaf(SRCfileobj, btiSourceCache.btsLeaf);

                if (iDistance >= 0)
                {
                    // Forward: if the target lies past this leaf, move to btsNext and subtract the
                    // entries left in this leaf. Example with 10-entry leaves, offset 0 and
                    // distance 25: the distance goes 25 → 15 → 5, ending at offset 5 of the third
                    // leaf.
                    if (btiSourceCache.uOffset + iDistance >= leaf.uEntries)
                    {
                        btiSourceCache.btsLeaf = leaf.btsNext;
                        iDistance -= (leaf.uEntries - btiSourceCache.uOffset);
                        btiSourceCache.uOffset = 0;
                    }
                    else
                    {
                        btiSourceCache.uOffset += (short) iDistance;
                        iDistance = 0;
                    }
                }
                else
                {
                    // Backward: offset -1 stands for the last slot of a leaf entered without
                    // knowing its size, and is resolved here once that leaf is loaded.
                    if (btiSourceCache.uOffset == -1)
                    {
                        btiSourceCache.uOffset = (short) (leaf.uEntries - 1);
                    }
                    // If the target lies before this leaf, move to btsPrev and add offset + 1.
                    // Example with 10-entry leaves, starting at offset 9 with -14: the step leaves
                    // -4 in the previous leaf, and 9 - 4 = 5 is the slot for index 85.
                    if (-iDistance > btiSourceCache.uOffset)
                    {
                        btiSourceCache.btsLeaf = leaf.btsPrev;
                        iDistance += (btiSourceCache.uOffset + 1);
                        btiSourceCache.uOffset = -1;
                    }
                    else
                    {
                        btiSourceCache.uOffset += (short) iDistance;
                        iDistance = 0;
                    }
                }
            }

            // Records which index the cached position now refers to.
            btiSourceCache.biExternal = uNth;

            leaf = new CBtrLeaf(SRCfileobj, btiSourceCache.btsLeaf);

            // A backward step that ends exactly on a leaf boundary leaves -1 here, which means the
            // last slot of that leaf.
            if (btiSourceCache.uOffset == -1)
            {
                btiSourceCache.uOffset = (short) (leaf.uEntries - 1);
            }

            return leaf.entryEntry[btiSourceCache.uOffset];
        }

        public Source DBSourceGetSource(uint srcSrc)
        {
            // srcSrc is an aux record number, as returned by DBSourceGetOrder. Each Source field
            // is a separate part of the record's source line, picked through DBLineToStr, so the
            // line chain is read once per field. The attachment part is turned into a chain number
            // by DBWCharToChain.
            var auxSrc = new AuxRecord(AUXfileobj, srcSrc);

            var lineSourceInfo = auxSrc.unContents.src.lineSourceLine;

            var source = new Source
                (
                srcSrc,
                DBLineToStr(lineSourceInfo, FIELDCODE.SRC_TITLE),
                DBLineToStr(lineSourceInfo, FIELDCODE.SRC_AUTHOR),
                DBLineToStr(lineSourceInfo, FIELDCODE.SRC_PUBFACTS),
                DBLineToStr(lineSourceInfo, FIELDCODE.SRC_MEDIUM),
                DBLineToStr(lineSourceInfo, FIELDCODE.SRC_CALLNUM),
                DBLineToStr(lineSourceInfo, FIELDCODE.SRC_LOCATION),
                DBLineToStr(lineSourceInfo, FIELDCODE.SRC_COMMENTS),
                DBLineToStr(lineSourceInfo, FIELDCODE.SRC_QUALITY),
                DBWCharToChain(DBLineToStr(lineSourceInfo, FIELDCODE.SRC_ATTCHCHAIN))
                );

            return source;
        }

        public ushort DBSrcAttch_GetNumAttchs(uint chain)
        {
            // The chain starts with a 10-byte SRCATTCHHEADER. A chain whose header field code is
            // not SRC_ATTCHCHAIN counts as having no attachments. If the chain is shorter than 10
            // bytes, nothing is copied and the header is parsed from zeros.
            var buffer = new byte[10];
            DBChainRead(chain, buffer, 0, 10);
            var srcHeader = new SRCATTCHHEADER(buffer);

            if (srcHeader.fcChain != FIELDCODE.SRC_ATTCHCHAIN)
            {
                return 0;
            }
            return srcHeader.wNumEntries;
        }

        public uint DBSrcAttch_GetAttchsNth(uint chain, ushort wEntry)
        {
            // A chain of 0 and an out-of-range wEntry both return 0, so 0 also means "none".
            if (chain == 0)
            {
                return 0;
            }
            var wEntries = DBSrcAttch_GetNumAttchs(chain);
            if (wEntries == 0 || wEntry >= wEntries)
            {
                return 0;
            }
            // The entries are 4-byte values that follow the header, so entry k sits at chain
            // offset 10 + 4k. The whole list is read and entry wEntry is taken from the buffer.
            // Example: 3 entries read 12 bytes from offset 10, and wEntry 2 uses buffer bytes
            // 8..11. BitConverter follows the machine's byte order.
            var srcbytes = new byte[4*wEntries];
            DBChainRead(chain, srcbytes, 10, (ushort) (4*wEntries));
            var returnvalue = BitConverter.ToUInt32(srcbytes, 4*wEntry);

            return returnvalue;
        }


        #endregion

        #region Helpers

        public uint DBWCharToChain(string lpwzBuffer)
        {
            // Builds a 32-bit chain number from a 4-character string in which each character
            // carries one byte as two nibbles. Any other length gives 0.
            if (lpwzBuffer.Length != 4)
            {
                return 0;
            }

            // Encoding.Unicode gives 8 bytes, two per character, low byte first.
            var szArray = Encoding.Unicode.GetBytes(lpwzBuffer);
            var hdArray = new byte[8];
            for (var i = 0; i < 8; i++)
            {
                // Masking every byte with 15 keeps only its low four bits.
                hdArray[i] = 15;
            }

            // BitArray numbers bits least significant first, so bit 8i + k is bit k of byte i.
            var orgArray = new BitArray(szArray);
            var hdArr = new BitArray(hdArray);

            orgArray.And(hdArr);


            var curBytes = new BitArray(32);

            // Each pair of loops fills one result byte. Bits 0-3 come from byte 1 (the first
            // character's high byte) and bits 4-7 from byte 0 (its low byte). Characters two to
            // four fill the next bytes from bytes 2..7 in the same way.
            for (var iPoint = 0; iPoint < 4; iPoint++)
            {
                curBytes[iPoint] = orgArray[iPoint + 8];
            }

            for (var iPoint = 4; iPoint < 8; iPoint++)
            {
                curBytes[iPoint] = orgArray[iPoint - 4];
            }

            for (var iPoint = 8; iPoint < 12; iPoint++)
            {
                curBytes[iPoint] = orgArray[iPoint + 16];
            }

            for (var iPoint = 12; iPoint < 16; iPoint++)
            {
                curBytes[iPoint] = orgArray[iPoint + 4];
            }

            for (var iPoint = 16; iPoint < 20; iPoint++)
            {
                curBytes[iPoint] = orgArray[iPoint + 24];
            }

            for (var iPoint = 20; iPoint < 24; iPoint++)
            {
                curBytes[iPoint] = orgArray[iPoint + 12];
            }

            for (var iPoint = 24; iPoint < 28; iPoint++)
            {
                curBytes[iPoint] = orgArray[iPoint + 32];
            }

            for (var iPoint = 28; iPoint < 32; iPoint++)
            {
                curBytes[iPoint] = orgArray[iPoint + 20];
            }

            // CopyTo puts bit 0 in the lowest bit of the int, so character k supplies byte k of
            // the result. Example: characters U+0201, U+0403, U+0605 and U+0807 give 0x78563412.
            var intRet = new int[1];
            //bitArray -> int[1] -> chain
            curBytes.CopyTo(intRet, 0);
            return (uint) intRet[0];
        }

        #endregion

        #region Fieldref

        public static FACT_TYPE DBFCTypetoFactType(FIELDTYPE fcType)
        {
            // Any field type other than date, line or source reference maps to FACT_NONE.
            switch (fcType)
            {
                case FIELDTYPE.FIELD_DATE:
                    return FACT_TYPE.FACT_DATE;

                case FIELDTYPE.FIELD_LINE:
                    return FACT_TYPE.FACT_LOC;

                case FIELDTYPE.FIELD_SRCREF:
                    return FACT_TYPE.FACT_CITE;

                default:
                    return FACT_TYPE.FACT_NONE;
            }
        }

        public static FIELDCODE DBGetRelatedFC(FIELDCODE fc, FIELDTYPE fcType)
        {
            // Returns the field code that belongs to the same fact as fc but has type fcType.
            // Plain codes live in parallel bands: 8..22 dates, 23..37 lines and 38..52 source
            // references, plus 86..88, 89..91 and 92..94 for a second three-wide set. The code is
            // first moved back to the date band, then shifted by the band offset for fcType.
            ushort factx;

            // Extended fact codes skip the band arithmetic. They are mapped to a fact number and
            // back, using the fact type derived from fcType. A mapping result of ushort.MaxValue
            // gives FIELDCODE_NONE.
            if (CFACT.m_IsExtFactFC(fc))
            {
                factx = CFACT.m_MapFCtoFact(fc);
                if (factx == ushort.MaxValue)
                {
                    return FIELDCODE.FIELDCODE_NONE;
                }
                return CFACT.m_MapFacttoFC(factx, DBFCTypetoFactType(fcType));
            }

            // Hack to maintain datediff list 
            const int DATEDIFF_START = 86;
            const int DATEDIFF_END = 88;
            const int UNSORTED_START = 89;
            const int UNSORTED_END = 91;
            const int UNSORTED_SOURCE_START = 92;
            const int UNSORTED_SOURCE_END = 94;
            const int FACTX_START = 8;
            const int FACTX_END = 22;
            const int RIN_START = 23;
            const int RIN_END = 37;
            const int RIN_SOURCE_START = 38;
            const int RIN_SOURCE_END = 52;


            if (FACTX_START > (int) fc || (int) fc > FACTX_END)
            {
                //RIN <-> FACTX shared
                if (RIN_START <= (int) fc && (int) fc <= RIN_END)
                {
                    // Example: 30 in the line band becomes 30 - 15 = 15 in the date band.
                    fc = (FIELDCODE) ((int) fc - (RIN_START - FACTX_START));
                }
                else if (RIN_SOURCE_START <= (int) fc && (int) fc <= RIN_SOURCE_END)
                {
                    fc = (FIELDCODE) ((int) fc - (RIN_SOURCE_START - FACTX_START));
                }
                    // Datediff <-> UNsorted shared
                else if (DATEDIFF_START <= (int) fc && (int) fc <= DATEDIFF_END)
                {
                    // Nothing to do.
                }
                else if (UNSORTED_START <= (int) fc && (int) fc <= UNSORTED_END)
                {
                    fc = (FIELDCODE) ((int) fc - (UNSORTED_START - DATEDIFF_START));
                }
                else if (UNSORTED_SOURCE_START <= (int) fc && (int) fc <= UNSORTED_SOURCE_END)
                {
                    fc = (FIELDCODE) ((int) fc - (UNSORTED_SOURCE_START - DATEDIFF_START));
                }
                else
                {
                    // Codes outside every band are returned unchanged, except the name, death
                    // cause and medical pairs. For those, only FIELD_SRCREF yields the _SOURCE
                    // code and any other type yields the base code.
                    if (fc == FIELDCODE.IND_NAME || fc == FIELDCODE.IND_NAME_SOURCE)
                    {
                        if (fcType != FIELDTYPE.FIELD_SRCREF)
                        {
                            return FIELDCODE.IND_NAME;
                        }
                        return FIELDCODE.IND_NAME_SOURCE;
                    }
                    if (fc == FIELDCODE.IND_DEATH_CAUSE || fc == FIELDCODE.IND_DEATH_CAUSE_SOURCE)
                    {
                        if (fcType != FIELDTYPE.FIELD_SRCREF)
                        {
                            return FIELDCODE.IND_DEATH_CAUSE;
                        }
                        return FIELDCODE.IND_DEATH_CAUSE_SOURCE;
                    }
                    if (fc == FIELDCODE.IND_MEDICAL || fc == FIELDCODE.IND_MEDICAL_SOURCE)
                    {
                        if (fcType != FIELDTYPE.FIELD_SRCREF)
                        {
                            return FIELDCODE.IND_MEDICAL;
                        }
                        return FIELDCODE.IND_MEDICAL_SOURCE;
                    }

                    return fc;
                }
            }

            // The set is chosen by the dbcClass of the normalized code, not by the band fc came
            // from. Class 0 uses the 8/23/38 bands and any other class uses the 86/89/92 bands.
            // Example: 15 with FIELD_SRCREF and class 0 returns 15 + 38 - 8 = 45. Likewise 87 with
            // FIELD_LINE and a non-zero class returns 87 + 3 = 90.
            if (FIELDINFO.FieldTable[(int) fc].dbcClass == 0)
            {
                switch (fcType)
                {
                    case FIELDTYPE.FIELD_DATE:
                        return fc;
                    case FIELDTYPE.FIELD_LINE:
                        return (FIELDCODE) ((int) fc + RIN_START - FACTX_START);
                    case FIELDTYPE.FIELD_SRCREF:
                        return (FIELDCODE) ((int) fc + RIN_SOURCE_START - FACTX_START);
                    default:
                        return fc;
                }
            }
            else
            {
                switch (fcType)
                {
                    case FIELDTYPE.FIELD_DATE:
                        return fc;
                    case FIELDTYPE.FIELD_LINE:
                        return (FIELDCODE) ((int) fc + UNSORTED_START - DATEDIFF_START);
                    case FIELDTYPE.FIELD_SRCREF:
                        return (FIELDCODE) ((int) fc + UNSORTED_SOURCE_START - DATEDIFF_START);
                    default:
                        return fc;
                }
            }
        }

        #endregion

        #region chain operations

        public uint DBChainLength(uint chnChain)
        {
            // Reads the total length stored in the chain's first record without following the
            // chain. Chain 0 has length 0.
            if (chnChain == 0)
            {
                return 0;
            }

            var uArray = new byte[64];
            // Aux records are 64 bytes and addressed by record number, so record n begins at byte
            // n × 64. For example, record 3 starts at byte 192.
            AUXfileobj.Seek(chnChain*64L, SeekOrigin.Begin);
            AUXfileobj.Read(uArray, 0, 64);

            var ms = new MemoryStream(uArray);
            var binReader = new BinaryReader(ms);
            // In this layout, bytes 4..7 hold the length and byte 59 (after 4 + 4 + 51 bytes)
            // holds the record's field code.
            binReader.ReadUInt32();
            var length = binReader.ReadUInt32();
            binReader.ReadBytes(51);
            var fcType = binReader.ReadByte();

            // Field code 113 is reported with the "deleted aux accessed" message box and a length
            // of 0.
            if (fcType == 113)
            {
                MessageBox.Show("deleted aux accessed");
                return 0;
            }


            return length;
        }


        public ushort DBChainRead(uint chnChain, byte[] lpbyBuffer, ushort uCopyPointSrc, ushort uCopySize)
        {
            // Copies uCopySize bytes, starting at byte uCopyPointSrc of the chain's payload, into
            // lpbyBuffer from index 0. Each aux record contributes 50 bytes of byMemory, and
            // chnNext links to the next record. Returns uCopySize on success, and 0 for chain 0, a
            // zero size, a deleted record or a range past the chain's length.
            var fFirst = true;

            if (chnChain == 0)
            {
                return 0;
            }

            var uRemaining = uCopySize;
            ushort uDonedone = 0;

            while (uRemaining != 0)
            {
                var auxChain = new AuxRecord(AUXfileobj, chnChain);

                if (auxChain.fcFieldCode == 113)
                {
                    // A deleted record met partway along the chain ends the read with 0, even
                    // though earlier records may already have been copied into the buffer.
                    MessageBox.Show("deleted aux accessed");

                    return 0;
                }
                if (fFirst)
                {
                    // Only the first record's ulLength is checked, and it covers the whole chain.
                    // A range ending past it copies nothing at all.
                    if (auxChain.unContents.chnrec.ulLength < uCopyPointSrc + uRemaining)
                    {
                        //"There is more stuff to copy than we have bytes."
                        return 0;
                    }
                    fFirst = false;
                }

                // Whole records before the start offset are skipped 50 bytes at a time. Once
                // copying begins, the offset is 0 for every later record. Example: offset 40 and
                // size 17 copy bytes 40..49 of the first record, then bytes 0..6 of the second.
                // Offset 120 skips two records and starts at byte 20 of the third.
                if (uCopyPointSrc < 50)
                {
                    var uBytes = (ushort) Math.Min(uRemaining, 50 - uCopyPointSrc);

                    Array.Copy(auxChain.unContents.chnrec.byMemory, uCopyPointSrc, lpbyBuffer, uDonedone, uBytes);

                    uDonedone += uBytes;
                    uRemaining -= uBytes;
                    uCopyPointSrc = 0;
                }
                else
                {
                    uCopyPointSrc -= 50;
                }

                chnChain = auxChain.unContents.chnrec.chnNext;
            }

            return uCopySize;
        }

        #endregion

        #region factreference

        public void DBGetFactRef(FIELDREF fieldref, ushort factnum, FACTREF factref, byte bySubcode)
        {
            // Fills factref with one 17-byte fact reference from fieldref's chain. Subcode 255
            // takes record factnum directly, while any other subcode takes the factnum-th record
            // (0-based) whose subcode matches. When nothing is found, the date, line and source
            // reference are cleared at the end.
            if (bySubcode == 255)
            {
                var buffer = new byte[17];
                // Record k lies at chain offset 17k. A chain that is too short makes DBChainRead
                // return 0, which leads to the empty-reference path.
                var uSzReadOk = DBChainRead(fieldref.chain, buffer, (ushort) (factnum*17), 17);
                if (uSzReadOk > 0)
                {
                    factref.factrefstorage = new FACTREFSTORAGE(buffer);

                    // For residence facts the date is blanked and the line is read as a name,
                    // using the line part that IND_NAME selects.
                    if (((ushort) Factx.Fact_Residence) == fieldref.fact)
                    {
                        // no datevalue;
                        factref.factrefstorage.date = DATE.dateEmpty;
                        factref.name = new Name(DBLineToStr(factref.factrefstorage.line, FIELDCODE.IND_NAME));
                    }
                    return;
                }
                else
                {
                    // Empty factref
                    factref.factrefstorage.bySubcode = 0;
                }
            }
            else
            {
                // Integer division drops any trailing partial record. Example: a 68-byte chain
                // holds 4 records with subcodes 1, 2, 1, 1. For subcode 1 and factnum 1, record 0
                // uses up factnum, record 1 is skipped and record 2 is returned.
                var factrefPerLine = (ushort) (DBChainLength(fieldref.chain)/17);
                for (ushort n = 0; n < factrefPerLine; n++)
                {
                    var buffer = new byte[17];
                    DBChainRead(fieldref.chain, buffer, (ushort) (n*17), 17);

                    // factrefstorage is overwritten by every record scanned. After a failed scan
                    // it still holds the last record, apart from the fields reset below.
                    factref.factrefstorage = new FACTREFSTORAGE(buffer);

                    if (factref.factrefstorage.bySubcode == bySubcode)
                    {
                        if (factnum > 0)
                        {
                            factnum--;
                        }
                        else
                        {
                            if (((ushort) Factx.Fact_Residence) == fieldref.fact)
                            {
                                // no datevalue;
                                factref.factrefstorage.date = DATE.dateEmpty;
                                factref.name = new Name(DBLineToStr(factref.factrefstorage.line, FIELDCODE.IND_NAME));
                            }
                            return;
                        }
                    }
                }
                // When no match is found, the reference keeps the requested subcode, and its date,
                // line and source reference are cleared below.
                factref.factrefstorage.bySubcode = bySubcode;
            }

            factref.factrefstorage.date = DATE.dateEmpty;
            factref.factrefstorage.line = factref.factrefstorage.srcref = 0;
        }

        #endregion

        #region Line

        public ushort DBLineGetNumParts(uint lineLine)
        {
            // A line chain holds NUL-terminated UTF-16 strings back to back. The parts are counted
            // by hopping (length + 1) × 2 bytes per string. Example: "Ab" then "C" take 6 + 4 = 10
            // bytes and give 2. Any non-zero line counts at least one part, even when its chain is
            // empty.
            if (lineLine == 0)
            {
                return 0;
            }

            // The chain length is cast to ushort, and the whole line is read at once into a buffer
            // of that size.
            var chainlength = (ushort) DBChainLength(lineLine);
            var buffer = new byte[chainlength];
            DBChainRead(lineLine, buffer, 0, chainlength);

            var tempstr = UnicodeByteArrayToString(buffer, 0);

            ushort n = 1;
            var fPointer = (ushort) ((tempstr.Length + 1)*2);
            while (chainlength > fPointer)
            {
                tempstr = UnicodeByteArrayToString(buffer, fPointer);
                fPointer += (ushort) ((tempstr.Length + 1)*2);
                n++;
            }

            return n;
        }

        public string DBLineGetPointer(uint lineLine, ushort uPart)
        {
            // uPart arrives 0-based and is made 1-based so that it matches ipart, which counts the
            // part already decoded.
            uPart++;
            if (lineLine == 0)
            {
                return string.Empty;
            }

            var chainlength = (ushort) DBChainLength(lineLine);
            var buffer = new byte[chainlength];
            DBChainRead(lineLine, buffer, 0, chainlength);

            var wzBuffer = UnicodeByteArrayToString(buffer, 0);

            var ipart = 1;

            var fPointer = (ushort) ((wzBuffer.Length + 1)*2);

            // Example: with parts "Smith" and "John", uPart 1 becomes 2. The first hop reads
            // "John" at byte 12 and ipart reaches 2. Asking past the last part ends the loop with
            // ipart below uPart, and an empty string is returned.
            while (ipart != uPart && chainlength > fPointer)
            {
                wzBuffer = UnicodeByteArrayToString(buffer, fPointer);
                fPointer += (ushort) ((wzBuffer.Length + 1)*2);
                ipart++;
            }

            if (ipart == uPart)
            {
                return wzBuffer;
            }

            return string.Empty;
        }

        public string DBLineToStr(uint lineLine, FIELDCODE fcField)
        {
            if (lineLine == 0)
            {
                return string.Empty;
            }

            ushort uPart = 0;
            // Extended fact codes always take part 0 without consulting FieldTable. Other codes
            // use the part index given by their FieldTable entry.
            if (!CFACT.m_IsExtFactFC(fcField))
            {
                uPart = FIELDINFO.FieldTable[(int) fcField].uLinePart;
            }

            return DBLineGetPointer(lineLine, uPart);
        }


        public void DBLineToName(FIELDCODE fc, uint line, Name name)
        {
            DBLineToStr(line, fc);
        }

        #endregion

        #region Fact

        public void DBGetFactInfo(List<FACTLABEL> factList)
        {
            // Appends one label per individual-class fact code, in index order, to factList
            // without clearing it first.
            var uCountLabeledFacts = CFACT.m_GetNumFactCode(this, FACT_CLASS.CLASS_IND);

            for (ushort n = 0; n < uCountLabeledFacts; n++)
            {
                factList.Add(CFACT.m_GetFactLabelNth(this, n, FACT_CLASS.CLASS_IND));
            }
        }

        /// <summary>
        ///     사실 정보가 있는 체인에서 fieldref 구조체를 찾아낸다.
        /// </summary>
        /// <param name="chain"></param>
        /// <param name="fact"></param>
        /// <returns></returns>
        public FIELDREF DBGetFieldRef(uint chain, ushort fact)
        {
            // Walks the chain's records and parses each record's byMemory as a FIELDREF_RECORD of
            // 8 slots. A slot whose chain is 0 ends the search in that record only, and the walk
            // moves on to chnNext. The visited set stops the walk when a link leads back to a
            // record already seen. FIELDREF(0, 0) means the fact was not found.
            var visitedChains = new HashSet<uint>();
            while (chain != 0 && visitedChains.Add(chain))
            {
                var auxChain = new AuxRecord(AUXfileobj, chain);
                var fieldref = new FIELDREF_RECORD(auxChain.unContents.chnrec.byMemory);

                for (var n = 0; n < 8; n++)
                {
                    if (fieldref.fieldref[n].chain == 0)
                    {
                        break;
                    }
                    if (fieldref.fieldref[n].fact == fact)
                    {
                        return fieldref.fieldref[n];
                    }
                }

                chain = auxChain.unContents.chnrec.chnNext;
            }

            return new FIELDREF(0, 0);
        }

        public uint DBGetAttch(uint chain, uint ulNth)
        {
            // The chain is a list of 4-byte attachment references. ulNth is 1-based, and 0 means
            // the last one. Example: a 12-byte chain holds 3; ulNth 0 becomes 3, then index 2,
            // which is read from chain offset 8. A ulNth above the count gives 0.
            var attchArray = new byte[4];
            var uAttchments = DBChainLength(chain)/4;
            if (ulNth > uAttchments)
            {
                return 0;
            }

            if (ulNth == 0)
            {
                ulNth = uAttchments;
            }

            if (ulNth > 0)
            {
                ulNth--;
            }

            // On an empty or missing chain nothing is copied, and attchArray stays all zero.
            DBChainRead(chain, attchArray, (ushort) (ulNth*4), 4);

            return FtwConstant.ByteArrayToUint(attchArray);
        }

        #endregion

        #region MultiMedia Data

        public FILEID DBGetFileID(uint attch)
        {
            // Attachment 0 means no attachment and yields FILEID(0, 0) without reading the aux
            // stream.
            if (attch == 0)
            {
                return new FILEID(0, 0);
            }

            var auxChain = new AuxRecord(AUXfileobj, attch);

            return auxChain.unContents.attch.GetFileID();
        }

        /// <summary>
        /// Get Note
        /// </summary>
        /// <param name="chain"></param>
        /// <returns></returns>
        public string DBGetNote(uint chain)
        {
            // The note is the file named by the first attachment on the chain, and its text is
            // found by that name among the storage's file objects. A chain without an attachment
            // gives FILEID(0, 0) and therefore an empty string.
            var noteFileID = DBGetFileID(DBGetAttch(chain, 1));
            if (noteFileID.Equals(new FILEID(0, 0)))
            {
                return string.Empty;
            }
            var filename = noteFileID.FileIdName();
            return (DBGetFile(filename));
        }

        public Bitmap DBGetBitmap(string filename, bool bThumbnail)
        {
            // The lookup key comes from FileObject.GetFullPath, given the file name and either the
            // THUMBNAIL.DB or the IMAGE.DB name prefixed by character 3, chosen by bThumbnail.
            var tempPath = FileObject.GetFullPath(filename, (bThumbnail ? "\x0003" + "THUMBNAIL.DB" : "\x0003" + "IMAGE.DB"));
            var bufferArray = new byte[0];

            if (m_isw.foCollection != null && m_isw.foCollection.ContainsKey(tempPath))
            {
                var fileobj = m_isw.foCollection[tempPath];

                if (fileobj.CanRead)
                {
                    bufferArray = new byte[fileobj.Length];
                    fileobj.Read(bufferArray, 0, (int) fileobj.Length);
                    // The stream is rewound after the full read, so the next reader of the same
                    // file object starts at byte 0.
                    fileobj.Seek(0, SeekOrigin.Begin);
                }
            }

            Bitmap bmp = null;

            // A missing or unreadable entry leaves the buffer empty, so Bitmap throws. That error,
            // and any other decoding error, results in null. The MemoryStream is left open, as
            // GDI+ requires for the bitmap's lifetime.
            try
            {
                var ms = new MemoryStream(bufferArray, 0, bufferArray.Length);
                bmp = new Bitmap(ms);
            }
            catch (Exception)
            {
            }

            return bmp;
        }

        /// <summary>
        /// Get Text from diskfile collection by filename
        /// </summary>
        /// <param name="filename"></param>
        /// <returns> string </returns>
        public string DBGetFile(string filename)
        {
            // Searches all file objects in order for the first readable one whose FileName
            // matches, ignoring case, and decodes its content as UTF-16. No match gives an empty
            // string.
            foreach (var fileobj in m_isw.foCollection.Values)
            {
                if (fileobj.CanRead && fileobj.FileName.Equals(filename, StringComparison.OrdinalIgnoreCase))
                {
                    return fileobj.ReadFromFile(Encoding.Unicode);
                }
            }
                        
            return string.Empty;
        }

        /// <summary>
        ///UnicodeByteArrayToString
        /// </summary>
        /// <param name="byteArray"></param>
        /// <param name="uStartPosition"></param>
        /// <returns></returns>
        public static string UnicodeByteArrayToString(byte[] byteArray, ushort uStartPosition)
        {
            // Scans two bytes at a time from uStartPosition for a 0x0000 code unit and decodes
            // everything before it. Without one, the rest of the array is decoded. Example: bytes
            // 41 00 42 00 00 00 43 00 give "AB" from 0 and "C" from 6. The start must fall on a
            // code-unit boundary, because the scan steps in pairs from there.
            for (var i = uStartPosition; i < byteArray.Length - 1; i += 2)
            {
                if (byteArray[i] == 0 && byteArray[i + 1] == 0)
                {
                    return Encoding.Unicode.GetString(byteArray, uStartPosition, Math.Max(0, i - uStartPosition));
                }
            }

            return Encoding.Unicode.GetString(byteArray, uStartPosition, byteArray.Length - uStartPosition);
        }

        public AuxRecord GetAuxRecord(uint offset)
        {
            var newAux = new AuxRecord(AUXfileobj, offset);

            return newAux;
        }

        public void ClearAuxRecordCache()
        {
        }

        #endregion
    }
}
