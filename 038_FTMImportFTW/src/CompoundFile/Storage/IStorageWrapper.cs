/*
 * Opens a compound file by path as the root storage of IBaseStorageWrapper and, when asked, fills
 * the cache right away. It adds a filtered walk that caches only streams whose names contain
 * "IMAGE.DB" and the ".FIN" storages that lead to them. A second namespace declares integer enums
 * for access modes, attachments, book items, buffers, date qualifiers, database classes and facts.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using FTM.Import.FTW.CompoundFile.Storage;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace FTM.Import.FTW.CompoundFile.Storage
{
    using Interop = TaldaTor.FTM.Import.FTW.CompoundFile.Storage.ComTypes.Interop;

    public class IStorageWrapper : IBaseStorageWrapper
    {
        public IStorageWrapper(string workPath, bool enumStorage)
        {
            // The root is opened in exclusive share mode.
            Interop.StgOpenStorage(workPath, null, STGM.SHARE_EXCLUSIVE, System.IntPtr.Zero, 0, out this.storage);
            // Throwing on a null root guarantees that every constructed wrapper has a storage for
            // the lookups.
            if (this.storage == null)
            {
                throw new IOException("Could not open compound file: " + workPath);
            }
            // BaseUrl is static, so constructing a second wrapper replaces the value set by the
            // first.
            IBaseStorageWrapper.BaseUrl = workPath;
            // Without enumeration the cache stays empty and lookups go to the storage itself.
            if (enumStorage && this.storage != null)
            {
                base.EnumIStorageObject();
            }
        }

        /// <summary>
        /// Passes straight to the base walk, which fills the cache from the root.
        /// </summary>
        public override void EnumIStorageObject()
        {
            base.EnumIStorageObject();
        }

        public override bool FindFileObject(string FileName, FileObject fo)
        {
            return base.FindFileObject(FileName, fo);
        }

        /// <summary>
        /// Recursive filtered walk. It descends only into storages whose name contains ".FIN" and
        /// records streams whose name contains "IMAGE.DB". It returns true when this storage or any
        /// descendant produced a match.
        /// </summary>
        private bool EnumImageObjects(Interop.IStorage enumStorage, string BasePath, int level)
        {
            bool found = false;

            Interop.IEnumSTATSTG enumX = null;
            ComTypes.STATSTG[] array = new ComTypes.STATSTG[1];
            int DataReceive;
            int count = 0;
            enumStorage.EnumElements(0, System.IntPtr.Zero, 0, out enumX);
            enumX.Reset();
            while (enumX.Next(1, out array[0], out DataReceive) == 0)
            {
                count++;

                if (DataReceive == 0) break;

                FileObject fo = new FileObject();
                fo.FileType = (int)array[0].type;
                switch (array[0].type)
                {
                    case 1: // A storage object, Microsoft Compound File
                        // IndexOf(string) is a case-sensitive, culture-sensitive substring test,
                        // so ".FIN" may appear anywhere in the name, as in "A.FIN2".
                        if (array[0].pwcsName.IndexOf(".FIN") > -1)
                        {
                            Interop.IStorage subStorage = enumStorage.OpenStorage(array[0].pwcsName, System.IntPtr.Zero,
                                ReadExclusiveMode, System.IntPtr.Zero, 0);
                            if (subStorage != null)
                            {
                                // Child paths use the same separator-less concatenation as the
                                // base walk.
                                string filePath = BasePath + array[0].pwcsName.ToString();
                                // The subtree is walked first, and the storage is cached only if
                                // something below it matched. Parents are therefore added after
                                // their children, and a storage without matches is dropped without
                                // being cached.
                                if (EnumImageObjects(subStorage, filePath, ++level))
                                {
                                    fo.STATSTG = array[0];
                                    fo.FileStorage = subStorage;
                                    fo.FilePath = BasePath;
                                    fo.FileUrl = null;
                                    fo.FileName = array[0].pwcsName.ToString();
                                    foCollection.Add(FileObject.GetFullPath(BasePath, fo.FileName), fo);
                                    found = true;
                                }
                                else
                                {
                                    subStorage = null;
                                }
                            }
                        }
                        break;
                    case 2: // A stream object.
                        // Matches anywhere in the name, so "XIMAGE.DBX" is also recorded.
                        if (array[0].pwcsName.IndexOf("IMAGE.DB") > -1)
                        {
                            ComTypes.IStream stream = enumStorage.OpenStream(array[0].pwcsName, System.IntPtr.Zero, ReadExclusiveMode, 0);
                            fo.FileStream = stream;
                            fo.STATSTG = array[0];
                            fo.FilePath = BasePath;
                            fo.FileUrl = null;
                            fo.FileName = array[0].pwcsName.ToString();
                            // Add throws ArgumentException if this key was already cached, for
                            // example by an earlier walk.
                            foCollection.Add(FileObject.GetFullPath(BasePath, fo.FileName), fo);
                            found = true;
                        }
                        break;
                    case 3: // A ILockBytes object, low level byte array
                        break;
                    case 4: // An IPropertyStorage object.
                        break;
                }
            }
            return found;
        }
    }
}

namespace FTM.Import.FTW
{
    public enum ACCESS_MODE
    {
        READ = 0,
        WRITE = 1
    }

    public enum ATTCHTYPE
    {
        ATTCHTYPE_NONE = 0,
        ATTCHTYPE_OLE_EMBED = 1,
        ATTCHTYPE_NOTE = 2,
        ATTCHTYPE_24BITIMG = 3,
        ATTCHTYPE_1BITIMG = 4,
        ATTCHTYPE_OLE_LINK = 5,
        ATTCHTYPE_PCD = 6,
        ATTCHTYPE_24CLIPIMG = 7,
        ATTCHTYPE_J2K = 8,
        // Picture and scan attachments, linked on disk, kept in the file or on a server.
        ATTCHTYPE_PICTURE = 9,
        ATTCHTYPE_PICTURE_DISK = 10,
        ATTCHTYPE_PICTURE_DB = 11,
        ATTCHTYPE_SCAN_DISK = 12,
        ATTCHTYPE_SCAN_DB = 13,
        ATTCHTYPE_SCAN_INSERVER = 14
    }

    /// <summary>
    /// Values run 0 to 45 without gaps; BKI_NUMTYPES sits at 29 and members continue past it to 45.
    /// </summary>
    public enum BOOKITEMTYPE
    {
        BKI_NONE = 0,
        BKI_TITLEPAGE = 1,
        BKI_TEXT = 2,
        BKI_BLANKPAGE = 3,
        BKI_ANCESTOR = 4,
        BKI_DESCENDANT = 5,
        BKI_KINSHIP = 6,
        BKI_KINSHIPREL = 7,
        BKI_MEDICAL_INFO = 8,
        BKI_ADDRESS = 9,
        BKI_BIRTHDAY = 10,
        BKI_MARRIAGE = 11,
        BKI_PARENT = 12,
        BKI_DOCEVENT = 13,
        BKI_BIBLIOGRAPHY = 14,
        BKI_LABELS = 15,
        BKI_OUTLINE = 16,
        BKI_FAMILYGROUP = 17,
        BKI_NEWTEXT = 18,
        BKI_GENRPT = 19,
        BKI_UNUSED = 20,
        BKI_CALENDAR = 21,
        BKI_CUSTOM = 22,
        BKI_AHN = 23,
        BKI_REG = 24,
        BKI_NGS = 25,
        BKI_TOC = 26,
        BKI_INDEX = 27,
        BKI_SEPARATOR = 28,
        BKI_NUMTYPES = 29,
        BKI_DATA_ERRORS = 30,
        BKI_FANANCESTOR = 31,
        BKI_FANDESCENDANT = 32,
        BKI_FANANCDES = 33,
        BKI_LDS_IND_ORD = 34,
        BKI_LDS_MRG_SEAL = 35,
        BKI_TIMELINE = 36,
        BKI_HRGLASS = 37,
        BKI_ALT_FACTS = 38,
        BKI_ANCVERT = 39,
        BKI_EXTERNAL = 40,
        BKI_MAP = 41,
        BKI_STAN_PEDIGREE = 42,
        BKI_IND_NOTE = 43,
        BKI_MRG_NOTE = 44,
        BKI_SOURCE_USAGE = 45
    }

    /// <summary>
    /// default(BUFFERTYPE) is BUFFERTYPE_IND, the zero member.
    /// </summary>
    public enum BUFFERTYPE
    {
        BUFFERTYPE_IND = 0,
        BUFFERTYPE_AUX = 1,
        BUFFERTYPE_GENERAL = 2,
        BUFFERTYPE_NAME = 3,
        BUFFERTYPE_BIRTH = 4,
        BUFFERTYPE_SOURCE = 5,
        BUFFERTYPE_EXTRA = 6,
        BUFFERTYPE_SPILLINDEX = 7,
        BUFFERTYPE_SPILLITEM = 8,
        BUFFERTYPE_TEMP = 9,
        BUFFERTYPE_CDDATA = 10,
        BUFFERTYPE_BDBDATA = 11,
        BUFFERTYPE_EMPTY = 12
    }

    /// <summary>
    /// DATE_NONE is 2, so an unassigned DATEQUALIFIER field defaults to DATE_BEFORE (0), not
    /// DATE_NONE.
    /// </summary>
    public enum DATEQUALIFIER
    {
        DATE_BEFORE = 0,
        DATE_ABOUT = 1,
        DATE_NONE = 2,
        DATE_AFTER = 3,
        DATE_RANGE = 4,
        DATE_EST_RANGE = 5,
        DATE_MORE_DATE = 6,
        DATE_INTERPRETED = 7
    };

    public enum DATEQUALIFIER2
    {
        DATE_MORE_NONE = 0,
        DATE_MORE_RANGE = 1,
    };

    /// <summary>
    /// default(DBCLASS) is DBCLASS_IND (0), not DBCLASS_NONE (15).
    /// </summary>
    public enum DBCLASS
    {
        DBCLASS_IND = 0,
        DBCLASS_GROUP_A = 1,
        DBCLASS_GROUP_B = 2,
        DBCLASS_GROUP_C = 3,
        DBCLASS_GROUP_D = 4,
        DBCLASS_GROUP_E = 5,
        DBCLASS_GROUP_F = 6,
        DBCLASS_GROUP_G = 7,
        DBCLASS_AUX = 8,
        DBCLASS_MRG = 9,
        DBCLASS_GROUP_M = 10,
        DBCLASS_GROUP_N = 11,
        DBCLASS_ATTCH = 12,
        DBCLASS_TEMP = 13,
        DBCLASS_SOURCE = 14,
        DBCLASS_NONE = 15,
        DBCLASS_GROUP_H = 16,
        DBCLASS_GROUP_I = 17,
        DBCLASS_GROUP_J = 18,
        DBCLASS_TODO = 19,
        DBCLASS_LABEL = 20,
        DBCLASS_FINAL = 21,
    };

    /// <summary>
    /// Members without initialisers take 0 to 3 in order, so default(FACT_CLASS) is CLASS_IND.
    /// </summary>
    public enum FACT_CLASS
    {
        CLASS_IND = 0,
        CLASS_MRG,
        CLASS_NONE,
        CLASS_ERROR
    };

    public enum FACT_TYPE
    {
        FACT_DATE = 0,
        /// <summary>
        /// FACT_LOC and FACT_CITE take 1 and 2 implicitly, continuing from FACT_DATE.
        /// </summary>
        FACT_LOC,
        FACT_CITE,
        FACT_NOTE = 3,
        FACT_HOLD1 = 4,
        FACT_HOLD2 = 5,
        /// <summary>
        /// FACT_BASE is 65535 and FACT_INVALID 65534. Values need not ascend in declaration order,
        /// so FACT_EMPTY, declared later, is only 6.
        /// </summary>
        FACT_BASE = 0xFFFF,
        /// <summary>First value past the six per-fact slots.</summary>
        FACT_EMPTY = 6,
        /// <summary>No fact type (as FactConst.FACT_NONE).</summary>
        FACT_INVALID = 0xFFFE
    };
}
