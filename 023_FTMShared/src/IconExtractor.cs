/*
 * Extracts the icons linked to a file's extension. It first tries the registered default icon,
 * which is either an icon file or a module path with an optional index. Failing that, it takes the
 * first icon group of the associated executable. Modules are mapped as data, and their icon-group
 * names are enumerated into resourceCollection. A chosen group is rebuilt into .ico bytes, and the
 * resulting default icon is split into one single-image icon per 32-bit entry. The module handle
 * stays open until Dispose or the finalizer frees it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using FTM.Shared;

namespace FTM.Shared
{
    public class IconExtractor : IDisposable
    {
        private const int LoadAsDatafile = 0x00000002;
        private const int ResourceTypeIcon = 3;
        private const int ResourceTypeIconGroup = 14;
        /// <summary>
        /// Byte sizes of the .ico header and of one .ico directory entry. GroupIconDirSize is the
        /// stride of an entry in a group-icon resource, which ends in a 2-byte resource ID instead
        /// of a 4-byte image offset.
        /// </summary>
        private static readonly int IconDirSize = 6;
        private static readonly int IconDirEntrySize = 16;
        private static readonly int GroupIconDirSize = 14;

        /// <summary>
        /// Icon-group names in enumeration order, so a default index picks the nth group, not a
        /// resource ID.
        /// </summary>
        private IconResourceCollection resourceCollection;
        private IconInfoCollection iconCollection;
        /// <summary>
        /// Set by LoadIconCollection and used by every resource lookup; each load overwrites it,
        /// and Dispose frees it.
        /// </summary>
        private IntPtr executableHandle;

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadLibraryEx(string fileName, IntPtr fileHandle, int loadFlags);
        [DllImport("kernel32.dll", SetLastError = true, ExactSpelling = true)]
        private static extern bool FreeLibrary(IntPtr libraryHandle);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool EnumResourceNames(IntPtr libraryHandle,
            Int32 resourceType, EnumIconResources enumFunction, IconResourceCollection iconCollection);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr FindResource(IntPtr libraryHandle, IntPtr resourceName, int resourceType);
        [DllImport("kernel32.dll", SetLastError = true, ExactSpelling = true)]
        private static extern IntPtr LoadResource(IntPtr libraryHandle, IntPtr resourceHandle);
        [DllImport("kernel32.dll", SetLastError = true, ExactSpelling = true)]
        private static extern IntPtr LockResource(IntPtr resourceHandle);
        [DllImport("kernel32.dll", SetLastError = true, ExactSpelling = true)]
        private static extern int SizeofResource(IntPtr libraryHandle, IntPtr resourceHandle);
        [UnmanagedFunctionPointerAttribute(CallingConvention.Winapi, CharSet = CharSet.Auto)]
        private delegate bool EnumIconResources(IntPtr moduleHandle,
            int resourceType, IntPtr iconName, IconResourceCollection iconCollection);

        public IconExtractor()
        {
            resourceCollection = new IconResourceCollection();
            iconCollection = new IconInfoCollection();
            executableHandle = IntPtr.Zero;
        }
        ~IconExtractor()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
     
        /// <summary>
        /// Extract multiple icon resources from a application or dll
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public IconInfoCollection ExtractIcons(string fileName)
        {
            // Any exception during loading or splitting is swallowed, and the caller gets the
            // collection as it stood, possibly with no default icon.
            try
            {
                if (!LoadDefaultIcon(fileName))
                {
                    LoadFromExecutable(fileName);
                }

                if (iconCollection.DefaultIcon != null)
                {
                    SeperateIcons();
                }
            }
            catch (Exception)
            {
            }

            return iconCollection;
        }
        /// <summary>
        /// Returns true whenever IconFile was set, even if the module failed to load and
        /// DefaultIcon stays null; that still suppresses the executable fallback.
        /// </summary>
        private bool LoadDefaultIcon(string fileName)
        {
            string defaultIcon = FileAssociationHelper.FindDefaultIcon(Path.GetExtension(fileName));
            if (!string.IsNullOrEmpty(defaultIcon))
            {
                if (File.Exists(defaultIcon))
                {
                    this.iconCollection.DefaultIcon = new Icon(defaultIcon);
                    this.iconCollection.IconFile = defaultIcon;
                }
                else
                {
                    //DefaultIcon 里面可能包括index
                    string[] defaultIconInfo = defaultIcon.Split(',');
                    // A value such as "app.dll,2" gives file app.dll and index 2; a missing or
                    // unparsable index leaves 0, because TryParse writes 0 on failure.
                    defaultIcon = defaultIconInfo[0];
                    int defaultIndex = 0;
                    if (1 < defaultIconInfo.Length)
                    {
                        int.TryParse(defaultIconInfo[1], out defaultIndex);
                    }
                    // A negative index leaves IconFile unset, so the method returns false and
                    // ExtractIcons falls back to the associated executable.
                    if (0 <= defaultIndex)
                    {
                        if (LoadIconCollection(defaultIcon))
                        {
                            this.iconCollection.DefaultIcon = GetIcon(defaultIndex);
                        }

                        this.iconCollection.IconFile = defaultIcon;
                        this.iconCollection.DefaultIndex = defaultIndex;
                    }
                }
            }

            return !string.IsNullOrEmpty(this.iconCollection.IconFile);
        }

        private bool LoadFromExecutable(string fileName)
        {
            string executable = FileAssociationHelper.FindExecutable(Path.GetExtension(fileName));

            if (!string.IsNullOrEmpty(executable) && LoadIconCollection(executable))
            {
                this.iconCollection.DefaultIcon = GetIcon(0);
                this.iconCollection.IconFile = executable;
            }

            return !string.IsNullOrEmpty(this.iconCollection.IconFile);
        }

        /// <summary>
        /// Returns the EnumResourceNames result, which is false when the module could not be mapped
        /// or has no icon groups.
        /// </summary>
        private bool LoadIconCollection(string fileName)
        {
            bool hasItems = false;

            // The file is mapped as data, which gives resource access only.
            executableHandle = LoadLibraryEx(fileName, IntPtr.Zero, LoadAsDatafile);

            if (executableHandle != IntPtr.Zero)
            {
                hasItems = EnumResourceNames(executableHandle, ResourceTypeIconGroup,
                    new EnumIconResources(LoadIconResource), null);
            }

            return hasItems;
        }

        /// <summary>
        /// Enumeration callback that records each group name on the instance field, not on the
        /// passed collection, which is null. It returns true so enumeration continues.
        /// </summary>
        private bool LoadIconResource(IntPtr moduleHandle, int resourceType,
            IntPtr iconName, IconResourceCollection notUsed)
        {
            if (ResourceTypeIconGroup == resourceType)
            {
                resourceCollection.Add(new IconResource(iconName));
            }
            return true;
        }

        /// <summary>
        /// Rebuilds an .ico stream from a group resource. Each 14-byte group entry shares its first
        /// 12 bytes with a 16-byte .ico entry, and its last 2 bytes, the image's icon resource ID,
        /// become a 4-byte file offset. Images follow all entries: with 3 entries the first starts
        /// at 6 + 16 * 3 = 54, and each later one at the previous offset plus its length.
        /// </summary>
        private Icon GetIcon(int defaultIndex)
        {
            Icon icon = null;
            byte[] groupIcon = GetResourceData(resourceCollection[defaultIndex].Value, ResourceTypeIconGroup);
            if (groupIcon != null)
            {
                using (MemoryStream iconStream = new MemoryStream())
                using (BinaryWriter iconWriter = new BinaryWriter(iconStream))
                {
                    int count = BitConverter.ToUInt16(groupIcon, 4);
                    int offset = IconDirSize + IconDirEntrySize * count;

                    iconWriter.Write(groupIcon, 0, IconDirSize);
                    for (int i = 0; i < count; i++)
                    {
                        // The seek back is needed because the previous image was written further
                        // along the stream.
                        iconWriter.BaseStream.Seek(IconDirSize + IconDirEntrySize * i, SeekOrigin.Begin);
                        iconWriter.Write(groupIcon, IconDirSize + GroupIconDirSize * i, IconDirEntrySize - 4);
                        iconWriter.Write(offset);

                        IntPtr resourceHandle = (IntPtr)BitConverter.ToUInt16(groupIcon, IconDirSize + GroupIconDirSize * i + (IconDirEntrySize - 4));
                        byte[] iconBits = GetResourceData(resourceHandle, ResourceTypeIcon);
                        iconWriter.BaseStream.Seek(offset, SeekOrigin.Begin);
                        iconWriter.Write(iconBits, 0, iconBits.Length);
                        offset += iconBits.Length;
                    }

                    iconStream.Seek(0, SeekOrigin.Begin);
                    icon = new Icon(iconStream);
                }
            }

            return icon;
        }

        /// <summary>
        /// Copies a resource's bytes out of the mapped module; returns null if it cannot be found,
        /// loaded or locked, or has zero size.
        /// </summary>
        private byte[] GetResourceData(IntPtr resourceName, int resourceType)
        {
            byte[] iconBits = null;

            IntPtr iconHandle = FindResource(executableHandle, resourceName, resourceType);
            if (iconHandle != IntPtr.Zero)
            {
                IntPtr iconData = LoadResource(executableHandle, iconHandle);
                if (iconData != IntPtr.Zero)
                {
                    IntPtr lockedIconData = LockResource(iconData);
                    if (lockedIconData != IntPtr.Zero)
                    {
                        int iconSize = SizeofResource(executableHandle, iconHandle);
                        if (iconSize > 0)
                        {
                            iconBits = new byte[iconSize];
                            Marshal.Copy(lockedIconData, iconBits, 0, iconBits.Length);
                        }
                    }
                }
            }

            return iconBits;
        }

        /// <summary>
        /// Saves the default icon as .ico bytes and makes one single-image icon for each directory
        /// entry whose bit count is 32; entries of other depths are dropped.
        /// </summary>
        private void SeperateIcons()
        {
            Icon defaultIcon = this.iconCollection.DefaultIcon;

            byte[] keyIcon = null;
            using (MemoryStream keyIconStream = new MemoryStream())
            {
                defaultIcon.Save(keyIconStream);
                keyIcon = keyIconStream.ToArray();
            }

            var count = BitConverter.ToInt16(keyIcon, 4);
            for (int i = 0; i < count; i++)
            {
                // Entry i starts at 6 + 16 * i; for i = 1 that is 22, so the bit count is read at
                // 28, the size at 30 and the image offset at 34.
                if (32 == BitConverter.ToInt16(keyIcon, 6 + 16 * i + 6))
                {
                    #region
                    using (MemoryStream iconStream = new MemoryStream())
                    using (BinaryWriter iconWriter = new BinaryWriter(iconStream))
                    {
                        // The new file keeps the first 4 header bytes and sets bytes 4 to 5, the
                        // image count, to 1. Its single entry then points at offset 22, just after
                        // that entry.
                        iconWriter.Write(keyIcon, 0, 4);     //ICONDIR.idReserved 0
                        iconWriter.Write((short)1);          //ICONDIR.idType 1: ICO 2: CUR
                        iconWriter.Write(keyIcon, 6 + 16 * i, 12);
                        iconWriter.Write(6 + 16);//ICONDIRENTRY.dwImageOffset
                        var length = BitConverter.ToInt32(keyIcon, 6 + 16 * i + 8);//ICONDIRENTRY.dwBytesInRes
                        var offset = BitConverter.ToInt32(keyIcon, 6 + 16 * i + 12);//ICONDIRENTRY.dwImageOffset
                        iconWriter.Write(keyIcon, offset, length);
                        iconStream.Seek(0, SeekOrigin.Begin);
                        this.iconCollection.Add(new IconInfo(iconStream));
                    }
                    #endregion
                }
            }
        }
        /// <summary>
        /// Dispose and the finalizer do the same work, and clearing the handle keeps FreeLibrary
        /// from running twice.
        /// </summary>
        private void Dispose(bool disposing)
        {
            resourceCollection.ReleaseItems();
            if (executableHandle != IntPtr.Zero)
            {
                FreeLibrary(executableHandle);
                executableHandle = IntPtr.Zero;
            }
        }
    }
}
