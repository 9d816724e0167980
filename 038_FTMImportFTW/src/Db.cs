/*
 * Parses a genealogy database's GENERAL.DB header block into public fields and then answers
 * queries against the database's AUX, SRC and compound-file streams held by the storage wrapper.
 * Nearly every lookup funnels through DBChainRead/DBChainLength, which follow linked 64-byte AUX
 * records whose payloads are 50 bytes each. Line-based helpers split a chain into null-terminated
 * UTF-16 parts, and the source, fact, note and attachment accessors build on them. OLE and image
 * helpers first check the wrapper's foCollection cache and only then search sub-objects.
 * AUXfileobj and SRCfileobj must be readable before any chain or B-tree call, and SaveDB writes
 * only the three individual counters back to GENERAL.DB.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;

using FTM.Import.FTW.CompoundFile;
using FTM.Import.FTW.CompoundFile.Storage;

namespace FTM.Import.FTW {
using Interop = TaldaTor.FTM.Import.FTW.CompoundFile.Storage.ComTypes.Interop;

public class Db
{
	public uint	ulSpare;	//Just purely for structure alignment
	public ushort	uMajor;
	public ushort	uMinor;
	/// <summary>
	/// Raw version code from byte offset 8; every IsFTWVersion* check and DBSrcCitationSize branch
	/// on it, and a value of 28 or less also stops the constructor from reading the trailing block.
	/// </summary>
	public ushort	uInternal;
	public ushort	uSpare;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 300)]
	public byte[]	wzCopyright;
	public ushort	bUnicode;
	public ushort	bByteFlip;
	/// <summary>
	/// The three individual counters are contiguous at byte offsets 616, 620 and 624 of GENERAL.DB,
	/// which is the exact 12-byte range SaveDB rewrites.
	/// </summary>
	public uint	indTotalCount;
	public uint	indInUse;
	public uint	indHeadFree;
	public uint	auxTotalCount;
	public uint	auxInUse;
	public uint	auxHeadFree;
	public BTRHEADER	bthNameIndex;
	public BTRHEADER	bthBirthIndex;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
	public NAMEFASTFIND[]	nffNameFstFnd;
	public FILEID	fidFileIdNext;
	public FILEID	fidFileIdPreAllocated;
	public FILEID	fidFileIdNextAtCommit;
	public ushort	uChunksAvailable;
	public uint	ulTakenFromFreeOld;
	public uint	fidlistFreeOld;
	public uint	fidlistFreeNew;
	public ushort	uClosedImproperlyAndOpened;
	public ushort	uInteralOriginal;
	public uint	attchClipboard;
	public uint attchDelete;
	public uint	auxLibraries;
	public uint auxSavedViewGroups;
	public uint	chnIndGroupInfo;
	public uint	ulIndCount;
	public BTRHEADER	bthSourceIndex;
	/// <summary>
	/// Cursor (leaf, offset, external index) that DBSourceGetOrder overwrites on each call; a
	/// uOffset of -1 means the last entry of the current leaf.
	/// </summary>
	public BTICACHE	btiSourceCache;
	public uint	dwDeletedSources;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=512)]
	public byte[]	byUIInfoPerm;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=392)]
	public byte[]	byStyleInfoPerm;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=6)]
	public byte[]	byStyleInfoRevert;
	public ushort	wHoldEmpty;
	public uint	stStyleInfoSave;
	public uint 	chainToDoItems;
	public uint	chnFactLabels;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=1746)]
	public byte[]	byEmptySpace;
	public uint	lpstoCompoundFile;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
	public uint[]	lpstmStreams;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=20)]
	public byte[]	byUIInfoTemp;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=20)]
	public byte[]	byStyleInfoTemp;
	public ushort	bnBUNList;
	public CACHEINDEX	ciIndx;
	public CACHEINDEX	ciAuxs;
	public BTRCACHE	bcNameIndexCache;
	public BTRCACHE	bcBirthIndexCache;
	public uint		ulTempBit1Set;
	public uint		ulLastTempIndex1;
	public uint		ulLastTempUnitOffset1;
	public ushort	uLastTempBitOffset1;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=183)]
	public byte[]	bnTempIndex;
	public uint	lprelKinshipRels;
	public uint		lpulKinshipHash;
	public uint		ulKinshipEntriesInUse;
	public byte		byAncGenerations;
	public byte		byDescGenerations;
	public byte		byCousinDegrees;
	public byte		byNauralOrLoasestOnly;
	public uint	lpitcIndTempCount;
	public uint	lpavTable;
	public uint		dwTableEntries;
	public uint		indOffset;
	public ulong		uliHonestSize;
	public uint		spenSpillListSize;
	public byte		bDBCharacter;
	public ushort	bCompressed;
	public uint	lpLockBytes;
	public INDGROUPCACHE	indgrpcache;
	public uint		indDeleted;
	public uint	auxLastAllocated;
	public ushort	iDrive;
	public uint	lpvFFRExpansion;
	public uint	lpwcCitationBuffer;
	public uint	lpwzCitationEnd;
	public uint	citchainLastCitation;
	public uint	lpwcDlgCitationBuffer;
	public uint	lpwzDlgCitationEnd;
	public uint	citchaindlgLastCitation;
	public uint	lpCFact;
	public uint	lpCMrgFact;
	public uint	lpLabelCache;
	public uint	lpvFFRMatch;
	public ushort	bLangEnglish;
	public uint	lptzFileIdUndoFileName;               
	public FILEID	fidLastPutInUndo;
	public uint	lptzTempFileName;		
	public uint	lptzWFTExprtFileName;	
	public byte		historyListDirty;
	public byte		historyListCount;
	public byte		bookmarkListDirty;
	public byte		bookmarkListCount;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=30)]
	public uint[]	historyList;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=100)]
	public uint[]	bookmarkList;

		/// <summary>
		/// Storage wrapper supplying the foCollection stream cache and the
		/// FindSubObject/FindRootObject/FindFileObject searches that every stream accessor falls
		/// back to.
		/// </summary>
		public CompoundFile.Storage.IBaseStorageWrapper m_isw;

		FileObject _auxfileobject;
		/// <summary>
		/// Stream objects backing the B-tree and record reads; the constructor only creates empty
		/// FileObject instances, so they must be pointed at real streams before chain or source
		/// lookups run.
		/// </summary>
		public FileObject INDfileobj;
		public FileObject AUXfileobj
		{
			get { return _auxfileobject; }
			set { _auxfileobject = value; }
		}
		public FileObject SRCfileobj;
		public Dictionary<uint, AuxRecord> auxRecords;
		/// <summary>
		/// Maps an OLE object name to the path it was already extracted to, so DBGetOleObjectFile
		/// writes each object to disk at most once per Db instance.
		/// </summary>
		public Dictionary<string, string> m_oleobjFiles;
        /// <summary>
        /// Code page 1252 decoder used by DBGetRootFileObject to read note and book-text streams.
        /// </summary>
        private Encoding _noteEncoding = Encoding.GetEncoding(1252);
        public bool bAutoRefInd;
		public bool bAutoRefMrg;
		public bool bAutoRefIndUsePrefix;
		public bool bAutoRefIndUseSuffix;
		public bool bAutoRefMrgUsePrefix;
		public bool bAutoRefMrgUseSuffix;
		public uint chnAutoRefIndPrefix;
		public uint chnAutoRefIndSuffix;
		public uint chnAutoRefMrgPrefix;
		public uint chnAutoRefMrgSuffix;
		public string IndNumPrefix;
		public string IndNumSuffix;
		public string MrgNumPrefix;
		public string MrgNumSuffix;

		/// <summary>
		/// Native helpers that write an OLE storage or stream to the given path and report success
		/// as a bool; DBGetOleObjectFile records a path in m_oleobjFiles only when they return
		/// true.
		/// </summary>
		[DllImport("OleDump.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern bool OleStg2DocFile(Interop.IStorage lpstorage, string lpFilename);

		[DllImport("OleDump.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern bool OleStm2File(System.Runtime.InteropServices.ComTypes.IStream lpstream, string lpFilename);

		/// <summary>
		/// Serialises indTotalCount, indInUse and indHeadFree as three little-endian uints into a
		/// 12-byte buffer and overwrites bytes 616 to 627 of GENERAL.DB. Nothing is written unless
		/// that stream is already in foCollection and writable, so a stream that was never loaded
		/// stays untouched.
		/// </summary>
		public void SaveDB()
		{
			//the biggest risk to data integrity is that the DB has more in general.db then it actually has in it 
			//ie the general.db in ftm doesn't save all this data to the compound file
			//we will save as much data as can to the general TABLE

			byte[] x = new byte[12];
			BinaryWriter bw = new BinaryWriter(new MemoryStream(x));
			bw.Write(indTotalCount);
			bw.Write(indInUse);
			bw.Write(indHeadFree);
			bw.Flush();
			bw.Close();
			if (m_isw.foCollection != null && m_isw.foCollection.ContainsKey("GENERAL.DB"))
			{
				var fileob = m_isw.foCollection["GENERAL.DB"];
				if (fileob.CanWrite)
				{
					fileob.Seek(616, SeekOrigin.Begin); //xCC4  616 is the inddb header when data(bookmarks,styles etc) is not in place - 1676 when userview is in place
					fileob.Write(x, 0, 12);
				}
			}
		}

		public Db()
        {

        }
		public Db(byte[] GeneralDBbytes, CompoundFile.Storage.IBaseStorageWrapper isw)
		{
			BinaryReader br = new BinaryReader(new MemoryStream(GeneralDBbytes));
			ulSpare =  br.ReadUInt32();
			uMajor = br.ReadUInt16();
			uMinor = br.ReadUInt16(); 
			uInternal = br.ReadUInt16();
			uSpare = br.ReadUInt16();
			wzCopyright = br.ReadBytes(600);
			bUnicode = br.ReadUInt16();
			bByteFlip = br.ReadUInt16();
			indTotalCount =  br.ReadUInt32();
			indInUse = br.ReadUInt32();
			indHeadFree = br.ReadUInt32();
			auxTotalCount = br.ReadUInt32();
			auxInUse =  br.ReadUInt32();
			auxHeadFree = br.ReadUInt32();
			bthNameIndex =new BTRHEADER(br.ReadBytes(28));
			bthBirthIndex = new BTRHEADER(br.ReadBytes(28));
			// Skips 3248 bytes in one step, so fidFileIdNext starts at offset 3944 and
			// nffNameFstFnd is never filled.
			br.ReadBytes(3248);
			fidFileIdNext =  new FILEID(br.ReadBytes(6));
			fidFileIdPreAllocated = new FILEID(br.ReadBytes(6));
			fidFileIdNextAtCommit = new FILEID(br.ReadBytes(6));
			uChunksAvailable = br.ReadUInt16();
			ulTakenFromFreeOld = br.ReadUInt32();
			fidlistFreeOld = br.ReadUInt32();
			fidlistFreeNew = br.ReadUInt32();
			uClosedImproperlyAndOpened = br.ReadUInt16();
			uInteralOriginal = br.ReadUInt16();
			attchClipboard = br.ReadUInt32();
			attchDelete = br.ReadUInt32();
			auxLibraries = br.ReadUInt32();
			auxSavedViewGroups = br.ReadUInt32();
			chnIndGroupInfo = br.ReadUInt32();
			ulIndCount = br.ReadUInt32();
			bthSourceIndex = new BTRHEADER(br.ReadBytes(28));
			btiSourceCache = new BTICACHE(br.ReadBytes(10));
			dwDeletedSources = br.ReadUInt32();
			byUIInfoPerm = br.ReadBytes(512);
			// Each auto-reference flag is one bit: byte 156 carries the individual (0x40) and
			// marriage (0x80) enables, and byte 157 carries the prefix and suffix enables; a value
			// of 0xC0 at byte 156 sets both enables.
			bAutoRefInd = ((byUIInfoPerm[156] & 0x40) == 0x40);
			bAutoRefMrg = ((byUIInfoPerm[156] & 0x80) == 0x80);
			bAutoRefIndUsePrefix = ((byUIInfoPerm[157] & 0x04) == 0x04);
			bAutoRefMrgUsePrefix = ((byUIInfoPerm[157] & 0x08) == 0x08);
			bAutoRefIndUseSuffix = ((byUIInfoPerm[157] & 0x10) == 0x10);
			bAutoRefMrgUseSuffix = ((byUIInfoPerm[157] & 0x20) == 0x20);
			// BitConverter reads in host byte order; a zero chain number makes the matching
			// DBGetAutoRef* method return an empty string without touching AUX.
			chnAutoRefIndPrefix = BitConverter.ToUInt32(byUIInfoPerm, 162);
			chnAutoRefIndSuffix = BitConverter.ToUInt32(byUIInfoPerm, 166);
			chnAutoRefMrgPrefix = BitConverter.ToUInt32(byUIInfoPerm, 170);
			chnAutoRefMrgSuffix = BitConverter.ToUInt32(byUIInfoPerm, 174);
			byStyleInfoPerm = br.ReadBytes(392);
			byStyleInfoRevert = br.ReadBytes(6);


			//we dont even bother reading these in if the version is <= 40 as we now import the stylesheet from the blobs, source images and themes, * we don't support drag drop too to import them FWIW, or import of these as we dont need files state
			if (!IsFTWVersionPre40())
			{
				// Only reached when uInternal is above 28, so for older files these fields keep
				// their defaults and byEmptySpace stays null.
				wHoldEmpty =  br.ReadUInt16();
				stStyleInfoSave = br.ReadUInt32();
				chainToDoItems = br.ReadUInt32();
				chnFactLabels = br.ReadUInt32();
				byEmptySpace = br.ReadBytes(1746);
			}
			// Stream objects and the OLE cache are created after all parsing, so a parse exception
			// leaves the instance unconstructed rather than half-wired.
			m_isw = isw;
			INDfileobj = new FileObject();
			AUXfileobj = new FileObject();
			SRCfileobj = new FileObject();
			m_oleobjFiles = new Dictionary<string, string>();
        }

        public bool IsFTWVersion16() {
			return uInternal == 38;

		}
		public bool IsFTWVersion2006() {
			return uInternal == 38;
		}

		public bool IsFTWVersionPre90() {
			return uInternal <= 33;
		}

		// 
		// IsFTWVersionPre50 - Check if file was created by FTW version before 5.0 
		//		
		public bool IsFTWVersionPre50() {
			return uInternal <= 29;
		}
		// 
		// IsFTWVersionPre40 - Check if file was created by FTW version before 4.0 
		//		
		public bool IsFTWVersionPre40() {
			return uInternal <= 28;
		}

		/// <summary>
		/// The order of checks matters: uInternal 38 yields 7 before the Pre90 test is reached, 30
		/// yields 5 because it is at most 33, and 35 falls through to 6.
		/// </summary>
		public ushort DBSrcCitationSize {
			get {
				if (IsFTWVersion16() || IsFTWVersion2006())
					return 7;
				else if (IsFTWVersionPre90())
					return 5;
				else
					return 6;
			}
		}
		/// <summary>
		/// Reads the whole chain into a buffer of at least 10 bytes and decodes exactly uLength
		/// bytes as UTF-16, so a 6-byte chain gives 3 characters. If DBChainRead rejects the chain,
		/// the zeroed buffer decodes to null characters rather than an empty string.
		/// </summary>
		public string DBGetAutoRefIndPrefix() {
			if (chnAutoRefIndPrefix != 0) {
				UInt32 uLength = DBChainLength(chnAutoRefIndPrefix);
				byte[] barray = new byte[Math.Max(10, uLength)];
				DBChainRead(chnAutoRefIndPrefix, barray, 0, (UInt16)uLength);
				string lpwzBuffer = Encoding.Unicode.GetString(barray, 0, (int)uLength);
				return lpwzBuffer;
			}
			return string.Empty;
		}
		public string DBGetAutoRefIndSuffix() {
			if (chnAutoRefIndSuffix != 0) {
				UInt32 uLength = DBChainLength(chnAutoRefIndSuffix);
				byte[] barray = new byte[Math.Max(10, uLength)];
				DBChainRead(chnAutoRefIndSuffix, barray, 0, (UInt16)uLength);
				string lpwzBuffer = Encoding.Unicode.GetString(barray, 0, (int)uLength);

				return lpwzBuffer;
			}
			return string.Empty;
		}
		public string DBGetAutoRefMrgPrefix() {
			if (chnAutoRefMrgPrefix != 0) {
				UInt32 uLength = DBChainLength(chnAutoRefMrgPrefix);
				byte[] barray = new byte[Math.Max(10, uLength)];
				DBChainRead(chnAutoRefMrgPrefix, barray, 0, (UInt16)uLength);
				string lpwzBuffer = Encoding.Unicode.GetString(barray, 0, (int)uLength);
				return lpwzBuffer;
			}
			return string.Empty;
		}
		public string DBGetAutoRefMrgSuffix() {
			if (chnAutoRefMrgSuffix != 0) {
				UInt32 uLength = DBChainLength(chnAutoRefMrgSuffix);
				byte[] barray = new byte[Math.Max(10, uLength)];
				DBChainRead(chnAutoRefMrgSuffix, barray, 0, (UInt16)uLength);
				string lpwzBuffer = Encoding.Unicode.GetString(barray, 0, (int)uLength);

				return lpwzBuffer;
			}
			return string.Empty;
		}

		/// <summary>
		/// The entry count comes from the in-memory B-tree header, not from walking the leaves.
		/// </summary>
		public UInt32 DBSourceGetNumberSources() {
			return bthSourceIndex.biEntries;
		}

		/// <summary>
		/// Finds the uNth entry (zero-based) of the source B-tree by choosing the cheapest start:
		/// the first leaf, the final leaf, or a descent from the root when more than 504 steps
		/// remain. It then walks leaf by leaf using btsNext/btsPrev, leaving the position in
		/// btiSourceCache.
		/// </summary>
		public UInt32 DBSourceGetOrder(UInt32 uNth) {
			UInt32 biEntiresSource = DBSourceGetNumberSources();
			int lTraverse = 505;

			// Set to head
			// If this is closer than last cache, reset to head
			if (Math.Abs(lTraverse) > (int)uNth) {
				lTraverse = (int)uNth;
				btiSourceCache.btsLeaf = bthSourceIndex.btsFirstLeaf;
				btiSourceCache.uOffset = 0;
			}
			// Set to foot
			// If this is closer than last cache, reset to foot
			if (Math.Abs((int)biEntiresSource - 1 - (int)uNth) < Math.Abs(lTraverse)) {
				lTraverse = (int)uNth - ((int)biEntiresSource - 1);
				if (Math.Abs(lTraverse) <= 504) {
					btiSourceCache.btsLeaf = bthSourceIndex.btsFinalLeaf;
					CBtrLeaf lptrLeaf = new CBtrLeaf(SRCfileobj, btiSourceCache.btsLeaf);
					btiSourceCache.uOffset = (short)(lptrLeaf.uEntries - 1);
				}
			}
			if (Math.Abs(lTraverse) > 504) {
				UInt32 biToSkip = (UInt32)uNth;
				UInt32 btsBranch = bthSourceIndex.btsRoot;
				// Each branch entry's DwCount is the number of entries beneath it, so counts are
				// subtracted until one exceeds the remaining skip, and the descent continues into
				// that child. One pass is made per level above the leaves.
				for (uint lLevel = bthSourceIndex.ulLevels; lLevel > 1; lLevel--) {
					CBtrBranch lptrBranch = new CBtrBranch(SRCfileobj, btsBranch);
					bool fGetOut = true;
					ushort uSearch = 0;
					/* Descend branches */
					while (fGetOut) {
						if (lptrBranch.bbeBranchEntry[uSearch].DwCount <= biToSkip) {
							biToSkip = biToSkip - lptrBranch.bbeBranchEntry[uSearch].DwCount;
						}
						else {
							fGetOut = false;
							btsBranch = lptrBranch.bbeBranchEntry[uSearch].BtsNode;
						}
						uSearch++;
					}
				}

				btiSourceCache.btsLeaf = btsBranch;
				btiSourceCache.uOffset = (short)biToSkip;
				lTraverse = 0;
			}

			/* Traverse leaves & skip wouldn't work here, cos we want to keep */
			/* the leaf to prev pointer up to date */
			while (lTraverse != 0) {
				CBtrLeaf lptrLeaf = new CBtrLeaf(SRCfileobj, btiSourceCache.btsLeaf);

				// Forward step: when the target lies past this leaf, the walk moves to btsNext and
				// subtracts the entries left in the current leaf; otherwise the offset simply
				// advances.
				if (lTraverse >= 0) {
					if (btiSourceCache.uOffset + lTraverse >= lptrLeaf.uEntries) {
						btiSourceCache.btsLeaf = lptrLeaf.btsNext;
						lTraverse -= lptrLeaf.uEntries - btiSourceCache.uOffset;
						btiSourceCache.uOffset = 0;
					}
					else {
						btiSourceCache.uOffset += (short)lTraverse;
						lTraverse = 0;
					}
				}
				else {
					// -1 is the marker left by a backward step. It is resolved against the newly
					// loaded leaf's entry count, so with 8 entries the offset becomes 7 before
					// moving further back.
					if (btiSourceCache.uOffset == -1)
					{
						btiSourceCache.uOffset = (short)(lptrLeaf.uEntries - 1);
					}
					// Backward step: moving to the previous leaf consumes uOffset+1 entries. From
					// offset 4 with lTraverse -9, the walk reaches the previous leaf with -4 left.
					if (-lTraverse > btiSourceCache.uOffset) {
						btiSourceCache.btsLeaf = lptrLeaf.btsPrev;
						lTraverse += btiSourceCache.uOffset + 1;
						btiSourceCache.uOffset = -1;
					}
					else {
						btiSourceCache.uOffset += (short)lTraverse;
						lTraverse = 0;
					}
				}
			}

			btiSourceCache.biExternal = uNth;

			CBtrLeaf lptrLeaf1 = new CBtrLeaf(SRCfileobj, btiSourceCache.btsLeaf);
			if (btiSourceCache.uOffset == -1) /* the case where we skipped to end */
			{
				btiSourceCache.uOffset = (short)(lptrLeaf1.uEntries - 1);
			}
			return lptrLeaf1.entryEntry[btiSourceCache.uOffset];

		}

		/// <summary>
		/// Loads the source's AUX record, then pulls each field from the same line by its part
		/// index. The attachment part is a 4-character string that DBWCharToChain turns back into a
		/// chain number.
		/// </summary>
		public Source DBSourceGetSource(UInt32 srcSrc) {
			/* Read the source info */
			AuxRecord aux = new AuxRecord(AUXfileobj, srcSrc);

			UInt32 lnSrcSrc = aux.unContents.src.lineSourceLine;
			return new Source(srcSrc, DBLineToStr(lnSrcSrc, FIELDCODE.SRC_TITLE),
				DBLineToStr(lnSrcSrc, FIELDCODE.SRC_AUTHOR),
				DBLineToStr(lnSrcSrc, FIELDCODE.SRC_PUBFACTS),
				DBLineToStr(lnSrcSrc, FIELDCODE.SRC_MEDIUM),
				DBLineToStr(lnSrcSrc, FIELDCODE.SRC_CALLNUM),
				DBLineToStr(lnSrcSrc, FIELDCODE.SRC_LOCATION),
				DBLineToStr(lnSrcSrc, FIELDCODE.SRC_COMMENTS),
				DBLineToStr(lnSrcSrc, FIELDCODE.SRC_QUALITY),
				DBWCharToChain(DBLineToStr(lnSrcSrc, FIELDCODE.SRC_ATTCHCHAIN))
				);
		}

		public string DBSourceGetSourceTitle(UInt32 srcSrc) {
			/* Read the source info */
			AuxRecord aux = new AuxRecord(AUXfileobj, srcSrc);

			UInt32 lnSrcSrc = aux.unContents.src.lineSourceLine;
			return DBLineToStr(lnSrcSrc, FIELDCODE.SRC_TITLE);
		}

		/* Attach Chains */
		public ushort DBSrcAttch_GetNumAttchs(UInt32 chain) {
			byte[] ptr = new byte[10];

			DBChainRead(chain, ptr, 0, 10);

			SRCATTCHHEADER attchheader = new SRCATTCHHEADER(ptr);
			if (attchheader.fcChain == FIELDCODE.SRC_ATTCHCHAIN)
				return attchheader.wNumEntries;
			else
				return 0;
		}

		/// <summary>
		/// Entries are uints stored right after the 10-byte header, so entry 2 is read from bytes 8
		/// to 11 of the copied block. A zero chain, an empty header or an out-of-range index
		/// returns 0.
		/// </summary>
		public UInt32 DBSrcAttch_GetAttchsNth(UInt32 chain, ushort wEntry) {
			if (chain == 0)
				return 0;

			UInt32 numRecords = DBSrcAttch_GetNumAttchs(chain);
			if (numRecords == 0 || wEntry >= numRecords)
				return 0;

			byte[] ptr = new byte[4 * numRecords];

			DBChainRead(chain, ptr, 10, (UInt16)(sizeof(UInt32) * numRecords));

			return BitConverter.ToUInt32(ptr, 4 * wEntry);
		}

		/// <summary>
		/// Rebuilds a 32-bit chain number from four UTF-16 characters, keeping only the low nibble
		/// of each byte; any other length returns 0. Character k becomes output byte k, with the
		/// low byte's nibble on top and the high byte's nibble below, so a character 0x0041 yields
		/// byte 0x10.
		/// </summary>
		public UInt32 DBWCharToChain(string lpwzBuffer) {
			if (lpwzBuffer.Length != 4)
				return 0;

			byte[] c = Encoding.Unicode.GetBytes(lpwzBuffer);
			byte[] mask = new byte[8];

			for (int i = 0; i < 8; i++)
				mask[i] = 0x0F;

			// BitArray numbers bits from bit 0 of byte 0, so bits 8 to 11 are the low nibble of
			// the second byte (the high byte of the first character).
			BitArray j = new BitArray(c);
			BitArray ba = new BitArray(mask);
			j.And(ba);

			BitArray result = new BitArray(32);

			// i0..i3 => o8..o11
			for (int i = 0; i < 4; i++)
				result[i] = j[i + 8];
			// i4..i7 => o4..o7
			for (int i = 4; i < 8; i++)
				result[i] = j[i - 4];
			// i8..i11 => o24..o27
			for (int i = 8; i < 12; i++)
				result[i] = j[i + 16];
			// i12..i15 => o12..o15
			for (int i = 12; i < 16; i++)
				result[i] = j[i + 4];

			// i16..i19 => o0..o3
			for (int i = 16; i < 20; i++)
				result[i] = j[i + 24];
			// i20..i23 => o20..o23
			for (int i = 20; i < 24; i++)
				result[i] = j[i + 12];

			// i24..i27 => o16..o19
			for (int i = 24; i < 28; i++)
				result[i] = j[i + 32];
			// i28..i31 => o28..o31
			for (int i = 28; i < 32; i++)
				result[i] = j[i + 20];

			// CopyTo packs result[0] into the lowest bit of the int, so the first character sets
			// the least significant output byte.
			int[] array = new int[1];
			result.CopyTo(array, 0);
			return (UInt32)array[0];
		}

		/// <summary>
		/// Only date, line and source-reference field types have a fact counterpart; everything
		/// else maps to FACT_INVALID.
		/// </summary>
		public static FACT_TYPE DBFCTypetoFactType(FIELDTYPE fcType) {
			/* For the Labels Extended Editor */
			switch (fcType) {
				case FIELDTYPE.FIELD_DATE:
					return FACT_TYPE.FACT_DATE;
				case FIELDTYPE.FIELD_LINE:
					return FACT_TYPE.FACT_LOC;
				case FIELDTYPE.FIELD_SRCREF:
					return FACT_TYPE.FACT_CITE;
				default:
					return FACT_TYPE.FACT_INVALID;
			}
		}

		/// <summary>
		/// Returns the sibling field code holding the requested kind of data for the same fact.
		/// External and source codes are first shifted back into the internal range, then shifted
		/// forward by the offset for fcType; dates always stay on the internal code.
		/// </summary>
		public static FIELDCODE DBGetRelatedFC(FIELDCODE fc, FIELDTYPE fcType) {

			/* For the Labels Extended Editor */
			if (CFACT.m_IsExtFactFC(fc)) {
				// Extended-fact codes use the CFACT mapping tables instead of range arithmetic; an
				// unmapped code (0xFFFF) yields FIELDCODE_NONE.
				UInt16 fact = CFACT.m_MapFCtoFact(fc);
				if (fact == 0xFFFF) {
					return FIELDCODE.FIELDCODE_NONE;
				}
				return CFACT.m_MapFacttoFC(fact, DBFCTypetoFactType(fcType));
			}

			if (fc >= FIELDCODE.IND_FIRST_EXTERNAL && fc <= FIELDCODE.IND_LAST_EXTERNAL)
				fc = fc - (FIELDCODE.IND_FIRST_EXTERNAL - FIELDCODE.IND_FIRST_INTERNAL);
			else if (fc >= FIELDCODE.IND_FIRST_SRC_EXTERNAL && fc <= FIELDCODE.IND_LAST_SRC_EXTERNAL)
				fc = fc - (FIELDCODE.IND_FIRST_SRC_EXTERNAL - FIELDCODE.IND_FIRST_INTERNAL);
			else if (fc >= FIELDCODE.FAM_FIRST_EXTERNAL && fc <= FIELDCODE.FAM_LAST_EXTERNAL)
				fc = fc - (FIELDCODE.FAM_FIRST_EXTERNAL - FIELDCODE.FAM_FIRST_INTERNAL);
			else if (fc >= FIELDCODE.FAM_FIRST_SRC_EXTERNAL && fc <= FIELDCODE.FAM_LAST_SRC_EXTERNAL)
				fc = fc - (FIELDCODE.FAM_FIRST_SRC_EXTERNAL - FIELDCODE.FAM_FIRST_INTERNAL);
			else if ((fc < FIELDCODE.IND_FIRST_INTERNAL || fc > FIELDCODE.IND_LAST_INTERNAL)
				&& (fc < FIELDCODE.FAM_FIRST_INTERNAL || fc > FIELDCODE.FAM_LAST_INTERNAL)) {
				// Codes outside both internal ranges only toggle between the three name, death
				// cause and medical pairs; any other such code is returned unchanged.
				if (fc == FIELDCODE.IND_NAME || fc == FIELDCODE.IND_NAME_SOURCE)
					return fcType == FIELDTYPE.FIELD_SRCREF ? FIELDCODE.IND_NAME_SOURCE : FIELDCODE.IND_NAME;
				if (fc == FIELDCODE.IND_DEATH_CAUSE || fc == FIELDCODE.IND_DEATH_CAUSE_SOURCE)
					return fcType == FIELDTYPE.FIELD_SRCREF ? FIELDCODE.IND_DEATH_CAUSE_SOURCE : FIELDCODE.IND_DEATH_CAUSE;
				if (fc == FIELDCODE.IND_MEDICAL || fc == FIELDCODE.IND_MEDICAL_SOURCE)
					return fcType == FIELDTYPE.FIELD_SRCREF ? FIELDCODE.IND_MEDICAL_SOURCE : FIELDCODE.IND_MEDICAL;
				return fc;
			}

			// The FieldTable class decides whether individual or family offsets apply, so fc must
			// already be internal at this point for the index to be valid.
			if (FIELDINFO.FieldTable[(int)fc].dbcClass == TaldaTor.FTM.Import.FTW.DBCLASS.DBCLASS_IND) {
				if (fcType == FIELDTYPE.FIELD_DATE) {
					return fc;
				}
				if (fcType == FIELDTYPE.FIELD_LINE) {
					return fc + (FIELDCODE.IND_FIRST_EXTERNAL - FIELDCODE.IND_FIRST_INTERNAL);
				}
				if (fcType == FIELDTYPE.FIELD_SRCREF) {
					return fc + (FIELDCODE.IND_FIRST_SRC_EXTERNAL - FIELDCODE.IND_FIRST_INTERNAL);
				}
				return fc;
			}


			if (fcType == FIELDTYPE.FIELD_DATE) {
				return fc;
			}
			if (fcType == FIELDTYPE.FIELD_LINE) {
				return fc + (FIELDCODE.FAM_FIRST_EXTERNAL - FIELDCODE.FAM_FIRST_INTERNAL);
			}
			if (fcType == FIELDTYPE.FIELD_SRCREF) {
				return fc + (FIELDCODE.FAM_FIRST_SRC_EXTERNAL - FIELDCODE.FAM_FIRST_INTERNAL);
			}

			return fc;
		}

		/// <summary>
		/// Chain record n occupies bytes n*64 to n*64+63 of the AUX stream: next-chain uint,
		/// total-length uint, then the payload. The byte at record offset 59 is compared with 113
		/// and reports length 0 when it matches, just as DBChainRead returns 0 when fcFieldCode is
		/// 113.
		/// </summary>
		public uint DBChainLength(uint chnChain)
		{
			
			if (chnChain == 0)
				return 0;

			byte[] chnRec = new byte[64];

			AUXfileobj.Seek(chnChain * 64L,SeekOrigin.Begin);
			AUXfileobj.Read(chnRec, 0, 64);
			BinaryReader br = new BinaryReader(new MemoryStream(chnRec));
			uint chnNext = br.ReadUInt32(); //chnNext
			uint length = br.ReadUInt32(); //length
			br.ReadBytes(51); //chnRec.unContents.
			if (br.ReadByte() == 113)
				return 0;
			else
				return length;

		}

		// 
		// DBChainRead - Read a chain into a buffer 
		// 
		// 	 Entry:	chnChain - Chain reference 
		// 				lpbyBuffer - Contents of chain returned here, must reserve one extra byte for size of 
		// 				uCopyPointSrc - offset to start copying 
		// 				uCopySize - # bytes to copy in 

		// 	 Exit:  Size of data read 
		public ushort DBChainRead(UInt32 chnChain, byte[] lpbyBuffer, UInt16 uCopyPointSrc, UInt16 uCopySize) {
			ushort uChnRecRead;
			ushort uCopyStart = 0;
			ushort uCopyLeft = uCopySize;

			bool bFirstRec = true;

			if (chnChain == 0)
				return 0;


			// The loop ends on the byte count rather than on a zero chnNext, which is why the
			// up-front length check on the first record is needed.
			while (uCopyLeft != 0) {
				AuxRecord chnrec = new AuxRecord(AUXfileobj, chnChain);

				if (chnrec.fcFieldCode == 113)
					return 0;

				if (bFirstRec) {
					if (chnrec.unContents.chnrec.ulLength < (uint)(uCopyPointSrc + uCopyLeft))
						return 0;
					bFirstRec = false;
				}

				if (uCopyPointSrc < 50) {
					uChnRecRead = (ushort)Math.Min(uCopyLeft, 50 - uCopyPointSrc);

					Array.Copy(chnrec.unContents.chnrec.byMemory, (int)uCopyPointSrc, lpbyBuffer, uCopyStart, (int)uChnRecRead);
					uCopyStart += uChnRecRead;       /* For next pass, if necessary */
					uCopyLeft -= uChnRecRead;
					uCopyPointSrc = 0;
				}
				else
					uCopyPointSrc -= 50;

				chnChain = chnrec.unContents.chnrec.chnNext;
			}

			return (UInt16)uCopySize;
		}

		// 
		// DBGetFactRef - Returns the FACTREF structure at the given FACTNUM 
		// from FIELDREF.  This routine also checks for the bySubcode 
		// of the retreived factnum and does an exact compare. The default 
		// bySubcode for the CP library is usually 0xFF, so this will essentially 
		// return the FACTNUM % on the chain 
		// 
		// 	 Entry:	FIELDREF, Factnum, bySubcode 
		// 	 Exit:  {FACTREF, updated STORAGEINFO *}, bSuccess 
		// 
		// Note: The algorithm used to return this data is "brute force".  It 
		//  reads through data until the subcode exacty matches the 
		//  request and then decrements the factnum. 
		// 
		// IMPORTANT NOTE!!!! This routine should NOT be used directly to 
		// access any person/fact data. It should only be used to access source citations. 
		// Visit all access to person data to correctly handle extended facts!! 

		public void DBGetFactRef(FIELDREF fieldref, UInt16 factnum, FACTREF factref, byte bySubcode) {
			byte[] Buffer;

			if (bySubcode == 0xff) {
				Buffer = new byte[17];
				if (DBChainRead(fieldref.chain, Buffer, (UInt16)(factnum * 17), 17) > 0) {
					factref.factrefstorage = new FACTREFSTORAGE(Buffer);
					if (20 == fieldref.fact) {
						/* For new FACTPRT to unsorted fact, make sure date is empty */
						factref.factrefstorage.date = DATE.dateEmpty;
						factref.name = new Name(DBLineToStr(factref.factrefstorage.line, FIELDCODE.IND_NAME));
					}
					return;
				}

                factref.factrefstorage.bySubcode = 0; /* Creates an empty subreference */
			}
			else {/* search storage for sub */
				UInt16 cItems = (UInt16)(DBChainLength(fieldref.chain) / 17);
				for (UInt16 istg = 0; (istg < cItems); istg++) {
					Buffer = new byte[17];
					DBChainRead(fieldref.chain, Buffer, (UInt16)(istg * 17), 17);
					factref.factrefstorage = new FACTREFSTORAGE(Buffer);
					if (factref.factrefstorage.bySubcode == bySubcode) {
						if (factnum > 0)
							factnum--;
						else {
							if (20 == fieldref.fact) {
								/* For new FACTPRT to unsorted fact, make sure date is empty */
								factref.factrefstorage.date = DATE.dateEmpty;
								factref.name = new Name(DBLineToStr(factref.factrefstorage.line, FIELDCODE.IND_NAME));
							}
							return;
						}
					}
				}
                // On a failed search the cleared record carries the requested subcode.
                factref.factrefstorage.bySubcode = bySubcode; /* preserve last subcode read */
			}

			factref.factrefstorage.date = DATE.dateEmpty;
			factref.factrefstorage.line = factref.factrefstorage.srcref = 0; // Null

		}

		/* Line functions, note that lines cannot cross page boundaries */
		public ushort DBLineGetNumParts(UInt32 lineLine) {
			UInt16 uLength;
			byte[] lpwzBuffer, lpbyBuffer;
			int i;

			if (lineLine == 0)
				return 0;

			uLength = (UInt16)DBChainLength(lineLine);

			lpbyBuffer = new byte[uLength];
			DBChainRead(lineLine, lpbyBuffer, 0, uLength);

			/* Always has at least one part & that part is preceded by auxillary code */
			lpwzBuffer = lpbyBuffer;
			i = 1;

			string strLine = UnicodeByteArrayToString(lpwzBuffer, 0);
			UInt16 uOffset = (ushort)((strLine.Length + 1) * sizeof(UInt16));
			while (uLength > uOffset) {
				strLine = UnicodeByteArrayToString(lpwzBuffer, uOffset);
				uOffset = (ushort)(uOffset + ((strLine.Length + 1) * sizeof(UInt16)));
				i++;
			}

			return (ushort)i;
		}

		/// <summary>
		/// uPart 0 returns the string starting at byte 0, and uPart 2 the third string. A line with
		/// too few parts returns an empty string instead of the last part found.
		/// </summary>
		public string DBLineGetPointer(UInt32 lineLine, UInt16 uPart) {
			UInt16 uLength;
			byte[] lpwzBuffer;
			byte[] lpbyBuffer;
			int i;

			uPart = (ushort)(uPart + 1); /* For auxillary code */

			if (lineLine == 0)
				return string.Empty;

			uLength = (UInt16)DBChainLength(lineLine);

			lpbyBuffer = new byte[uLength];
			DBChainRead(lineLine, lpbyBuffer, 0, uLength);

			/* Always has at least one part & that part is preceded by auxillary code */
			lpwzBuffer = lpbyBuffer;
			i = 1;

			string strLine = UnicodeByteArrayToString(lpwzBuffer, 0);
			UInt16 uOffset = (ushort)((strLine.Length + 1) * sizeof(UInt16));
			while (i != uPart && uLength > uOffset) {
				strLine = UnicodeByteArrayToString(lpwzBuffer, uOffset);
				uOffset = (ushort)(uOffset + ((strLine.Length + 1) * sizeof(UInt16)));
				i++;
			}

            if (i == uPart)
                return strLine;
            else 
				return string.Empty;
		}


		/// <summary>
		/// The part index comes from the static FieldTable, so fcField must be a valid table index
		/// unless it is an extended-fact code.
		/// </summary>
		public string DBLineToStr(UInt32 lineLine, FIELDCODE fcField) {
			ushort uPart;

			if (lineLine == 0)
				return string.Empty;

			if (!CFACT.m_IsExtFactFC(fcField))
				uPart = FIELDINFO.FieldTable[(int)fcField].uLinePart;
			else
				uPart = 0; /* Extended facts are always line part 0 */

			return DBLineGetPointer(lineLine, uPart);

		}

		public void DBLineToName(FIELDCODE fc, UInt32 line, Name name) {
			string x = DBLineToStr(line, fc);
		}

		// 
		// DBGetFactInfo - Get factinfo structure from INDREF 
		//		
		public void DBGetFactInfo(List<FACTLABEL> factList) {
			// Collects one label per individual-class fact code, in code order, appending to the
			// caller's list.
			UInt16 uFactCode = CFACT.m_GetNumFactCode(this, FACT_CLASS.CLASS_IND);
			for (UInt16 i = 0; i < uFactCode; i++) {
				factList.Add(CFACT.m_GetFactLabelNth(this, i, FACT_CLASS.CLASS_IND));
			}
		}

		/// <summary>
		/// Each chain record's 50-byte payload holds up to eight FIELDREF entries, and a zero chain
		/// ends the record's list early. A fact missing from the whole chain returns FIELDREF(0,
		/// 0).
		/// </summary>
		public FIELDREF DBGetFieldRef(UInt32 chain, ushort fact) {
			while (chain != 0) {
				AuxRecord chnrec = new AuxRecord(AUXfileobj, chain);

				FIELDREF_RECORD fieldref_record = new FIELDREF_RECORD(chnrec.unContents.chnrec.byMemory);

				for (int j = 0; (j < 8 && fieldref_record.fieldref[j].chain != 0); j++) {
					if (fieldref_record.fieldref[j].fact == fact)
						return fieldref_record.fieldref[j];
				}

				chain = chnrec.unContents.chnrec.chnNext;
			}

			return new FIELDREF(0, 0);
		}

		/// <summary>
		/// The chain is a flat array of uints, and ulNth is 1-based, with 0 meaning the last one. A
		/// 12-byte chain has max 3, so 0 becomes 3 and reads offset 8. Indexes above max return 0,
		/// and a failed read leaves the buffer zeroed.
		/// </summary>
		public uint DBGetAttch(uint chain, uint ulNth)
		{
			byte[] x = new byte[4];
			// If requesting the head, get the number of records
			uint max = DBChainLength(chain) / sizeof(uint);
			if (ulNth > max) {
				return 0;
			}
			else if (ulNth == 0) {
				ulNth = max;
			}

			// Zero based indexing
			if (ulNth > 0) {
				ulNth--;
			}

			// convert a chunk of 4 bytes into a uint
			DBChainRead(chain, x, (ushort)(ulNth * sizeof(uint)), sizeof(uint));
			return FtwConstant.ByteArrayToUint(x);
		}
		/// <summary>
		/// The attachment record's payload supplies the FILEID; attachment 0 maps to FILEID(0, 0),
		/// which DBGetNote and DBGetBookTextItem treat as no item.
		/// </summary>
		public FILEID DBGetFileID(uint attch) {
			if (attch == 0)
				return new FILEID(0, 0);

			AuxRecord attchrec = new AuxRecord(AUXfileobj, attch);
			return attchrec.unContents.attch.GetFileID();
		}
		public string DBGetNote(uint chain)
		{
			//we don't allow editing notes because they are in the compound file
			FILEID fidNote = DBGetFileID(DBGetAttch(chain, 1));
			if (fidNote.Equals(new FILEID(0, 0)))
				return string.Empty;
			string lpFileName = fidNote.FileIdName();
			return DBGetRootFileObject(lpFileName);
			
		}
		public string DBGetBookTextItem(uint attch)
		{
			FILEID fidText = DBGetFileID(attch);
			if (fidText.Equals(new FILEID(0, 0)))
				return string.Empty;
			string lpFileName = fidText.FileIdName();
			return DBGetRootFileObject(lpFileName);
		}

		public OLEOBJECTTYPE DBGetOleObjectType(string filename)
		{

			if (string.IsNullOrEmpty(filename))
				return OLEOBJECTTYPE.OLE_NONE;
			// The CompObj stream is tried first, with OBJSITE.DB as the fallback. Lookup
			// exceptions are swallowed, leaving fo null and the result OLE_NONE.
			string fullfilename = FileObject.GetFullPath(filename, "\u0001CompObj");
			FileObject fo = null;
			try
			{
				if (m_isw.foCollection != null && m_isw.foCollection.ContainsKey(fullfilename))
				{
					fo = m_isw.foCollection[fullfilename];
				}
				else
				{
					if (!m_isw.FindSubObject(null, filename, "\u0001CompObj", out fo))
					{
						m_isw.FindSubObject(null, filename, "\u0003OBJSITE.DB", out fo);
					}
				}
			}
			catch
			{
			}
			
			if (fo != null && fo.CanRead)
			{
				string fileType = fo.ReadFromFile();
			
				// Order matters because the tests are substring matches: the generic "document"
				// test must come after the Acrobat and WordPad ones, which contain the same word.
				// The \0-separated patterns match UTF-16 text that was decoded one byte per
				// character.
				if ((fileType.ToUpper().Contains("MICROSOFT OFFICE WORD")) || (fileType.ToUpper().Contains("MICROSOFT WORD")))
					return OLEOBJECTTYPE.OLE_MSWORD;
				else if ((fileType.ToUpper().Contains("MICROSOFT OFFICE EXCEL")) || (fileType.ToUpper().Contains("MICROSOFT EXCEL")))
					return OLEOBJECTTYPE.OLE_EXCEL;
				else if ((fileType.ToUpper().Contains("MICROSOFT OFFICE POWERPOINT")) || (fileType.ToUpper().Contains("MICROSOFT POWERPOINT")))
					return OLEOBJECTTYPE.OLE_PPT;
				else if (fileType.ToUpper().Contains("ACROBAT DOCUMENT"))
					return OLEOBJECTTYPE.OLE_PDF;
				else if (fileType.ToUpper().Contains("MEDIA CLIP"))
					return OLEOBJECTTYPE.OLE_MEDIACLIP;
				else if (fileType.ToUpper().Contains("ADOBE PHOTOSHOP IMAGE"))
					return OLEOBJECTTYPE.OLE_PHOTOSHOP;
				else if (fileType.ToUpper().Contains("PACKAGE"))
					return OLEOBJECTTYPE.OLE_PACKAGE;
				else if (fileType.ToUpper().Contains("PBRUSH"))
					return OLEOBJECTTYPE.OLE_MSPAINT;
				else if (fileType.ToLower().Contains("a\0c\0r\0o\0b\0a\0t\0 \0d\0o\0c\0u\0m\0e\0n\0t"))
					return OLEOBJECTTYPE.OLE_PDF;
				else if (fileType.ToLower().Contains("w\0o\0r\0d\0p\0a\0d\0 \0d\0o\0c\0u\0m\0e\0n\0t"))
					return OLEOBJECTTYPE.OLE_WORDPAD;
				else if (fileType.ToLower().Contains("d\0o\0c\0u\0m\0e\0n\0t"))
					return OLEOBJECTTYPE.OLE_GENERIC_DOCUMENT;
				else
					return OLEOBJECTTYPE.OLE_NONE;

			}
			else
				return OLEOBJECTTYPE.OLE_NONE;
		}

		/// <summary>
		/// Extracts an embedded OLE object into a "&lt;db name&gt; Media" folder beside dbFileName
		/// and returns the written path, or null if the type lookup, path check or native write
		/// fails. Results are cached in m_oleobjFiles, so the Add calls never see a duplicate key.
		/// </summary>
		public string DBGetOleObjectFile(string filename, string dbFileName) {
			if (string.IsNullOrEmpty(filename))
				return null;
			string filepath;
			if (m_oleobjFiles != null && m_oleobjFiles.Count > 0)
				if (m_oleobjFiles.TryGetValue(filename, out filepath))
					return filepath;
			OLEOBJECTTYPE oleobjecttype;
			oleobjecttype = DBGetOleObjectType(filename);
			string fileExtn = null;
			switch (oleobjecttype)
			{
				case OLEOBJECTTYPE.OLE_MEDIACLIP:
				case OLEOBJECTTYPE.OLE_AVI:
					fileExtn = null;
					break;
				case OLEOBJECTTYPE.OLE_MSWORD:
					fileExtn = ".doc";
					break;
				case OLEOBJECTTYPE.OLE_EXCEL:
					fileExtn = ".xls";
					break;
				case OLEOBJECTTYPE.OLE_PPT:
					fileExtn = ".ppt";
					break;
				case OLEOBJECTTYPE.OLE_PDF:
					fileExtn = ".pdf";
					break;
				case OLEOBJECTTYPE.OLE_MSPAINT:
					fileExtn = " - PBRUSH_EXE FILE";
					break;
				case OLEOBJECTTYPE.OLE_PHOTOSHOP:
					fileExtn = ".psd";
					break;
				case OLEOBJECTTYPE.OLE_WORDPAD:
					fileExtn = ".rtf";
					break;
				case OLEOBJECTTYPE.OLE_PACKAGE:
					fileExtn = ".jpg";
					break;
				case OLEOBJECTTYPE.OLE_GENERIC_DOCUMENT:
					fileExtn = ".doc";
					break;
				case OLEOBJECTTYPE.OLE_NONE:
					fileExtn = " - UNKNOWN FILE";
					break;
			}
			var dir = Path.GetDirectoryName(dbFileName) + "\\" + Path.GetFileNameWithoutExtension(dbFileName);
			dir += " Media\\";
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);
			// Drops the last four characters of the object name and appends the type suffix, so a
			// 12-character name keeps its first 8. Media clips get no suffix at all.
			filepath = dir + $"{filename.Substring(0, filename.Length - 4)}{fileExtn}";
			// Rejects names that would resolve outside the media folder before anything is
			// written.
			if (!IsPathUnderDirectory(dir, filepath))
				return null;
			FileObject file = new FileObject();
			if (m_isw.FindFileObject(filename, file) && file != null)
			{
				switch (oleobjecttype)
				{
					case OLEOBJECTTYPE.OLE_MSWORD:
					case OLEOBJECTTYPE.OLE_EXCEL:
					case OLEOBJECTTYPE.OLE_PPT:
						// Word, Excel and PowerPoint objects are written as whole storages, while
						// other types copy a single stream.
						if (OleStg2DocFile(file.FileStorage, filepath))
						{
							m_oleobjFiles.Add(filename, filepath);
							return m_oleobjFiles[filename];
						}
						else
							break;
					case OLEOBJECTTYPE.OLE_PDF:
						FileObject fileobj = new FileObject();
						if (m_isw.FindSubObject(null, filename, "Contents", out fileobj))
						{
							if (OleStm2File(fileobj.FileStream, filepath))
							{
								m_oleobjFiles.Add(filename, filepath);
								return m_oleobjFiles[filename];
							}
						}
						break;
					default:
						FileObject tempFile = new FileObject();
						// Candidate streams are tried in the order Contents, Ole10Native, Package,
						// THUMBNAIL.DB. The first one found is the only one written, so a failed
						// write there does not fall through to the next.
						if (m_isw.FindSubObject(null, filename, "Contents", out tempFile))
						{
							if (OleStm2File(tempFile.FileStream, filepath))
							{
								m_oleobjFiles.Add(filename, filepath);
								return m_oleobjFiles[filename];
							}
						}
						else if (m_isw.FindSubObject(null, filename, "\u0001Ole10Native", out tempFile))
						{
							if (OleStm2File(tempFile.FileStream, filepath))
							{
								m_oleobjFiles.Add(filename, filepath);
								return m_oleobjFiles[filename];
							}
						}
						else if (m_isw.FindSubObject(null, filename, "Package", out tempFile))
						{
							if (OleStm2File(tempFile.FileStream, filepath))
							{
								m_oleobjFiles.Add(filename, filepath);
								return m_oleobjFiles[filename];
							}
						}
						else if (m_isw.FindSubObject(null, filename, "\x0003THUMBNAIL.DB", out tempFile))
							if (OleStm2File(tempFile.FileStream, filepath))
							{
								m_oleobjFiles.Add(filename, filepath);
								return m_oleobjFiles[filename];
							}
						break;
				}
			}
			return null;
		}
		/// <summary>
		/// Both paths are normalised first, and a separator is appended to the base so that "X
		/// Media2\f" is not accepted under "X Media". Comparison ignores case, and any path
		/// exception counts as outside.
		/// </summary>
		private static bool IsPathUnderDirectory(string baseDir, string path)
		{
			try
			{
				string fullBase = Path.GetFullPath(baseDir);
				if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
					fullBase += Path.DirectorySeparatorChar;
				string fullPath = Path.GetFullPath(path);
				return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}
		public string DBGetBitmapPath(string filename)
		{
			// The first 16 bytes of OBJDATA.DB are skipped and the rest is decoded as UTF-16 text.
			string fullfilename = FileObject.GetFullPath(filename, "\x0003OBJDATA.DB");//OBJDATA.DB only gets the image not the thumbnail
			FileObject fo =null;
			if (m_isw.foCollection != null && m_isw.foCollection.ContainsKey(fullfilename))
				fo = m_isw.foCollection[fullfilename];
			else
				m_isw.FindSubObject(null, filename, "\x0003OBJDATA.DB", out fo);
			if (fo != null && fo.CanRead)
			{
				byte[] structdata = new byte[(int)fo.Length];
				var n = fo.Read(structdata, 0, (int)fo.Length);
				// Rewinding lets the same cached FileObject be read again by a later call.
				fo.Seek(0, SeekOrigin.Begin);
				var filter0 = new MemoryStream();
				filter0.Write(structdata, 16, (int)fo.Length - 16);
				filter0.Seek(0, SeekOrigin.Begin);
				var filter1 = new StreamReader(filter0, Encoding.Unicode);
				return filter1.ReadToEnd();
			}
			return null;
		}
		/// <summary>
		/// Returns the whole IMAGE.DB or THUMBNAIL.DB stream as raw bytes, or null when the stream
		/// is missing or unreadable.
		/// </summary>
		public byte[] DBGetBitmapData(string filename, bool bThumbnail)
		{
			byte[] imagedata = new byte[0];
			string fullfilename = FileObject.GetFullPath(filename, bThumbnail ? "\u0003THUMBNAIL.DB" : "\u0003IMAGE.DB");
			FileObject fo = null;
			if (m_isw.foCollection != null && m_isw.foCollection.ContainsKey(fullfilename))
				fo = m_isw.foCollection[fullfilename];
			else
				m_isw.FindSubObject(null, filename, bThumbnail ? "\u0003THUMBNAIL.DB" : "\u0003IMAGE.DB", out fo);
			if (fo != null && fo.CanRead)
			{
				imagedata = new byte[(int)fo.Length];
				var n = fo.Read(imagedata, 0, (int)fo.Length);
				fo.Seek(0, SeekOrigin.Begin);
				return imagedata;
			}
			return null;
		}

		

		/// <summary>
		/// When the bytes are not a decodable image the result is null, but imagedata still holds
		/// the raw stream; it stays empty only when the stream is missing.
		/// </summary>
		public System.Drawing.Bitmap DBGetBitmap(string filename, bool bThumbnail, out byte[] imagedata) {
			imagedata = new byte[0];
			string fullfilename = FileObject.GetFullPath(filename, bThumbnail ? "\u0003THUMBNAIL.DB" : "\u0003IMAGE.DB");
			FileObject fo = null;
			if (m_isw.foCollection != null && m_isw.foCollection.ContainsKey(fullfilename))
				fo = m_isw.foCollection[fullfilename];
			else
				m_isw.FindSubObject(null, filename, bThumbnail ? "\u0003THUMBNAIL.DB" : "\u0003IMAGE.DB", out fo);
			if (fo != null && fo.CanRead)
			{
				imagedata = new byte[(int)fo.Length];
				var n = fo.Read(imagedata, 0, (int)fo.Length);
				fo.Seek(0, SeekOrigin.Begin);
			}
			else
				return null;
			System.Drawing.Bitmap bmp=null;

			try {
				bmp = new System.Drawing.Bitmap(new MemoryStream(imagedata, 0, imagedata.Length));
			} catch (Exception) {
			}
			return bmp;
		}

        /// <summary>
        /// The name is looked up as-is in foCollection before searching the root storage, and text
        /// is decoded with code page 1252; a missing stream yields an empty string.
        /// </summary>
        public string DBGetRootFileObject(string filename)
		{
			FileObject fo = null;
			if (m_isw.foCollection != null && m_isw.foCollection.ContainsKey(filename))
				fo=m_isw.foCollection[filename];
			else
				m_isw.FindRootObject(filename, out fo);
			if (fo != null && fo.CanRead) {
                return fo.ReadFromFile(_noteEncoding);
			}
			return string.Empty;
		}
		/// <summary>
		/// Scans two bytes at a time from the start for a 00 00 pair and decodes up to it, so 41 00
		/// 42 00 00 00 gives "AB". Without a terminator the rest of the array is decoded. Code
		/// points 150 and 151 are then replaced with en and em dashes, their characters in code
		/// page 1252.
		/// </summary>
		public static string UnicodeByteArrayToString(byte[] byteArray, ushort uStartPosition) {
			string retVal = null;
			bool IsTwoConsecutiveNulls = false;
			for (int i = uStartPosition; i < byteArray.Length - 1; i += 2) {
				if (byteArray[i] == 0 && byteArray[i + 1] == 0) {
					IsTwoConsecutiveNulls = true;
					retVal = Encoding.Unicode.GetString(byteArray, uStartPosition, Math.Max(0, i - uStartPosition));
					break;
				}
			}
			if (IsTwoConsecutiveNulls == false) {
				retVal = Encoding.Unicode.GetString(byteArray, uStartPosition, byteArray.Length - uStartPosition);
			}
			if (!string.IsNullOrEmpty(retVal)) {
				retVal = retVal.Replace((char)150, '–');
				retVal = retVal.Replace((char)151, '—');
			}
			return retVal;
		}

		/// <summary>
		/// Builds a fresh record from AUXfileobj on every call.
		/// </summary>
		public AuxRecord GetAuxRecord(uint offset)
		{
			return new AuxRecord(AUXfileobj, offset);
		}

		public void ClearAuxRecordCache()
		{
		}

    }

}
