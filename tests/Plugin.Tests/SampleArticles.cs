using System.Collections.Concurrent;
using Landeno.PlugInComponents.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Landeno.Tests.Plugin;

/// <summary>
/// Three catalogue articles as the plug-in's article structure holds them: a downlight and a high-bay
/// in group "Downlights", a spot in group "Spots" (sorted first); the downlight and the spot in
/// region Europe.
/// </summary>
internal static class SampleArticles
{
	public static List<Article> Create()
	{
		var downlights = new GroupElement { NodeId = 20, Name = "Downlights", SortNo = 2 };
		var spots = new GroupElement { NodeId = 21, Name = "Spots", SortNo = 1 };
		Article Article(int id, string name, double lampPower, GroupElement group, string place, string mounting, string control, int lamps, params Region[] regions) => new Article
		{
			NodeId = id, Name = name, Number = "10" + id,
			DCMountingPlace = [new DcItem(place)], DCMountingType = [new DcItem(mounting)], DCControlable = [new DcItem(control)],
			DCLightDistribution = [], DCAdjustability = [], DCShape = [], DCProtection = [], MountingTypes = [], ProductTypeName = [],
			Lamps = [new Lamp { NodeId = 100 + id, Name = "LED", Power = lampPower }],
			Equipments = [new Equipment { NodeId = 200 + id, NrLamps = lamps, NrLampsAndName = lamps + "x LED" }],
			Groups = new ConcurrentDictionary<string, Group> { ["Group1"] = new Group { Name = "Group1", Elements = new ConcurrentDictionary<int, GroupElement> { [group.NodeId] = group } } },
			Regions = regions.ToList(),
		};

		return
		[
			Article(1, "Downlight DL-1", 7.5, downlights, "Ceiling", "Recessed", "DALI", 1, new Region { NodeId = 5, Name = "Europe" }),
			Article(2, "Spot SP-2", 25, spots, "Wall", "Surface", "Switch", 2, new Region { NodeId = 5, Name = "Europe" }),
			Article(3, "Highbay HB-3", 100, downlights, "Hall", "Pendant", "DALI", 4),
		];
	}
}
