using Xunit;

public class StartTests
{
	[Fact]
	public void eachClassStartsWithItsOwnAbility()
	{
		Assert.Equal("shockWave", GE_GameData.GetFirstAbilityName(GE_HeroDataFile.ENUM_HeroClass.assault));
		Assert.Equal("clone", GE_GameData.GetFirstAbilityName(GE_HeroDataFile.ENUM_HeroClass.scientist));
	}
}
