using Xunit;

public class BuffTests
{
	[Fact]
	public void AttackRateBuffRisesThenIsGivenBack()
	{
		double[] rate = Jobs.BuffAttackRate(0.5f);
		Assert.Equal(rate[0] + 0.5, rate[1], 5);
		Assert.Equal(rate[0], rate[2], 5);
	}
}
