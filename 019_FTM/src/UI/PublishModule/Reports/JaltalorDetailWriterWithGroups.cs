/*
 * Chooses which report group band to write next for reports implementing ISmkBaseReport, using the
 * data controller's group info instead of the base lookup. On first use the controller's group
 * starts are cached as (child row, level) pairs. Each XRGroup is mapped to a data group level, and
 * the last group whose level starts at the next row is returned. Other reports fall back to the
 * base behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace FTM.UI.PublishModule.Reports
{
    public class JaltalorDetailWriterWithGroups : DetailWriterWithGroups
    {
        private readonly ISmkBaseReport _jaltalorReport;
        private HashSet<(int controllerRow, int level)> _groups;

        public JaltalorDetailWriterWithGroups(XtraReportBase report, DevExpress.XtraPrinting.Native.DocumentBand root) : base(report, root)
        {
            _jaltalorReport = report as ISmkBaseReport;
        }

        protected override int FindNextGroupIndex()
        {
            if (_jaltalorReport == null)
            {
                return base.FindNextGroupIndex();
            }

            if (_jaltalorReport.EndOfData())
            {
                // Once data runs out, the last group is chosen so the outermost footers can close.
                return Groups.Count - 1;
            }

            // Built only once, so later changes to the controller's group info are not seen.
            _groups ??= new HashSet<(int controllerRow, int level)>(_jaltalorReport.DataController.GroupInfo.Select(x => (x.ChildControllerRow, (int)x.Level)));
            var groupLevels = GetDataGroupLevels(Groups);
            var index = -1;
            for (var i = 0; i < Groups.Count; i++)
            {
                // Later matches overwrite earlier ones, so the highest index wins. The result is
                // -1 when nothing starts at the next row.
                if (_groups.Contains((fReport.CurrentRowIndex + 1, groupLevels[i])))
                {
                    index = i;
                }
            }
            return index;
        }
        private static IList<int> GetDataGroupLevels(IList<XRGroup> groups)
        {
            // Levels are counted from the last group backward, and a group without fields shares
            // the level of the group after it. For example, with groups [A with fields, B without,
            // C with], the result is [1, 0, 0].
            var level = -1;
            var result = new int[groups.Count];
            for (var i = groups.Count - 1; i >= 0; i--)
            {
                if (groups[i].Header?.GroupFields?.Count > 0)
                {
                    level++;
                }

                result[i] = level;
            }

            return result;
        }
    }
}
