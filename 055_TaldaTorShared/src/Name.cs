/*
 * Turns a raw name string into an IPersonName using NameParser. Problems are collected as flags in
 * one NameParseErrorType value, and any flag throws a NameParseException carrying a
 * NameParseError. If ParseFailure has subscribers, they get the error and the method returns the
 * name recovered from the error instead of throwing. With no subscribers, the exception
 * propagates. The async method follows the same rules.
 */
using System;
using System.Threading.Tasks;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
	public class NameParseEventArgs : EventArgs
	{
		NameParseError _error;

		internal NameParseEventArgs(NameParseError error)
		{
			_error = error;
		}

		public NameParseError Error
		{
			get { return _error; }
		}
	}
	public class NameAuthority
	{

		public event EventHandler<NameParseEventArgs> ParseFailure;

		[System.Diagnostics.DebuggerStepThrough]
		public IPersonName ParseName(string name)
		{
			NameParser parser = new NameParser();
			IPersonName result = null;
			try
			{
				NameParseErrorType errType = NameParseErrorType.None;
				// A null or whitespace-only name skips the parser entirely, but the checks below
				// still read the unused parser's fields.
				if (name == null || name.Trim().Length == 0)
				{
					errType |= NameParseErrorType.NameEmpty;
				}
				else
				{
					try
					{
						parser.ParseName(name);
					}
					catch (Exception ex)   
					{
						// Any exception from the parser becomes an Unknown error built without a
						// parser, so its ParsedName is null and a subscribed handler makes the
						// method return null.
						throw new NameParseException(new NameParseError(NameParseErrorType.Unknown), "Name Error", ex);
					}
				}
				// Flags accumulate, so a parse can fail for several reasons at once. For example,
				// a title plus a missing given name yields TitleFound | GivenNameMissing, and a
				// found title or nickname fails the parse even when both names are present.
				if (parser.Title != string.Empty)
					errType |= NameParseErrorType.TitleFound;
				if (parser.NickName != string.Empty)
					errType |= NameParseErrorType.NickNameFound;
				if (parser.Given == null)
					errType |= NameParseErrorType.GivenNameMissing;
				if (parser.Family == null)
					errType |= NameParseErrorType.FamilyNameMissing;
				if (errType != NameParseErrorType.None)
					throw new NameParseException(new NameParseError(errType, parser));
				result = new PersonName(parser.Given, parser.Family, parser.Suffix);
			}
			catch (NameParseException ex)
			{
				// The rethrow below keeps the original stack trace when nobody handles the event.
				if (ParseFailure != null)
				{
					ParseFailure(this, new NameParseEventArgs(ex.Error));
					result = ex.Error.ParsedName;
				}
				else
				{
					throw;
				}
			}
			return result;
		}
		/// <summary>
		/// Mirrors ParseName step for step, but awaits the parser and returns directly from inside
		/// the try block.
		/// </summary>
		public async Task<IPersonName> ParseNameAsync(string name)
		{
			NameParser parser = new NameParser();
			try
			{
				NameParseErrorType errType = NameParseErrorType.None;
				if (name == null || name.Trim().Length == 0)
				{
					errType |= NameParseErrorType.NameEmpty;
				}
				else
				{
					try
					{
						await parser.ParseNameAsync(name);
					}
					catch (Exception ex)
					{
						throw new NameParseException(new NameParseError(NameParseErrorType.Unknown), "Name Error", ex);
					}
				}
				if (parser.Title != string.Empty)
					errType |= NameParseErrorType.TitleFound;
				if (parser.NickName != string.Empty)
					errType |= NameParseErrorType.NickNameFound;
				if (parser.Given == null)
					errType |= NameParseErrorType.GivenNameMissing;
				if (parser.Family == null)
					errType |= NameParseErrorType.FamilyNameMissing;
				if (errType != NameParseErrorType.None)
					throw new NameParseException(new NameParseError(errType, parser));
				return new PersonName(parser.Given, parser.Family, parser.Suffix);
			}
			catch (NameParseException ex)
			{
				if (ParseFailure != null)
				{
					ParseFailure(this, new NameParseEventArgs(ex.Error));
					return ex.Error.ParsedName;
				}
				else
				{
					throw;
				}
			}
		}
	}
	public class NameParseError
	{
		public readonly NameParseErrorType Reason;
		public readonly IPersonName ParsedName;
		public readonly string Title;
		public readonly string Nickname;
		public readonly string OriginalNameParsed;

		internal NameParseError(NameParseErrorType errorType)   
		{
			this.Reason = errorType;
		}

		/// <summary>
		/// Copies the parser's results so event handlers can inspect the title, nickname and
		/// original text and use the partly parsed name.
		/// </summary>
		internal NameParseError(NameParseErrorType errorType, NameParser parser)
		{
			this.Reason = errorType;
			this.ParsedName = new PersonName(parser.Given, parser.Family, parser.Suffix);
			this.Title = parser.Title;
			this.Nickname = parser.NickName;
			this.OriginalNameParsed = parser.OriginalName;
		}
	}
}
