using System.Globalization;
using StandardOfflinePlugin.Translations.Repository;
using Xunit;

namespace Landeno.Tests.Plugin;

public class TranslationTests
{
	[Fact]
	public void J58_TranslationsOfTheChosenLanguage()
	{
		ResourceRepository.LoadTranslations(1031);

		// German where the language has a text, the neutral (English) text elsewhere, the vendor's own
		// texts over the shared ones.
		Assert.Equal("Gefunden", ResourceRepository.FoundText);
		Assert.Equal("Name", ResourceRepository.Article_Name);
		Assert.Equal("Database Update:", ResourceRepository.DatabaseLabel);
		Assert.Equal("Standard Offline Plugin", ResourceRepository.WindowTitle);
		Assert.Equal("AREA OF USE", ResourceRepository.GetTranslations().GetTranslation("ARTICLE_DCMOUNTINGPLACE"));
		Assert.StartsWith(@"{\rtf1", ResourceRepository.ManufacturerRichText);

		ResourceRepository.LoadTranslations(2057);
		Assert.Equal("Found", ResourceRepository.FoundText);
	}

	[Fact]
	public void J58_MissingKeysAndUnknownLanguages()
	{
		ResourceRepository.LoadTranslations(2057);

		Assert.Equal("no translation found for key PageNotFound", ResourceRepository.PageNotFound);
		Assert.Throws<CultureNotFoundException>(() => ResourceRepository.LoadTranslations(4242));
		// A failed load keeps the texts of the one before.
		Assert.Equal("Found", ResourceRepository.FoundText);
	}
}
