/*
 * Defines the sort columns and value kinds for the connect-person list, and a comparer contract
 * that carries the sort direction, the sort column and a person-model Container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Fenbera.PersonModel;

namespace FTM.UI.FamilySearch.AddRelative
{
    internal enum ListSortColumn
    {
        Name,
        Relation,
        FSID,
        Birth,
        Death,
        Unknown
    }

    internal enum ListSortType
    {
        String,
        Date,
        Integer,
        Unknown
    }

    /// <summary>
    /// Extends the non-generic IComparer with this sort state.
    /// </summary>
    internal interface ICustomSorter : IComparer
    {
        ListSortDirection SortDirection { get; set; }
        ListSortColumn SortColumn { get; set; }
        Fenbera.PersonModel.Container DataContextContainer { get; set; }
    }
}
