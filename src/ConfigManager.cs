using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Loads the config files into the Config context, in file order, and finds config entities by
/// id. Loading runs on the first lookup, and again once the config context has been reset.
/// </summary>
public static class ConfigManager
{
    static readonly string[] resourceKeys = {
        Constants.ResourceKeys.SLOTS_CONFIG,
        Constants.ResourceKeys.ATTRACTIONS_CONFIG,
        Constants.ResourceKeys.ATTENDANTS_CONFIG,
        Constants.ResourceKeys.UPGRADE_BOOST_CONFIG,
        Constants.ResourceKeys.GLOBAL_UPGRADES_CONFIG,
        Constants.ResourceKeys.PERK_TIERS_CONFIG,
        Constants.ResourceKeys.PERKS_CONFIG,
        Constants.ResourceKeys.PRESTIGE_CONFIG,
        Constants.ResourceKeys.LEVEL_CONFIG,
        Constants.ResourceKeys.CHALLENGE_CONFIG,
        Constants.ResourceKeys.ADS_CONFIG,
        Constants.ResourceKeys.NOTIFICATION_TEXTS_CONFIG,
        Constants.ResourceKeys.OFFLINE_GAIN_CONFIG,
        Constants.ResourceKeys.IDLE_CROWD,
        Constants.ResourceKeys.POWERUPS,
        Constants.ResourceKeys.IAP_PRODUCTS
    };

    /// <summary>
    /// Does nothing while the config context holds the loaded config. Entities without an Id
    /// (LevelConfig, UpgradeBoost, ...) are loaded but not keyed; a duplicate id throws.
    /// </summary>
    public static void Load()
    {
        var context = Contexts.sharedInstance.config;
        if (context.hasConfig)
            return;
        var entities = new Dictionary<string, ConfigEntity>();
        foreach (var key in resourceKeys)
        {
            var list = JsonConvert.DeserializeObject<List<object>>(Resources.Load<TextAsset>(key).text);
            foreach (var entity in context.DeserializeGroup(list))
            {
                if (entity.hasId)
                    entities.Add(entity.id.value, entity);
            }
        }
        context.SetConfig(entities);
    }

    public static ConfigEntity GetConfigEntity(string id)
    {
        Load();
        return Contexts.sharedInstance.config.config.entities[id];
    }

    public static ConfigEntity GetConfigEntity(GameEntity entity)
    {
        return GetConfigEntity(entity.id.value);
    }
}
