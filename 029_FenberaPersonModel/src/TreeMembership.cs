/*
 * Holds one membership in a tree: optional permission flags, a nickname, a user id and two person
 * GIDs under the keys me and root, each omitted from JSON when null.
 */
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
	public class TreeMembership
	{
		[JsonProperty(PropertyName = "csl", NullValueHandling = NullValueHandling.Ignore)]
		public bool? CanSeeLiving
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "cont", NullValueHandling = NullValueHandling.Ignore)]
		public bool? Contribute
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "ed", NullValueHandling = NullValueHandling.Ignore)]
		public bool? Edit
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "me", NullValueHandling = NullValueHandling.Ignore)]
		public GID MePersonGid
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "nick", NullValueHandling = NullValueHandling.Ignore)]
		public string Nickname
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "read", NullValueHandling = NullValueHandling.Ignore)]
		public bool? Read
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "root", NullValueHandling = NullValueHandling.Ignore)]
		public GID RootPersonGid
		{
			get;
			set;
		}

		[JsonProperty(PropertyName = "uid", NullValueHandling = NullValueHandling.Ignore)]
		public string UserId
		{
			get;
			set;
		}

		/// <summary>
		/// Merges another membership into this one. Each field takes the incoming value when it is
		/// non-null and keeps the current one otherwise, so a partial update never clears a field.
		/// The argument itself must not be null, since its first property read would throw.
		/// </summary>
		public void Overlay(TreeMembership from)
		{
			bool? flag = from.CanSeeLiving;
			bool? flag2 = flag;
			// Example: an incoming CanSeeLiving of null with a current value of true leaves true,
			// while an incoming false replaces true.
			bool? flag3 = (flag2 != null) ? new bool?(flag2.GetValueOrDefault()) : this.CanSeeLiving;
			this.CanSeeLiving = flag3;
			flag = from.Contribute;
			flag2 = flag;
			bool? flag4 = (flag2 != null) ? new bool?(flag2.GetValueOrDefault()) : this.Contribute;
			this.Contribute = flag4;
			flag = from.Edit;
			flag2 = flag;
			bool? flag5 = (flag2 != null) ? new bool?(flag2.GetValueOrDefault()) : this.Edit;
			this.Edit = flag5;
			this.MePersonGid = (from.MePersonGid ?? this.MePersonGid);
			this.Nickname = (from.Nickname ?? this.Nickname);
			flag = from.Read;
			flag2 = flag;
			bool? flag6 = (flag2 != null) ? new bool?(flag2.GetValueOrDefault()) : this.Read;
			this.Read = flag6;
			this.RootPersonGid = (from.RootPersonGid ?? this.RootPersonGid);
			this.UserId = (from.UserId ?? this.UserId);
		}
	}
}
