/*
 * Asserts that DcfLicenseValidator, built with a name, a key and a no-op logger, answers false to
 * each licence query tried here: manufacturer, country and ULD export.
 */
using Landeno.DCF.LicenseValidator;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Landeno.Tests.Communication;

public class LicenseTests
{
	[Fact]
	public void J64_StandInServiceRefusesManufacturerAndCountry()
	{
		using var validator = new DcfLicenseValidator("J64", "key", NullLogger.Instance);
		Assert.False(validator.IsManufacturerValid("Fennorix"));
		Assert.False(validator.LicenseContainsCountry("Fennorix", "DE"));
	}

	[Fact]
	public void FeatureFlags_AreRefusedByTheService()
	{
		using var validator = new DcfLicenseValidator("Features", "key", NullLogger.Instance);
		Assert.False(validator.LicenseContainsUldExport("Fennorix"));
		// An empty manufacturer name is refused too.
		Assert.False(validator.IsManufacturerValid(""));
	}
}
