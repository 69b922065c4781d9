using BrataRen.MenuSystem;
using Xunit;

public class NewParkTests
{
	[Fact]
	public void NewParkOpensTheHudWithRide1sCostInGold()
	{
		var commands = Park.New();
		Assert.IsType<InGameMenu>(MenuManager.GetInstance().GetCurrentMenu());
		var ride1Cost = ConfigManager.GetConfigEntity("ride1").purchaseCost.value;
		Assert.Equal(ride1Cost, Park.Player.currencyStorage.currencies["gold"].value);
		Assert.Contains("LevelText: 1", commands.Show());
	}
}
