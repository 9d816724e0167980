/*
 * Describes one ordering key for a query. It is built either from a column name, with an optional
 * formatter function, formatter parameter, extra queries and collation, or from custom ORDER BY
 * text. Equality and hashing look only at the column name, direction and sort order. Descriptors
 * that differ only in formatter, collation or custom text therefore count as equal.
 */
using System;
using System.Collections.Generic;

namespace FTM.Data.DF.DataObjectProvider
{
#region Class -> SortDescriptor

  public class SortDescriptor : IEquatable<SortDescriptor>
  {
    public SortDescriptor(string columnName, bool ascending, SortDescriptorSortOrder sortOrder = SortDescriptorSortOrder.Default, string collateFunction = null)
    {
      // Only null is rejected; an empty column name is accepted.
      if (columnName == null) { throw new ArgumentNullException("'columnName' parameter is null"); }

      ColumnName = columnName;
      Ascending = ascending;
      SortOrder = sortOrder;
      CollateFunction = collateFunction;
    }

    /// <summary>
    /// The chained constructor does not receive collateFunction, so the body assigns it again.
    /// </summary>
    public SortDescriptor(string columnName, bool ascending, string formatterFunctionName, object formatterParameter, ExtraQueryInfo[] orderedExtraQueriesToPassAsParameter, SortDescriptorSortOrder sortOrder = SortDescriptorSortOrder.Default, string collateFunction = null) : this(columnName, ascending, sortOrder)
    {
      FormatterFunctionName = formatterFunctionName;
      FormatterParameter = formatterParameter;
      OrderedExtraQueriesToPassAsParameter = orderedExtraQueriesToPassAsParameter;
      CollateFunction = collateFunction;
    }

    /// <summary>
    /// This path leaves ColumnName null and rejects both null and empty text.
    /// </summary>
    public SortDescriptor(bool ascending, string customOrderBy, SortDescriptorSortOrder sortOrder = SortDescriptorSortOrder.Default)
    {
      if (string.IsNullOrEmpty(customOrderBy)) { throw new ArgumentNullException("customOrderBy"); }

      CustomOrderBy = customOrderBy;
      Ascending = ascending;
      SortOrder = sortOrder;
    }

    public string ColumnName { get; private set; }
    public string CustomOrderBy { get; private set; }

    public bool Ascending { get; private set; }
    public SortDescriptorSortOrder SortOrder { get; private set; }
    public string FormatterFunctionName { get; private set; }

    public object FormatterParameter { get; private set; }
    public ExtraQueryInfo[] OrderedExtraQueriesToPassAsParameter { get; private set; }

    public override bool Equals(object obj)
    {
      if (!(obj is SortDescriptor)) { return false; }
      return Equals((SortDescriptor)obj);
    }

    public override int GetHashCode()
    {
      // Hashes the same three fields that Equals compares, which keeps the two consistent; a null
      // column contributes 0.
      return (this.ColumnName?.GetHashCode() ?? 0) + this.Ascending.GetHashCode() + this.SortOrder.GetHashCode();
    }

    public bool Equals(SortDescriptor other)
    {
      // The column names are compared ordinally. Two custom-order descriptors with the same
      // direction and sort order compare equal, because both column names are null.
      return string.Equals(this.ColumnName, other.ColumnName) && this.Ascending == other.Ascending && this.SortOrder == other.SortOrder;
    }

    /// <summary>
    /// Pairs extra query text with the providers it involves; the provider array is exposed as an
    /// IEnumerable.
    /// </summary>
    public class ExtraQueryInfo
    {
      public ExtraQueryInfo(string extraQuery, IDataObjectProvider[] participatingDataProviders)
      {
        ExtraQuery = extraQuery;
        ParticipatingDataProviders = participatingDataProviders;
      }

      public string ExtraQuery { get; private set; }
      public IEnumerable<IDataObjectProvider> ParticipatingDataProviders { get; private set; }
    }

    public string CollateFunction { get; private set; }
  }

#endregion
}
