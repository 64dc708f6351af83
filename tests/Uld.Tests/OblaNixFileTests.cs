/*
 * Round-trip tests for OblaNix M4D, TALSALIO and texture files. BuildItem assembles one TALSALIO
 * item with a transformation, a rotatable Z axis, a light emitting object, a SAT model and an
 * imported texture. Each test saves this item, alone or inside an M4D, to a temp file or byte
 * array, and loads it again. The results are then checked through the current classes, the legacy
 * M4DDescr and TALSALIODescr, and the OblaNixWrapper types. Further tests cover Huddle geometry
 * with recolouring and the rejection of a compound file holding other content.
 */
using System.Text;
using Landeno.Ralneren.OblaNix;
using OblaNix.Abstract.Enums;
using OblaNix.Impl;
using OblaNix.Impl._3DModel;
using OblaNix.Impl.DataItem;
using OblaNix.Impl.LEO;
using OblaNix.Impl.MathTypes;
using OblaNix.Impl.Previews;
using OblaNix.Impl.RalneRen;
using OblaNix.Impl.Textures;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace Landeno.Tests.Uld;

public class OblaNixFileTests
{
	/// <summary>
	/// SAT model text whose attribute lines carry the LEO id 7 and the texture GUID that GetLeoIDs
	/// and GetTextureIDs report after loading.
	/// </summary>
	private const string SatModel = "600 0 1 0           \nLES_Attribute-dlx-attrib a b c d 7\nTextureParams_Attribute-dlx-attrib a b c d e {0f8fad5b-d9cb-469f-a165-70867728950e}\n";

	/// <summary>
	/// parent may be null, which gives a standalone TALSALIO, as in the second test; the returned
	/// item has exactly one LEO and one texture.
	/// </summary>
	private static TalsalioDescr BuildItem(M4dDescr parent, string pngPath)
	{
		var item = new TalsalioDescr(parent) { Name = "Arm" };
		item.Transformation = new Transformation { Position = new Vector3D(1, 2, 3), Rotation = new Vector3D(0, 0, 90), Size = new Vector3D(0.5, 0.4, 0.3) };
		item.RotateParams = new UldDataItemRotateParams();
		// Index 2 is the axis that the wrapper reports as IsRotatableZ and the legacy reader as
		// ZAxisRotateParams; only Max is set here, yet it reads back as (1, -180, 90, 0, 0).
		item.RotateParams.AxisParams[2].IsRotatable = true;
		item.RotateParams.AxisParams[2].Max = 90;
		item.DataItem = new DataItem { Size = new Vector3D(0.5, 0.4, 0.3) };
		var leo = new LightEmittingObject(item) { Name = "LES", Shape2D = Shape2D.Circle, UseRotationInTALSALIO = true };
		leo.Transformation.Size = new Vector3D(0.1, 0.1, 0);
		item.DataItem.Leos.Add(leo);
		item.ModelContainer = new ModelDataContainer();
		// The format is not given; the container reports Sat for these bytes after loading.
		item.ModelContainer.SetModelFile(Encoding.UTF8.GetBytes(SatModel));
		var texture = new Texture(item);
		texture.ImportPicture(pngPath);
		// The texture name is taken from the file name without extension, as the assertion after
		// loading checks.
		texture.InitTextureIdAndName(pngPath);
		item.Textures.Add(texture);
		return item;
	}

	[Fact]
	public void J45_M4dWithTalsalioItemIsWrittenAndReadBack()
	{
		var pngPath = TestData.TempFile(".png");
		// A white 300 × 150 picture; the Rho and BaseColor assertions below depend on its colour.
		File.WriteAllBytes(pngPath, TestData.Png(300, 150, new Rgba32(255, 255, 255)));
		var path = TestData.TempFile(".m4d");
		var m4d = new M4dDescr();
		m4d.CreateNewM4D();
		m4d.DataItems.Add(BuildItem(m4d, pngPath));
		m4d.Previews.Add(new Preview(m4d) { Size = 128, Picture = TestData.Png(2, 2, new Rgba32(1, 2, 3)) });
		m4d.SaveFile(path);

		var loaded = new M4dDescr();
		loaded.LoadFile(path);
		// Saving writes Version_20, whatever CreateNewM4D set up.
		Assert.Equal((int)UldVersion.Version_20, loaded.GetVersion());
		Assert.Equal(128, Assert.Single(loaded.Previews).Size);
		var item = (TalsalioDescr)Assert.Single(loaded.DataItems);
		Assert.Equal("Arm", item.Name);
		// Tuples compare several read-back values in one assertion.
		Assert.Equal((1d, 90d, 0.3), (item.Transformation.Position.X, item.Transformation.Rotation.Z, item.DataItem.Size.Z));
		Assert.Equal(GeometricFileType.Sat, item.ModelContainer.Format);
		Assert.Equal(new[] { 7 }, item.GetLeoIDs());
		Assert.Equal(new[] { new Guid("0f8fad5b-d9cb-469f-a165-70867728950e") }, item.GetTextureIDs());
		var leo = Assert.Single(item.DataItem.Leos);
		Assert.Equal(("LES", Shape2D.Circle, true, 0.1), (leo.Name, leo.Shape2D, leo.UseRotationInTALSALIO, leo.Transformation.Size.X));
		var texture = Assert.Single(item.Textures);
		Assert.Equal(Path.GetFileNameWithoutExtension(pngPath), texture.Params.Name);
		// The white picture is scaled to 256 px; lightness (0.294 + 0.6041 + 0.1019) * 100 * 0.8 = 80.
		Assert.Equal((80, 0xFFFFFFFFu), (texture.Params.Rho, texture.Params.BaseColor));
		// The imported texture gets one preview of 64 px, besides the M4D preview of 128 px added
		// above.
		Assert.Equal(64, Assert.Single(texture.Previews).Size);

		// The same file through the legacy front end and its wrapper.
		var legacy = new M4DDescr();
		legacy.LoadFile(path);
		// The legacy collection is read by index through IStaticCollection.
		var legacyItem = (DataItemDescr)((IStaticCollection)legacy.DataItemDescrs)[0];
		Assert.Equal(new object[] { (short)1, -180d, 90d, 0d, 0d }, (object[])legacyItem.ZAxisRotateParams);
		var wrapper = new OblaNixWrapper.M4dDescr();
		// The wrapper loads from bytes and returns true on success instead of throwing.
		Assert.True(wrapper.LoadFile(File.ReadAllBytes(path)));
		var wrapped = Assert.Single(wrapper.DataItems);
		Assert.Equal(("Arm", 2d, true), (wrapped.Name, wrapped.Position.Y, wrapped.IsRotatableZ));
		var wrappedLeo = Assert.Single(wrapped.Leos);
		// The wrapper reports Shape2D as a number: Circle comes back as 2.
		Assert.Equal((7, "LES", 2), (wrappedLeo.Id, wrappedLeo.Name, wrappedLeo.Shape2D));
		File.Delete(path);
		File.Delete(pngPath);
	}

	[Fact]
	public void J45_TalsalioAndTextureFilesAreWrittenAndReadBack()
	{
		var pngPath = TestData.TempFile(".png");
		File.WriteAllBytes(pngPath, TestData.Png(32, 32, new Rgba32(255, 0, 0)));
		var talsalioPath = TestData.TempFile(".tal");
		// A null parent makes this a standalone TALSALIO; CreateNewTALSALIO runs after the preview
		// is added and before saving.
		var item = BuildItem(null, pngPath);
		item.Previews.Add(new Preview(item) { Size = 64, Picture = TestData.Png(4, 4, new Rgba32(0, 0, 255)) });
		item.CreateNewTALSALIO();
		item.SaveFile(talsalioPath);

		var legacy = new TALSALIODescr();
		legacy.LoadFile(talsalioPath);
		// The legacy API returns Size as an object array of doubles.
		Assert.Equal(new object[] { 0.5, 0.4, 0.3 }, (object[])legacy.Size);
		Assert.Equal(new[] { 7 }, (int[])legacy.LeoIDs);
		Assert.Equal(64, ((PreviewDescr)((IStaticCollection)legacy.Previews)[0]).Size);
		var wrapper = new OblaNixWrapper.TalsalioDescr();
		wrapper.LoadTalsalio(File.ReadAllBytes(talsalioPath));
		Assert.Equal(0.4, wrapper.Size.Y);

		// A loaded file is updated in place and saved again.
		var reloaded = new TalsalioDescr();
		reloaded.LoadFile(talsalioPath);
		reloaded.DataItem.Size.X = 9;
		reloaded.Textures.Clear();
		var again = new TalsalioDescr();
		// SaveToArray and LoadFile(byte[]) round-trip without a file; the changed size and the
		// cleared texture list must both survive.
		again.LoadFile(reloaded.SaveToArray());
		Assert.Equal((9d, 0), (again.DataItem.Size.X, again.Textures.Count));
		Assert.Equal(64, Assert.Single(again.Previews).Size);

		var texturePath = TestData.TempFile(".dtf");
		// Length is changed after the TALSALIO was saved, so only the separate .dtf file carries
		// it.
		item.Textures[0].Params.Length = 2;
		item.Textures[0].SaveFile(texturePath);
		var texture = new Texture();
		texture.LoadFile(texturePath);
		Assert.Equal((2d, item.Textures[0].Params.TextureId), (texture.Params.Length, texture.Params.TextureId));
		// Pure red: 0.294 * 100 * 0.8 = 23.52.
		Assert.Equal((23, 0xFFFF0000u), (texture.Params.Rho, texture.Params.BaseColor));
		File.Delete(talsalioPath);
		File.Delete(texturePath);
		File.Delete(pngPath);
	}

	[Fact]
	public void HuddleModelKeepsItsMaterialsAndRecolours()
	{
		// One triangle: three points and one surface that indexes all of them.
		var huddle = new HuddleGeometry { Points = { new Vector3D(0, 0, 0), new Vector3D(1, 0, 0), new Vector3D(0, 1, 0) } };
		huddle.Surfaces.Add(new HuddleGeometrySurface { PointIndices = { 0, 1, 2 } });
		var material = new HuddleMaterial();
		material.SetBaseColor(0xFF808080);
		huddle.Materials.Add(material);
		byte[] data;
		// The bytes are copied out while the writer and stream are still open.
		using (var stream = new MemoryStream())
		using (var writer = new OblaNix.Impl.System.BinaryWriter(stream))
		{
			huddle.WriteGeometry(writer);
			data = stream.ToArray();
		}

		var item = new TalsalioDescr { ModelContainer = new ModelDataContainer() };
		item.ModelContainer.SetModelFile(data);
		Assert.Equal(GeometricFileType.Huddle, item.ModelContainer.Format);
		Assert.Equal(3, item.ModelContainer.HuddleGeometry.Points.Count);
		// Only materials whose base colour equals the first value are changed; grey 0xFF808080
		// becomes red.
		item.ChangeColor(0xFF808080, 0xFFFF0000);
		var changed = item.ModelContainer.HuddleGeometry.Materials[0];
		Assert.Equal(0xFFFF0000u, changed.BaseColor.ToUInt32());
		// For pure red, the maximum is 1 and the minimum is 0, so the HLS lightness is (1 + 0) / 2
		// = 50 % and the hue is 0°.
		Assert.Equal((0d, 50d), (changed.ColorHLS.Hue, changed.ColorHLS.Lightness));
		Assert.Equal(29, changed.DiffReflexion);
	}

	[Fact]
	public void TalsalioWithUnknownEntryIsRejected()
	{
		var path = TestData.TempFile(".tal");
		// An empty SLD product saved under a .tal name gives a compound file without TALSALIO
		// entries.
		var sld = new UnifiedLuminaireDataTools.Impl.Sld.SldProduct();
		sld.SaveFile(path);

		Assert.Throws<OblaNix.Exceptions.InvalidTALSALIOException>(() => new TalsalioDescr().LoadFile(path));
		var legacy = new TALSALIODescr();
		// The legacy front end reports the same failure wrapped in its own exception type.
		Assert.Throws<OblaNixLegacy.Impl.Exceptions.WrappedCOMException>(() => legacy.LoadFile(path));
		File.Delete(path);
	}

	[Fact]
	public void J45_NewTalsalioIsSavedToBytesAndReadBack()
	{
		// A minimal TALSALIO with no model, textures or LEOs still saves and loads.
		var item = new TalsalioDescr { Name = "Arm", DataItem = new DataItem { Size = new Vector3D(0.5, 0.4, 0.3) } };
		item.Previews.Add(new Preview(item) { Size = 64, Picture = TestData.Png(4, 4, new Rgba32(0, 0, 255)) });
		item.CreateNewTALSALIO();

		var again = new TalsalioDescr();
		again.LoadFile(item.SaveToArray());
		Assert.Equal(0.4, again.DataItem.Size.Y);
		Assert.Equal(64, Assert.Single(again.Previews).Size);
	}
}
