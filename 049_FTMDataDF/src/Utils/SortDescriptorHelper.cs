/*
 * Builds SQL text from sort descriptors: ORDER BY lists with an optional collation, pairwise
 * column comparisons between two tables, and calls to custom formatting functions whose aliased
 * results are sorted on. The formatting path gives each formatted descriptor a fresh Guid and
 * embeds it as a quoted argument in the call. It returns the Guid-to-descriptor map together with
 * the call list and the ORDER BY clause.
 */
using FTM.Data.DF.DataObjectProvider;
using FTM.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FTM.Data.DF.Utils
{
	static class SortDescriptorHelper
	{
		private static string GetCollateFunctionName(SortDescriptor sd)
		{
			// Only ForceCaseInsensetive adds a collation, defaulting to localized_caseinsensitive
			// when none is set. The result always has surrounding spaces so it can sit between the
			// column and ASC/DESC.
			return sd.SortOrder == SortDescriptorSortOrder.ForceCaseInsensetive ? " COLLATE " + (sd.CollateFunction ?? "localized_caseinsensitive") + " " : " ";
		}
		public static string GetSQLClauseRepresentation(IEnumerable<SortDescriptor> options)
		{
			StringBuilder sb = new StringBuilder();
			// Despite its name, the flag turns true once an item has been written and then
			// prefixes a comma. A CustomOrderBy replaces the column name. For Name (forced
			// case-insensitive, ascending) and Age (descending) the result is " Name COLLATE
			// localized_caseinsensitive ASC, Age DESC".
			bool first = false;
			foreach (SortDescriptor option in options)
			{
				sb.AppendFormat("{0} {1}{2}{3}", first ? "," : null
					, !string.IsNullOrEmpty(option.CustomOrderBy) ? option.CustomOrderBy : option.ColumnName
					, GetCollateFunctionName(option)
					, option.Ascending ? "ASC" : "DESC");
				first = true;
			};
			return sb.ToString();
		}
		public static string GetSQLWhereLeftLessRightClauseRepresentation(IEnumerable<SortDescriptor> options, string leftTableName, string rightTableName)
		{
			StringBuilder sb = new StringBuilder();
			bool first = false;
			foreach (SortDescriptor option in options)
			{
				// For columns A and B with tables L and R this yields "  L.A <= R.A AND L.B <=
				// R.B".
				sb.AppendFormat(" {0} {1}.{2} <= {3}.{2}"
					, first ? "AND" : null
					, leftTableName
					, option.ColumnName
					, rightTableName);
				first = true;
			};
			return sb.ToString();
		}
		public static string GetCustomColumnName(SortDescriptor sd)
		{
			if (sd == null)
				return null;
			return sd.ColumnName + "_PROCESSED_BY_" + sd.FormatterFunctionName;
		}
		public static string GetCustomFuncCall(SortDescriptor sd, string strParamGuid, string strComaSeparatedColumnNamesToBePassed)
		{
			string query = null;
			if (sd.OrderedExtraQueriesToPassAsParameter != null && sd.OrderedExtraQueriesToPassAsParameter.Length > 0)
			{
				query = sd.OrderedExtraQueriesToPassAsParameter.Aggregate(new StringBuilder(), (accum, val) =>
				{
					accum.Append(",(" + val.ExtraQuery + ")");
					return accum;
				}, accum => accum.ToString());
			}
			string customeColName = GetCustomColumnName(sd);
			// For function F, Guid g, columns "T.a,T.b" and one extra query q, this gives "F('g',
			// T.a,T.b,(q)) AS Name_PROCESSED_BY_F"; each extra query becomes a parenthesised
			// subquery argument after the columns.
			return string.Format("{0}('{1}', {2}{4}) AS {3}", sd.FormatterFunctionName, strParamGuid, strComaSeparatedColumnNamesToBePassed, customeColName, query);
		}
		public class ResultSet
		{
			public ResultSet(string functionCallList, IDictionary<Guid, SortDescriptor> globalParameterGuids, string orderByClause)
			{
				FunctionCallList = functionCallList;
				GlobalParameterGuids = globalParameterGuids;
				OrderByClause = orderByClause;
			}

			public string FunctionCallList { get; }
			public IDictionary<Guid, SortDescriptor> GlobalParameterGuids { get; }
			public string OrderByClause { get; }
		}
		public static ResultSet GetSQLClauseRepresentationIncludeFormattingFunction(IEnumerable<SortDescriptor> options, string tableName, IList<string> columnNamesToPassInFunction)
		{
			StringBuilder sbFunctionCalls = new StringBuilder();
			StringBuilder sbOrderByClause = new StringBuilder();
			var dic = new Dictionary<Guid, SortDescriptor>();
			string strComaSeparatedColumnNamesToBePassed = string.Join(",", columnNamesToPassInFunction.Select(colName => tableName + "." + colName));

			bool funcFirst = false;
			bool orderFirst = false;
			foreach (SortDescriptor option in options)
			{
				string refToColumn = option.ColumnName;
				if (option.FormatterFunctionName != null)
				{
					var parameterUid = Guid.NewGuid();
					dic[parameterUid] = option;
					var strParamGuid = parameterUid.ToString();

					var functionCallClause = GetCustomFuncCall(option, strParamGuid, strComaSeparatedColumnNamesToBePassed);
					// The ORDER BY then sorts on the function's alias rather than on the raw
					// column.
					refToColumn = GetCustomColumnName(option);
					sbFunctionCalls.AppendFormat("{0} {1}", funcFirst ? "," : null, functionCallClause);
					funcFirst = true;
				}
				sbOrderByClause.AppendFormat("{0} {1}{2}{3}", orderFirst ? "," : null, refToColumn
					, GetCollateFunctionName(option)
					, option.Ascending ? "ASC" : "DESC");
				orderFirst = true;
			};

			return new ResultSet(sbFunctionCalls.ToString(), dic, "ORDER BY " + sbOrderByClause.ToString());
		}


	}
}
