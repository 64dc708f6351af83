/*
 * Checks that ChangeLanguage keeps an allowed language and falls back to en-GB otherwise, and that
 * translations then load.
 */
using System.Globalization;
using Landeno.Fennorix.Catalogue.Localisation;
using Xunit;

namespace Landeno.Tests.Wpf;

public class LocalisationTests
{
	[Fact]
	public void J59_ChangeLanguage_KeepsAllowedLanguage_ElseEnglish_AndTranslationsLoad()
	{
		// ChangeLanguage changes the current cultures, so they are restored afterwards for other
		// tests.
		var saved = (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture);
		try
		{
			var internalisation = new Internalisation();

			internalisation.ChangeLanguage(1053);
			Assert.Equal(1053, internalisation.LanguageId);
			Assert.Equal("sv-SE", CultureInfo.CurrentUICulture.Name);

			internalisation.ChangeLanguage(1031);
			// 1031 is not kept; the id falls back to 2057.
			Assert.Equal(2057, internalisation.LanguageId);
			Assert.Equal("en-GB", CultureInfo.CurrentCulture.Name);
			Assert.Equal("Home", Translation.HomeText);
		}
		finally
		{
			(CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture) = saved;
		}
	}
}
