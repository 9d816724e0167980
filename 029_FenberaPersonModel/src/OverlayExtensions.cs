/*
 * Merges one collection into another in place, with one overload per element type. Each overload
 * walks the incoming items in order and looks in the target for an item with the same key (Gid, Id
 * or UserId). On a match it hands the incoming item to that element's own Overlay; otherwise it
 * appends the incoming object itself to the target. The target changes while the loop runs, so
 * later incoming items can match items that were appended earlier in the same call.
 */
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace

namespace Fenbera.PersonModel
{
    public static class OverlayExtensions
    {
        #region EvidencePointer

        public static void Overlay(this Set<EvidencePointer> to, Set<EvidencePointer> from)
        {
            foreach (EvidencePointer afrom in from)
            {
                // This is a linear search, so merging n items into m costs about n×m comparisons.
                // If from holds two pointers with the same Gid and to holds none, the first is
                // appended and the second is then overlaid onto it.
                var existing = to.FirstOrDefault(a => a.Gid == afrom.Gid);

                if (existing != null)
                {
                    existing.Overlay(afrom);
                }
                else
                {
                    // The same object is now referenced from both sets, so later changes to it
                    // show in each.
                    to.Add(afrom);
                }
            }
        }

        #endregion

        #region MediaPointer

        public static void Overlay(this Set<MediaPointer> to, Set<MediaPointer> from)
        {
            foreach (MediaPointer afrom in from)
            {
                var existing = to.FirstOrDefault(a => a.Id == afrom.Id);

                if (existing != null)
                {
                    existing.Overlay(afrom);
                }
                else
                {
                    to.Add(afrom);
                }
            }
        }

        #endregion

        #region Citation

        public static void Overlay(this List<Citation> to, List<Citation> from)
        {
            foreach (Citation afrom in from)
            {
                Citation existing = to.FirstOrDefault(a => a.Gid == afrom.Gid);

                if (existing != null)
                {
                    existing.Overlay(afrom);
                }
                else
                {
                    to.Add(afrom);
                }
            }
        }

        #endregion

        #region CitationRepository

        public static void Overlay(this List<CitationRepository> to, List<CitationRepository> from)
        {
            foreach (CitationRepository afrom in from)
            {
                CitationRepository existing = to.FirstOrDefault(a => a.Gid == afrom.Gid);

                if (existing != null)
                {
                    existing.Overlay(afrom);
                }
                else
                {
                    to.Add(afrom);
                }
            }
        }

        #endregion

        #region CitationSource

        public static void Overlay(this List<CitationSource> to, List<CitationSource> from)
        {
            foreach (CitationSource afrom in from)
            {
                CitationSource existing = to.FirstOrDefault(a => a.Gid == afrom.Gid);

                if (existing != null)
                {
                    existing.Overlay(afrom);
                }
                else
                {
                    to.Add(afrom);
                }
            }
        }

        #endregion

        #region Germline

        public static void Overlay(this List<TreeMembership> to, List<TreeMembership> from)
        {
            foreach (TreeMembership afrom in from)
            {
                // Memberships are keyed by UserId rather than by a Gid.
                TreeMembership existing = to.FirstOrDefault(a => a.UserId == afrom.UserId);

                if (existing != null)
                {
                    existing.Overlay(afrom);
                }
                else
                {
                    to.Add(afrom);
                }

            }
        }

        public static void Overlay<T>(this List<T> to, List<T> from) where T:AttributeBase
        {
            foreach (T afrom in from)
            {
                // The Id null check keeps attributes without an Id from ever matching. Each such
                // incoming attribute is therefore appended, even when an equal one is already
                // present.
                T existing = to.FirstOrDefault(a => a.Id != null && a.Id == afrom.Id);

                if (existing != null)
                {
                    existing.Overlay(afrom);
                }
                else
                {
                    to.Add(afrom);
                }
            }
        }

        #endregion
    }
}
