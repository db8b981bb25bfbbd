/*
 * Reads MjConfig's tables. Each stage returns its list of deal rules: two for stage 0, three for
 * stage 1, and a single rule for stage 7, which lies past the stages listed. The test also checks
 * the AI value for a level and the point value for a count.
 */
using System.Collections.Generic;
using Xunit;

public class MjConfigTests
{
	[Fact]
	public void StagesGiveTheirDealRulesAIAndPointValueAndStagesPastTheTableTheLastOnes()
	{
		MjConfig cfg = MjConfig.Instance;
		List<MjCheat> st0 = cfg.getCheatByStage(0);
		Assert.Equal(2, st0.Count);
		Assert.Equal(60f, st0[0].percent);
		Assert.Equal(new[] { 3, 2, 4, 1, 2 }, new[] { st0[0].type, st0[0].typeMin, st0[0].typeMax, st0[0].pairMin, st0[0].pairMax });
		// The type -1 rule of stage 0 is checked only for its wind bounds, 0 to 2.
		Assert.Equal(new[] { -1, 0, 2 }, new[] { st0[1].type, st0[1].windMin, st0[1].windMax });
		List<MjCheat> st1 = cfg.getCheatByStage(1);
		Assert.Equal(3, st1.Count);
		Assert.Equal(new[] { 0, 1, 2 }, new[] { st1[0].type, st1[1].type, st1[2].type });
		Assert.Equal(new[] { 4, 8, 2, 3 }, new[] { st1[2].typeMin, st1[2].typeMax, st1[2].pairMin, st1[2].pairMax });
		List<MjCheat> past = cfg.getCheatByStage(7);
		Assert.Single(past);
		Assert.Equal(new[] { 3, 5, 9, 2, 4, 2, 4 }, new[] { past[0].type, past[0].typeMin, past[0].typeMax, past[0].pairMin, past[0].pairMax, past[0].windMin, past[0].windMax });

		// GetAI(6) is 10 and GetAI(40) is 31.
		Assert.Equal(10, cfg.GetAI(6));
		Assert.Equal(31, cfg.GetAI(40));
		Assert.Equal(20, MjConfig.PointValue(4));
		Assert.Equal(6000000, MjConfig.PointValue(21));
	}
}
