/*
 * Five fast fill modes; None is third, so the default value is AfterFirstWord.
 */
namespace FTM.Shared.Controls
{
	public enum FastFillMode
	{
		AfterFirstWord,
		NumberOfLetters,
		None,
		LastWord,
		NamesFacts
	};
}
