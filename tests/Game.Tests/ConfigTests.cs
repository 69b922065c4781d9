/*
 * Checks that the loaded config has an entity for every id the game's source passes as a literal
 * to GetConfigEntity, and for a fixed list of ids the source builds at run time. It also checks
 * that the IAP group covers each default store product. A fresh Contexts comes first because Load
 * fills Contexts.sharedInstance.config.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ConfigTests
{
	[Fact]
	public void RealConfigFilesHoldEveryIdTheCodeNames()
	{
		Contexts.sharedInstance = new Contexts();
		ConfigManager.Load();
		var src = Path.Combine(UnityEngine.EngineHost.ResourcesDirectory, "..", "..", "..", "..", "..", "..", "src");
		// The pattern only matches literal ids, so ids composed in code are added by hand; the
		// range yields attendant1 through attendant7.
		var named = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
			.SelectMany(f => Regex.Matches(File.ReadAllText(f), "GetConfigEntity\\(\"([^\"]+)\"\\)").Select(m => m.Groups[1].Value))
			.Concat(new[] { "ride1", "ride_construction", "visitorRush", "booster_pack1", "booster_pack2", "booster_pack3" })
			.Concat(Enumerable.Range(1, 7).Select(i => "attendant" + i));
		foreach (var id in named.Distinct())
			Assert.True(ConfigManager.GetConfigEntity(id) != null, id + " is missing");
		var config = Contexts.sharedInstance.config;
		Assert.True(config.hasLevelConfig && config.hasOfflineGainConfig && config.hasUpgradeBoost);
		var keys = config.GetGroup(ConfigMatcher.IAP).GetEntities().Select(e => e.iAP.key).ToList();
		foreach (var product in new StoreConfig().defaultProducts)
			Assert.Contains(product.id, keys);
	}
}
