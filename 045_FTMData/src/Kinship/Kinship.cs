/*
 * Describes how one vertex is related to another as a path of tagged edges. Ego and Other turn the
 * vertices back into person or relationship objects through the data service. Role gives each edge
 * a sex-specific letter and merges letters across relationship vertices with
 * MyKinshipManager.ReduceTerm. UnGenderize turns them back into neutral letters for the ancestor
 * and descendant tests, and text output goes through a replaceable FormatInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FTM.Data;
using FTM.Data.Kinship;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using QuikGraph;

namespace FTM.Data.Kinship
{
	internal class Kinship : IKinship, IFormattableEx, IFormattable
	{
		private IDataService _data;
		internal IEnumerable<KinshipEdge> _path;
		internal KinshipVertex _ego;
		internal KinshipVertex _other;
		internal int? _canonDegree;
		internal int? _civilDegree;

		internal Kinship(IDataService data, KinshipVertex ego, KinshipVertex other, IEnumerable<KinshipEdge> path)
		{
			_data = data;
			_ego = ego;
			_other = other;
			// A null path becomes empty, so Role yields an empty string.
			_path = path ?? new List<KinshipEdge>();
		}

		internal Kinship(IDataService data, KinshipVertex ego, KinshipVertex other, params KinshipEdge[] edges)
		{
			_data = data;
			_ego = ego;
			_other = other;
			_path = edges;
		}

		object IKinship.Ego
		{
			get
			{
				// Any vertex that is not a PersonVertex is treated as a RelationshipVertex.
				if (_ego is PersonVertex)
					return _data.People.Get(((PersonVertex)_ego).Person);
				else
					return _data.Relationships.Get(((RelationshipVertex)_ego).Relationship);
			}
		}

		object IKinship.Other
		{
			get
			{
				if (_other is PersonVertex)
					return _data.People.Get(((PersonVertex)_other).Person);
				else
					return _data.Relationships.Get(((RelationshipVertex)_other).Relationship);
			}
		}

		string IKinship.Role
		{
			get
			{
				// A vertex compared with itself is named "I".
				if (ReferenceEquals(_ego, _other))
					return "I";

				StringBuilder consanguinalPortion = new StringBuilder();
				string gRole = string.Empty, mRole = string.Empty;
				foreach(KinshipEdge edge in _path)
				{
					mRole = this.Genderize(edge);
					// An edge leaving a relationship vertex is merged into the current group; for
					// letters F then B the group becomes ReduceTerm("FB"). Any other edge closes
					// the group and starts a new one.
					if (edge.Source is RelationshipVertex)
					{
						gRole = MyKinshipManager.ReduceTerm(gRole + mRole);
					}
					else
					{
						consanguinalPortion.Append(gRole);
						gRole = mRole;
					}
				}
				consanguinalPortion.Append(gRole);
				return consanguinalPortion.ToString();
			}
		}

		internal static bool IsAncestor(string term)
		{
			// Example: "FM" becomes "PP" and is an ancestor term; an empty term is neither an
			// ancestor nor a descendant.
			if (string.IsNullOrEmpty(term)) return false;

			term = UnGenderize(term);

			for (int j = 0; j < term.Length; j++)
				if (term[j] != 'P')
					return false;
			return true;
		}

		internal static bool IsDescendant(string term)
		{
			if (string.IsNullOrEmpty(term)) return false;

			term = UnGenderize(term);

			for (int j = term.Length - 1; j >= 0; j--)
				if (term[j] != 'C')
					return false;
			return true;
		}

		private string Genderize(params KinshipEdge[] path)
		{
			if (path == null) return string.Empty;

			StringBuilder builder = new StringBuilder(path.Length);
			for (int j = 0; j < path.Length; j++)
			{
				// The neutral letter is kept when the target is not a person, the person is not
				// found, or the sex is unknown.
				Sex sex = Sex.Unknown;

				if (path[j].Target is PersonVertex)
				{
					IPerson p = _data.People.Get((path[j].Target as PersonVertex).Person);
					if (p != null)
						sex = p.Sex;
				}

				switch (path[j].Tag.ToString())
				{
					case "E": builder.Append(sex == Sex.Male ? "H" : sex == Sex.Female ? "W" : "E"); break;
					case "C": builder.Append(sex == Sex.Male ? "S" : sex == Sex.Female ? "D" : "C"); break;
					case "P": builder.Append(sex == Sex.Male ? "F" : sex == Sex.Female ? "M" : "P"); break;
					case "G": builder.Append(sex == Sex.Male ? "B" : sex == Sex.Female ? "Z" : "G"); break;
					// Other tags are copied unchanged.
					default: builder.Append(path[j].Tag.ToString()); break;
				}
			}
			return builder.ToString();
		}

		internal static string UnGenderize(string term)
		{
			StringBuilder builder = new StringBuilder(term.Length);
			for (int j = 0; j < term.Length; j++)
				switch (term[j])
				{
					case 'F':
					case 'M': builder.Append('P'); break;
					case 'B':
					case 'Z': builder.Append('G'); break;
					case 'H':
					case 'W': builder.Append('E'); break;
					case 'D':
					case 'S': builder.Append('C'); break;
					default: builder.Append(term[j]); break;
				}
			return builder.ToString();
		}

		private FormatInfo _formatter = KinshipFormatInfo.Default;

		public override string ToString()
		{
			// Null format and provider leave the choice of layout to the formatter.
			return _formatter.Format(null, this, null);
		}

		string IFormattableEx.ToString(string format)
		{
			return _formatter.Format(format, this, null);
		}

		string IFormattableEx.ToString(System.IFormatProvider formatProvider)
		{
			return _formatter.Format(null, this, formatProvider);
		}

		FormatInfo IFormattableEx.Formatter
		{
			get { return _formatter; }
			set { _formatter = value; }
		}

		string IFormattable.ToString(string format, System.IFormatProvider formatProvider)
		{
			return _formatter.Format(format, this, formatProvider);
		}
	}
}
