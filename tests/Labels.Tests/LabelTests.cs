/*
 * Generates energy labels through the label generator and inspects the output. Each label is
 * filled and generated as SVG, then read back as XML, where Texts flattens every text element into
 * one '|'-separated string so whole lines and class sequences can be matched. Setting a PNG or PDF
 * render option on the same label switches the next Generate to that output. The static
 * constructor redirects ProgramData before any test runs, and the tests cover every localisation,
 * the layout chosen by LED and bulb ranges, and the refusal paths.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Xml;
using Landeno.EecLabelGenerator.Contract;
using Landeno.EecLabelGenerator.Impl;
using Landeno.EecLabelGenerator.Impl.Pdf;
using Landeno.EecLabelGenerator.Impl.Png;
using Landeno.EecLabelGenerator.Localisation;
using Xunit;

namespace Landeno.Tests.Labels;

public class LabelTests
{
	/// <summary>
	/// Placed under the temp folder so the test run can write it.
	/// </summary>
	private static readonly string ProgramData = Path.Combine(Path.GetTempPath(), "labels-tests-programdata");

	static LabelTests()
	{
		// The schema files go under ProgramData; this setting points it at a folder the machine lets the tests write.
		Environment.SetEnvironmentVariable("ProgramData", ProgramData);
	}

	/// <summary>
	/// An 80 by 40 solid PNG; the label must still square it, as the first test checks.
	/// </summary>
	private static byte[] Photo()
	{
		using (var bmp = new Bitmap(80, 40))
		using (var g = Graphics.FromImage(bmp))
		using (var ms = new MemoryStream())
		{
			g.Clear(Color.SteelBlue);
			bmp.Save(ms, ImageFormat.Png);
			return ms.ToArray();
		}
	}

	private static XmlDocument Logo()
	{
		var doc = new XmlDocument();
		// A minimal SVG logo with explicit pixel width and height.
		doc.LoadXml("<svg width=\"100px\" height=\"40px\"><rect width=\"100\" height=\"40\" fill=\"#cccccc\"/></svg>");
		return doc;
	}

	// Filled the way the catalogue's export view model fills it: Setup, texts, regulation, ranges, sold class.
	private static LuminaireEecLabel Luminaire(EecTranslations texts, EnergyEfficiencyClass bulbMin, EnergyEfficiencyClass bulbMax, bool led, EnergyEfficiencyClass sold)
	{
		var label = new LuminaireEecLabel();
		label.Setup();
		label.Translations = texts;
		label.RegulationNumber = "874/2012";
		label.ProductName = "Downlight Round 230";
		label.ProductNumber = "DL-230-840";
		label.ProductImage = Photo();
		label.ManufacturerLogo = Logo();
		// Without LED the absolute range is left empty; with LED it spans A++ to A.
		label.AbsoluteEfficiency = led ? new EnergyEfficiencyClassRange { Min = EnergyEfficiencyClass.App, Max = EnergyEfficiencyClass.A } : new EnergyEfficiencyClassRange();
		label.RelativeEfficiency = new EnergyEfficiencyClassRange { Min = bulbMin, Max = bulbMax };
		label.EnergyEfficiencyClass = sold;
		return label;
	}

	private static XmlDocument Svg(IEecLabel label)
	{
		var doc = new XmlDocument();
		doc.LoadXml(Encoding.UTF8.GetString(label.Generate()));
		return doc;
	}

	/// <summary>
	/// Trimming each text keeps the joined string independent of whitespace around the text runs.
	/// </summary>
	private static string Texts(XmlDocument svg) =>
		string.Join("|", svg.GetElementsByTagName("text").Cast<XmlNode>().Select(t => t.InnerText.Trim()));

	private static Bitmap Png(IEecLabel label, int width, int height)
	{
		label.SetRenderOption(new PngRenderOption { Width = width, Height = height });
		var png = label.Generate();
		// The first four bytes are the PNG signature, so this proves the render option took effect
		// before the bytes are decoded.
		Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png.Take(4));
		return new Bitmap(new MemoryStream(png));
	}

	[Fact]
	public void J41_LuminaireLabelAsSvgAndPng()
	{
		// Every localisation's texts are checked in J41_EveryLocalisationsTextsReachTheLabel.
		var texts = new LocalisationFactory().GetById(2057);
		var label = Luminaire(texts, EnergyEfficiencyClass.Ap, EnergyEfficiencyClass.C, true, EnergyEfficiencyClass.B);
		var svg = Svg(label);
		var written = Texts(svg);

		// Starting at the first A++, the scale must list A++ to E in order.
		Assert.StartsWith("A++|A+|A|B|C|D|E|", written.Substring(written.IndexOf("A++")));
		foreach (var line in texts.ContainsLedAndSocket.Lines.Concat(texts.SoldWithBulb.Lines))
			Assert.Contains(line, written);
		// The sold class B must follow the last line of the sold-with-bulb text.
		Assert.Contains("|B|", written.Substring(written.IndexOf(texts.SoldWithBulb.Lines.Last())));
		Assert.Contains("DL-230-840", written);
		Assert.Contains("874/2012", written);
		// D and E lie outside both ranges: two crosses.
		Assert.Equal(2, svg.GetElementsByTagName("path").Cast<XmlElement>().Count(p => p.GetAttribute("stroke") == "#97251E"));
		// The document type points at a schema file on disk, which must exist under the redirected
		// ProgramData.
		Assert.True(File.Exists(svg.DocumentType.SystemId));

		// The photo is squared to 500 pixels and embedded as JPEG.
		var href = svg.GetElementsByTagName("image")[0].Attributes["xlink:href"].Value;
		using (var photo = new Bitmap(new MemoryStream(Convert.FromBase64String(href.Substring(href.IndexOf(',') + 1)))))
			Assert.Equal(new Size(500, 500), photo.Size);

		// The requested size is used exactly: 266 by 550.
		using (var png = Png(label, 266, 550))
		{
			Assert.Equal(new Size(266, 550), png.Size);
			// The A++ arrow is green.
			var arrow = png.GetPixel(30, 205);
			Assert.True(arrow.G > 120 && arrow.R < 60, arrow.ToString());
		}
	}

	[Fact]
	public void J41_EveryLocalisationsTextsReachTheLabel_AndNoLayoutKeepsATemplateToken()
	{
		var factory = new LocalisationFactory();
		foreach (var lang in factory.GetSupportedLanguages())
		{
			var t = factory.GetById(lang);
			Assert.False(string.IsNullOrEmpty(factory.LangIdToIsoCode(lang)));
			// Four layouts: bulbs only and sold with class A; LED only with no bulb range; LED
			// plus socket with a bulb range and no bulb sold; and LED plus socket sold with a
			// bulb. Each must show its two text blocks.
			var layouts = new[]
			{
				(Luminaire(t, EnergyEfficiencyClass.A, EnergyEfficiencyClass.E, false, EnergyEfficiencyClass.A), new[] { t.CompatibleWithBulbs, t.SoldWithBulb }),
				(Luminaire(t, EnergyEfficiencyClass.Unknown, EnergyEfficiencyClass.Unknown, true, EnergyEfficiencyClass.Unknown), new[] { t.ContainsLed, t.LampCannotBeChanged }),
				(Luminaire(t, EnergyEfficiencyClass.A, EnergyEfficiencyClass.E, true, EnergyEfficiencyClass.Unknown), new[] { t.ContainsLedAndSocket, t.LedLampCannotBeChanged }),
				(Luminaire(t, EnergyEfficiencyClass.A, EnergyEfficiencyClass.E, true, EnergyEfficiencyClass.A), new[] { t.ContainsLedAndSocket, t.SoldWithBulb })
			};
			foreach (var (label, blocks) in layouts)
			{
				var svg = Svg(label);
				var written = Texts(svg);
				foreach (var line in blocks.SelectMany(b => b.Lines))
					Assert.True(written.Contains(line), lang + ": " + line);
				// A '{{' left anywhere in the markup would be an unreplaced template token.
				Assert.DoesNotContain("{{", svg.OuterXml);
			}
		}
	}

	[Fact]
	public void J42_LampLabelAsSvgAndPng()
	{
		var lamp = new LampEecLabel();
		lamp.Reset();
		lamp.ManufacturerName = "Example Lamps Company";
		lamp.ProductName = "LED Bulb E27 9.5W warm white";
		lamp.ProductNumber = "E27-95-827";
		lamp.EnergyEfficiencyClass = EnergyEfficiencyClass.Ap;
		lamp.WeightedEnergyConsumption = 9.5;

		var svg = Svg(lamp);
		var written = Texts(svg);
		Assert.StartsWith("Example Lamps Company|LED Bulb E27 9.5W warm white|E27-95-827|", written);
		// Class A+ is written as an 'A' text followed by a '+' text, and 9.5 is shown rounded to
		// 10 kWh/1000h.
		Assert.Contains("|A|+|10 kWh/1000h", written);
		// The class arrow stands on the A+ row, the second of the scale.
		Assert.Contains(svg.GetElementsByTagName("g").Cast<XmlElement>(), g => g.GetAttribute("transform") == "translate(58,71)");

		using (var png = Png(lamp, 200, 400))
		{
			Assert.Equal(new Size(200, 400), png.Size);
			// 190,160 is expected to fall on the dark class arrow in the 200 by 400 rendering.
			var arrow = png.GetPixel(190, 160);
			Assert.True(arrow.R < 40 && arrow.G < 40 && arrow.B < 40, arrow.ToString());
		}
	}

	[Fact]
	public void J43_PdfPathEndsAtLicenceRefusalAndWritesNoPdf()
	{
		var label = Luminaire(new LocalisationFactory().GetById(2057), EnergyEfficiencyClass.Ap, EnergyEfficiencyClass.C, true, EnergyEfficiencyClass.B);
		label.SetRenderOption(new PdfRenderOption());

		// pdf starts null and must stay null, showing Generate returned no bytes before throwing.
		byte[] pdf = null;
		// The licence key stays out of the tree: decrypting it refuses before the renderer runs.
		var ex = Assert.Throws<ArgumentNullException>(() => pdf = label.Generate());
		Assert.Contains("AesCrypt.Decrypt", ex.StackTrace);
		Assert.DoesNotContain("Ecrion", ex.StackTrace);
		Assert.Null(pdf);
	}

	[Fact]
	public void BulbBracketMovesAsideOnlyWhenTheBulbRangeReachesClassA()
	{
		var texts = new LocalisationFactory().GetById(2057);
		// Takes the first vertically scaled matrix transform and reads its fifth number, the x
		// translation.
		string BracketX(EnergyEfficiencyClass min) =>
			Svg(Luminaire(texts, min, EnergyEfficiencyClass.C, true, EnergyEfficiencyClass.Unknown)).GetElementsByTagName("g").Cast<XmlElement>()
				.Select(g => g.GetAttribute("transform")).First(t => t.StartsWith("matrix(1,0,0,0.")).Split(',')[4];
		// A bulb range whose minimum is A shifts the bracket from x 70 to x 90.
		Assert.Equal("90", BracketX(EnergyEfficiencyClass.A));
		Assert.Equal("70", BracketX(EnergyEfficiencyClass.B));
	}

	[Fact]
	public void ResetLabelsAreRefusedWithEveryMissingField()
	{
		var luminaire = new LuminaireEecLabel();
		luminaire.Reset();
		// A reset luminaire label is invalid, and Generate throws instead of producing output.
		Assert.False(luminaire.IsValid());
		var message = Assert.Throws<ArgumentException>(() => luminaire.Generate()).Message;
		// The message has one line per missing field, five for the luminaire.
		Assert.Equal(5, message.Split('\n').Length);

		var lamp = new LampEecLabel();
		lamp.Reset();
		// A reset lamp label lacks exactly the consumption and the class, named in that order.
		Assert.Equal("WeightedEnergyConsumption has to be set\nEnergyEfficiencyClass has to be set",
			Assert.Throws<ArgumentException>(() => lamp.Generate()).Message);
	}
}
