/*
 * Turns a reference to an inserted object into a pipe-separated record and parses it back.
 * ToString writes the type as its integer value. InitFromString accepts either that integer or a
 * type name, and rebuilds the format provider by reflection.
 */
using System;
using FTM.UI.Common;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using FTM.Shared;

namespace FTM.UI.Common
{
	/// <summary>
	/// InsertableDataItem: interface for objects that can be inserted into other objects, such as RichTextBox objects.
	/// </summary>
	public class InsertableDataItem
	{
		public string ObjectId;
		public SmartStoryObjectType ObjectType;
		public string FormatString;
		public IFormatProvider FormatProvider;
		public string[] citationIDs;

		public InsertableDataItem() { ObjectType = SmartStoryObjectType.Invalid; }

		public void InitFromString(string formattedString)
		{
			try
			{
				// Fields are positional: id|type|format|provider|citations. Any exception, such as
				// a missing field or an unloadable provider, is swallowed, so fields set before
				// the failure keep their new values.
				string[] strings = formattedString.Split('|');
				if (strings.Length > 2)
				{
					ObjectId = strings[0];
					ObjectType = GetObjectType(strings[1]);
					FormatString = strings[2];
					if (!string.IsNullOrEmpty(strings[3]))
					{

						string[] assemblyAndType = strings[3].Split(new char[] { ',' });
						Type providerType = Type.GetType(assemblyAndType[0].Trim() + ", " + assemblyAndType[1].Trim(), true);
						if (!typeof(IFormatProvider).IsAssignableFrom(providerType) || providerType.IsAbstract)
						{
							throw new InvalidCastException();
						}
						this.FormatProvider = (IFormatProvider)Activator.CreateInstance(providerType);
					}
					if (!string.IsNullOrEmpty(strings[4]))
					{
						this.citationIDs = strings[4].Split(new char[] { ',' });
					}
				}
			}
			catch
			{
			}
		}

		private SmartStoryObjectType GetObjectType(string typeString)
		{
			//Legacy Issue; type strong = type as type
			int legacyTypeAsInt = -1;
			// A numeric string, as ToString writes, is cast straight to the enum with no range
			// check.
			if (int.TryParse(typeString, out legacyTypeAsInt))
			{
				return (SmartStoryObjectType)legacyTypeAsInt;
			}

			//V 2.2.3 +  Type strings are as Type.ToString
			try
			{
				// The first substring match in this order wins; a null string throws here and
				// yields Invalid.
				if (typeString.Contains("IFact"))
				{
					return SmartStoryObjectType.Fact;
				}
				else if (typeString.Contains("INote"))
				{
					return SmartStoryObjectType.Note;
				}
				else if (typeString.Contains("ICitation"))
				{
					return SmartStoryObjectType.Citation;
				}
				else if (typeString.Contains("IPerson"))
				{
					return SmartStoryObjectType.PersonID;
				}
				else if (typeString.Contains("IRelationship"))
				{
					return SmartStoryObjectType.RelationshipID;
				}
			}
			catch
			{
				return SmartStoryObjectType.Invalid;
			}
			// TryParse failed above, so legacyTypeAsInt is 0 and an unmatched name returns the
			// enum's zero value.
			return (SmartStoryObjectType)legacyTypeAsInt;
		}

		public override string ToString()
		{
			string s1 = ObjectType.ToString();  //Legacy; this was not a string

			string formatProviderString = FormatProvider != null ? FormatProvider.GetType().AssemblyQualifiedName : "";

			return string.Format("{0}|{1}|{2}|{3}|{4}",
				ObjectId,
				((int)ObjectType).ToString(),
				FormatString,
				FormatProvider == null ? "" : FormatProvider.GetType().AssemblyQualifiedName,
				citationIDs == null ? "" : SerializeCitationIDs());
		}

		private string SerializeCitationIDs()
		{
			string ids = "";
			for (int i = 0; i < this.citationIDs.Length; i++)
			{
				ids += this.citationIDs[i] + ",";
			}
			// Drops the trailing separator, e.g. ["a","b"] builds "a,b," and returns "a,b".
			return ids.Trim(',');
		}
	}
}
