/*
 * Title-cases text with the current culture's rules, so results depend on that culture.
 */
using System.Globalization;
using Microsoft.VisualBasic.CompilerServices;

namespace ImdbServices
{
	[StandardModule]
	internal sealed class ModGlobals
	{
		public static string CapitalizeAll(string Text)
		{
			return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Text);
		}
	}
}
