// Rules the rewards are drawn by: GachaEx's grade draw from a gacha table (cumulative chances, a minimum grade, a
// wider Epic band) and CoreEx's core candidates (blocked cores never, conditions met, cores at their max level no more).
using System.Collections.Generic;
using System.Linq;
using ObmeRix.Data;
using UnityEngine;
using Xunit;

namespace ObmeRix.Tests
{
	public class RewardTests : EngineTest
	{
		private const int DRAWS = 4000;

		public RewardTests()
		{
			JsonDataManager.Load();
			GameApp.LoadGameData();
		}

		[Fact]
		public void GachaGradeFollowsTheTableAboveTheMinimumGrade()
		{
			GachaData core = JsonDataManager.FindGachaDataClone(GachaNames.Core);
			Random.InitState(7);

			Dictionary<Grades, float> shares = Draw(() => GachaNames.Core.GachaGrade());
			AssertShare(core.Normal, shares[Grades.Normal]);
			AssertShare(core.Rare, shares[Grades.Rare]);
			AssertShare(core.Epic, shares[Grades.Epic]);

			// Below the minimum nothing is drawn; the chances below it fall to the minimum itself.
			int rare = (int)Grades.Rare;
			shares = Draw(() => GachaNames.Core.GachaGrade(rare));
			Assert.False(shares.ContainsKey(Grades.Normal));
			AssertShare(1f - core.Epic, shares[Grades.Rare]);
			AssertShare(core.Epic, shares[Grades.Epic]);

			// The added Epic chance widens the Epic band only.
			shares = Draw(() => GachaNames.Core.GachaGrade(rare, 0.3f));
			AssertShare(core.Epic + 0.3f, shares[Grades.Epic]);
		}

		[Fact]
		public void CoreCandidatesFollowWhatThePlayerOwns()
		{
			// A new game: the weapon core, not the blocked ones nor the one that needs the weapon core.
			Assert.Equal(new[] { CoreNames.ElectricWeapon }, Candidates(CoreTypes.Electric));

			GameApp.data.core.Add(CoreNames.ElectricWeapon, Grades.Normal);
			Assert.Equal(new[] { CoreNames.ElectricWeapon, CoreNames.VoltageEnhancement }, Candidates(CoreTypes.Electric));

			// Taking it again raises its level; at its max level it is offered no more.
			int maxLevel = JsonDataManager.FindCoreDataClone(CoreNames.ElectricWeapon).MaxLevel;
			while (GameApp.data.core.Find(CoreNames.ElectricWeapon).Level < maxLevel)
			{
				GameApp.data.core.Add(CoreNames.ElectricWeapon, Grades.Normal);
			}
			Assert.Equal(new[] { CoreNames.VoltageEnhancement }, Candidates(CoreTypes.Electric));
		}

		private static void AssertShare(float expected, float share)
		{
			Assert.InRange(share, expected - 0.03f, expected + 0.03f);
		}

		private static Dictionary<Grades, float> Draw(System.Func<Grades> draw)
		{
			return Enumerable.Range(0, DRAWS).Select(i => draw()).GroupBy(grade => grade)
				.ToDictionary(group => group.Key, group => group.Count() / (float)DRAWS);
		}

		private static CoreNames[] Candidates(CoreTypes coreType)
		{
			return CoreEx.PickCoreCandidates(coreType, 3).Select(tid => BitConvert.IntToEnum32<CoreNames>(tid))
				.OrderBy(name => name).ToArray();
		}
	}
}
