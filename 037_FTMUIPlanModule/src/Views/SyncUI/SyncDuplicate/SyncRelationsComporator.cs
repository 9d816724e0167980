/*
 * Decides whether a person in the FTM list and a person in the AMT list match, judged by their
 * nearest relatives: fathers, mothers, children and spouses. Each side's relatives are gathered as
 * role–person pairs. The FTM side is keyed on Id and the AMT side on AmtId. Both lists must have
 * the same number of pairs. Every FTM pair must then find an AMT pair with the same role whose
 * person matches by linked ids or, failing that, by facts compared through the sync manager.
 */
using FTM.Sync.Data;
using FTM.Sync.Manager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.UI.PlanModule.Views.SyncUI.SyncDuplicate
{
  public class SyncRelationsComporator
  {
    private readonly SyncManager _syncManager;

    public SyncRelationsComporator(SyncManager syncManager)
    {
      _syncManager = syncManager;
    }

    public bool IsEqual(string ftmId,
                        string amtId,
                        List<Person> ftmPersonList,
                        List<Person> amtPersonList)
    {
      // A missing id on either side means the persons cannot be matched.
      if (string.IsNullOrEmpty(ftmId) || string.IsNullOrEmpty(amtId))
        return false;

      // Exactly one null list gives false. When both lists are null there is nothing to compare,
      // so the next check returns true.
      if (ftmPersonList == null != (amtPersonList == null)) //uniqueness of the following conditions
        return false;

      if (ftmPersonList == null && amtPersonList == null)
        return true;

      var nearestFtmRelatives = GetFtmNearestRelatives(ftmId, ftmPersonList);
      var nearestAmtRelatives = GetAmtNearestRelatives(amtId, amtPersonList);

      // Counts cover only relatives found in the lists, so dropped targets never cause a mismatch
      // here.
      if (nearestFtmRelatives.Count != nearestAmtRelatives.Count)
        return false;

      return CompareFtmAndAmtRelatives(nearestFtmRelatives, nearestAmtRelatives);
    }

    private List<Tuple<Role, Person>> GetAmtNearestRelatives(string amtId,
                                                             List<Person> amtPersonList)
    {
      var nearestAmtRelatives = new List<Tuple<Role, Person>>();

      // An unknown AmtId, or a person without relationships, yields an empty list. Empty lists on
      // both sides pass the count check and compare as equal, because 0 matches equals 0
      // relatives.
      var amtPerson = amtPersonList.FirstOrDefault(p => p.AmtId == amtId);
      var amtRelations = amtPerson?.Relationships?.Where(x => x.Role == Role.HusbandFather ||
                                                             x.Role == Role.WifeMother ||
                                                             x.Role == Role.Child ||
                                                             x.Role == Role.Spouse)
                                                  .ToList();
      if (amtRelations != null)
      {
        foreach (var rel in amtRelations)
        {
          // A relationship whose target is not in the list is skipped instead of failing.
          var person = amtPersonList.FirstOrDefault(p => p.AmtId == rel.Target);
          if (person != null)
            nearestAmtRelatives.Add(Tuple.Create(rel.Role, person));
        }
      }

      return nearestAmtRelatives;
    }

    private List<Tuple<Role, Person>> GetFtmNearestRelatives(string ftmId,
                                                             List<Person> ftmPersonList)
    {
      var nearestFtmRelatives = new List<Tuple<Role, Person>>();

      // FTM persons and their relationship targets are resolved by Id, not AmtId.
      var ftmPerson = ftmPersonList.FirstOrDefault(p => p.Id == ftmId);
      var ftmRelations = ftmPerson?.Relationships?.Where(x => x.Role == Role.HusbandFather ||
                                                              x.Role == Role.WifeMother ||
                                                              x.Role == Role.Child ||
                                                              x.Role == Role.Spouse)
                                                  .ToList();

      if (ftmRelations != null)
      {
        foreach (var rel in ftmRelations)
        {
          var person = ftmPersonList.FirstOrDefault(p => p.Id == rel.Target);
          if (person != null)
            nearestFtmRelatives.Add(Tuple.Create(rel.Role, person));
        }
      }

      return nearestFtmRelatives;
    }

    private bool CompareFtmAndAmtRelatives(List<Tuple<Role, Person>> nearestFtmRelatives,
                                           List<Tuple<Role, Person>> nearestAmtRelatives)
    {
      // Each FTM relative adds at most one match because of the breaks below. An AMT relative is
      // not consumed, so it can match several FTM relatives.
      int foundMatches = 0;

      foreach (var ftmRelative in nearestFtmRelatives)
      {
        foreach (var amtRelative in nearestAmtRelatives)
        {
          if (ftmRelative.Item1 == amtRelative.Item1)
          {
            var ftmRelPerson = ftmRelative.Item2;
            var amtRelPerson = amtRelative.Item2;

            // The id shortcut needs both people to carry the same Id and the same AmtId. When that
            // fails, matching falls through to the fact comparison.
            if (!string.IsNullOrEmpty(ftmRelPerson?.Id))
            {
              if (!string.IsNullOrEmpty(amtRelPerson?.AmtId) &&
                  ftmRelPerson.Id.Equals(amtRelPerson.Id) &&
                  amtRelPerson.AmtId.Equals(ftmRelPerson.AmtId))
              {
                foundMatches++;
                break;
              }
            }

            // Fact comparison is tried for every pair with the same role, including pairs with
            // empty ids.
            var ftmCmpRelPerson = new SyncComparablePerson(ftmRelPerson, _syncManager);
            var amtCmpRelPerson = new SyncComparablePerson(amtRelPerson, _syncManager);

            if (ftmCmpRelPerson.IsEqualByFacts(amtCmpRelPerson))
            {
              foundMatches++;
              break;
            }
          }
        }
      }

      // Example: FTM has a father and a mother, AMT has a father and a child. The counts are 2 and
      // 2, but only the father matches, so 1 is not 2 and the result is false.
      return foundMatches == nearestFtmRelatives.Count;
    }
  }
}
