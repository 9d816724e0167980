/*
 * Shortens a path to about maxCount characters while keeping its first and last segments. Get
 * splits the path into FolederInfo entries. It then either collapses everything between the first
 * and last segments, or computes a length code for each middle folder and renders those codes with
 * GenerateShortPath. Middle folders are shortened starting from the one nearest the last segment,
 * and the output always uses a backslash separator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace FTM.Shared.Utilities
{
    public static class ShortenedPath
    {
        private struct FolederInfo
        {
            public string Name { get; set; }
            /// <summary>
            /// Lenght holds a real length while positive. After weighting, 0 means drop the folder,
            /// -3 means write "..." and -6 means write its first three characters plus "...".
            /// </summary>
            public int Lenght { get; set; }
        }

        private const string ThreeDots = "...";
        private const string PathSeparator = "\\";
        private const string HiddenPath = "\\...\\";

        /// <summary>
        /// These codes are negative so they cannot clash with real lengths. Their absolute values
        /// equal the printed width, which CalcLenghtFolder counts through Math.Abs.
        /// </summary>
        private const int TrimThreeDotsLength = -3;
        private const int TrimShortNameLenght = -6;

        /// <summary>
        /// Create shortest path from <paramref name="path"/> with include <paramref name="maxCount"/> symbols
        /// </summary>
        public static string Get(string path, int maxCount)
        {
            var fullPath = CreateFoldersInfo(path);
            if (fullPath.Count == 1)
                return TrimCenter(fullPath.First().Name, maxCount);
            int lenghtForDisk = fullPath.First().Lenght + fullPath.Last().Lenght;

            // This is the fallback when the first and last segments leave no room for the middle.
            // With more than two segments, the middle becomes one hidden marker, and the last
            // segment is centre-trimmed into whatever room is left.
            if (lenghtForDisk + PathSeparator.Length >= maxCount
                || (fullPath.Count > 2 && lenghtForDisk + HiddenPath.Length >= maxCount))
            {
                int limit;
                if (fullPath.Count > 2)
                {
                    limit = maxCount - fullPath.First().Lenght - HiddenPath.Length;
                    return fullPath.First().Name + HiddenPath + TrimCenter(fullPath.Last().Name, limit);
                }

                limit = maxCount - fullPath.First().Lenght - PathSeparator.Length;
                return fullPath.First().Name + PathSeparator + TrimCenter(fullPath.Last().Name, limit);
            }

            // The guard above makes targetSize at least 6 when middle folders exist, which is room
            // for at least one "..." plus its separator.
            int targetSize = maxCount - lenghtForDisk;
            var foledersWeights = GetFoldersWeights(fullPath);
            var limitByFolders = CalculateFoldersWeight(foledersWeights, targetSize);

            SetFoldersInfoWeight(fullPath, limitByFolders);

            return GenerateShortPath(fullPath);
        }

        private static string GenerateShortPath(IList<FolederInfo> foldersInfo)
        {
            var result = new StringBuilder();

            foreach (var info in foldersInfo)
            {
                if (info.Lenght > 0)
                {
                    result.Append(info.Name);
                    result.Append(PathSeparator);
                }
                else if (info.Lenght.Equals(TrimThreeDotsLength))
                {
                    result.Append(ThreeDots);
                    result.Append(PathSeparator);
                }
                else if (info.Lenght.Equals(TrimShortNameLenght))
                {
                    result.Append(TrimEnd(info.Name, 3));
                    result.Append(PathSeparator);
                }
            }

            // Drops the trailing separator. The first and last entries keep positive lengths, so
            // the builder is never empty here.
            result.Remove(result.Length - 1, 1);
            return result.ToString();
        }

        private static void SetFoldersInfoWeight(IList<FolederInfo> foldersInfo,
            IList<int> weightFolders)
        {
            for (int i = 0, j = 1; i < weightFolders.Count && j < foldersInfo.Count; i++, j++)
            {
                // FolederInfo is a struct, so the entry is replaced whole; j starts at 1 so that
                // the first segment is skipped.
                foldersInfo[j] = new FolederInfo
                {
                    Name = foldersInfo[j].Name,
                    Lenght = weightFolders[i]
                };
            }
        }

        private static IList<FolederInfo> CreateFoldersInfo(string path)
        {
            // Empty pieces from leading, trailing or doubled separators are dropped. Get needs at
            // least one piece left, because First() throws on an empty list.
            return path.Split(Path.DirectorySeparatorChar)
                .Where(x => !string.IsNullOrEmpty(x))
                .Select(x => new FolederInfo
                {
                    Name = x,
                    Lenght = x.Length
                })
                .ToList();
        }

        private static IList<int> GetFoldersWeights(IList<FolederInfo> fullPath)
        {
            if (fullPath.Count <= 1)
                return new List<int>();

            return fullPath.Skip(1)
                .Select(x => x.Lenght)
                .Take(fullPath.Count - 2)
                .ToList();
        }

        private static IList<int> CalculateFoldersWeight(IList<int> foledersLenght,
            int targetLength)
        {
            var pathLen = CalcLenghtFolder(foledersLenght);

            if (pathLen <= targetLength)
                return foledersLenght;

            // Worked case: middle lengths 10, 4, 8 with target 12 sum to 25. Reversed to 8, 4, 10,
            // the steps give -6, 4, 10 (23), then -3, 4, 10 (20), then 0, -3, -6 (11). That fits,
            // and reversing gives -6, -3, 0.
            int i = -2;
            var result = foledersLenght.Reverse().ToList();

            while (pathLen > targetLength)
            {
                pathLen = SetLimit(result, i++);
            }

            result.Reverse();
            return result;
        }

        private static int SetLimit(IList<int> lenghts, int index)
        {
            // Zeroes every entry from index down to 0, which are the folders nearest the last
            // segment; a negative index zeroes nothing.
            for (int i = index; i >= 0 && i < lenghts.Count; i--)
            {
                lenghts[i] = 0;
            }

            // The next entry out is abbreviated, and the entry just past the dropped run is forced
            // to "...".
            TrySetValueByIndex(lenghts, index + 2, TrimShortNameLenght);
            TrySetValueByIndex(lenghts, index + 1, TrimThreeDotsLength, true);

            return CalcLenghtFolder(lenghts);
        }

        private static string TrimEnd(string folder, int count)
        {
            return folder.Substring(0, count) + ThreeDots;
        }

        private static string TrimCenter(string fileName, int targetLenght)
        {
            var name = Path.GetFileNameWithoutExtension(fileName);
            var nameLenght = name.Length;

            var ext = Path.GetExtension(fileName);
            var extLenght = ext != null ? ext.Length : 0;

            // Splits the room left after the extension and the dots into two parts, with any odd
            // character going to the end part. For example, "familytree_backup.ged" at 15 gives
            // len 8, parts of 4 and 4, and the result "fami...ckup.ged".
            int len = targetLenght - extLenght - ThreeDots.Length;
            int lenPart1 = len / 2;
            int lenPart2 = len - lenPart1;

            if (fileName.Length > targetLenght)
            {
                var newPath = name.Substring(0, lenPart1);
                var newFile = fileName.Substring(nameLenght - lenPart2, lenPart2);

                return newPath + ThreeDots + newFile +
                    Path.GetExtension(fileName);
            }

            return fileName;
        }

        /// <summary>
        /// Calculate lenght <paramref name="list"/> element 
        /// plus <see cref="PathSeparator"/> lenght for each element.
        /// </summary>
        private static int CalcLenghtFolder(IList<int> list)
        {
            int sum = 0;

            foreach (var item in list)
            {
                // Zero entries cost nothing, not even a separator, which matches GenerateShortPath
                // skipping them.
                if (item != 0)
                    sum += Math.Abs(item) + PathSeparator.Length;
            }

            return sum;
        }

        private static bool TrySetValueByIndex(IList<int> lenghts, int index, int value, bool checkSize = false)
        {
            if (index >= 0 && lenghts.Count > index)
            {
                // Without checkSize, the code is written only when it is shorter than the entry.
                // Folders of six characters or fewer are therefore never abbreviated, and dropped
                // entries are not revived.
                if (checkSize is true || Math.Abs(lenghts[index]) > Math.Abs(value))
                {
                    lenghts[index] = value;
                    return true;
                }
            }

            return false;
        }
    }
}
