/*
 * Tests check rules of the game's data classes: a resource keeps its value between zero and a
 * maximum and reports only real changes, and an ability collection replaces entries in place.
 * Enemy configurations are drawn by level and weight, with bosses left out when asked. Upgrade
 * descriptions fill only the placeholders that their own effects cover.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenleVia;

/// <summary>The rules of the game's assets and plain classes, on the example's assets.</summary>
public class DataRuleTests : GameTest
{
    [Fact]
    public void Resource_WithdrawAndAddStopAtTheirBounds()
    {
        ResourceSO mana = Setup.Mana;
        List<(float, float)> changes = new List<(float, float)>();
        mana.OnValueChanged += (from, to) => changes.Add((from, to));
        // The first recorded change is (0, 30), so the resource starts this test at zero.
        mana.SetResources(30);

        Assert.False(mana.TryWithdrawResource(40));
        Assert.Equal(30f, mana.CurrentValue);
        // A negative amount still succeeds and, by the expected list, takes 20, giving (30, 10).
        Assert.True(mana.TryWithdrawResource(-20));
        // Withdrawals stop at zero: 50 from 10 gives (10, 0), and the next two calls add no entry.
        mana.WithdrawResources(50);
        mana.WithdrawResources(5);
        mana.WithdrawResources(-5);
        Assert.Equal(0f, mana.CurrentValue);
        mana.AddResources(90);
        // Additions stop at 100: 30 on 90 gives (90, 100), and the later 5 and -5 add no entry.
        mana.AddResources(30);
        mana.AddResources(5);
        mana.AddResources(-5);

        Assert.Equal(new[] { (0f, 30f), (30f, 10f), (10f, 0f), (0f, 90f), (90f, 100f) }, changes);
    }

    [Fact]
    public void AbilityCollection_ReplacesInPlaceAndRemoves()
    {
        AbilityCollection abilities = new AbilityCollection();
        int changes = 0;
        abilities.AbilitiesChanged += () => changes++;
        AbilitySO burst = Ability("Fire Burst");
        AbilitySO dash = Ability("Dash");
        AbilitySO orbiters = Ability("Orbiters");
        abilities.AddAbility(burst);
        abilities.AddAbility(dash);
        abilities.AddAbility(orbiters);

        abilities.ReplaceAbility<ActiveAbilitySO>(burst, Ability("Long Dash"));
        // burst is no longer in the list, so this call changes nothing and, by the count of 6,
        // raises no event.
        abilities.ReplaceAbility<ActiveAbilitySO>(burst, Ability("Projectile Wave"));
        Assert.Equal(new[] { "LongDash", "Dash" }, abilities.ActiveAbilities.Select(a => a.name));
        abilities.ReplaceAbility<PassiveAbilitySO>(orbiters, null);
        abilities.RemoveAbility(dash);

        Assert.Equal(new[] { "LongDash" }, abilities.ActiveAbilities.Select(a => a.name));
        Assert.Empty(abilities.PassiveAbilities);
        // Six events: three adds, the first replace, the replace with null that drops Orbiters,
        // and removing Dash.
        Assert.Equal(6, changes);
    }

    [Theory]
    [InlineData(1, true, new[] { 50, 30 })]
    [InlineData(2, false, new[] { 50, 30, 20, 15 })]
    public void EnemyConfigurations_ChooseByLevelAndWeightSkippingBossesWhenAsked(int level, bool skipBoss, int[] weights)
    {
        // Configurations are told apart by SpawnWeight, so the weights in one case must differ.
        Dictionary<int, double> shares = Enumerable.Range(0, 4000)
            .Select(_ => Setup.EnemyConfigurations.GetRandomConfiguration(level, skipBoss).SpawnWeight)
            .GroupBy(weight => weight).ToDictionary(group => group.Key, group => group.Count() / 4000.0);

        Assert.Equal(weights.OrderBy(w => w), shares.Keys.OrderBy(w => w));
        // Each share must lie within 0.03 of weight over total, e.g. 50/115 ≈ 0.435 at level 2.
        Assert.All(weights, w => Assert.InRange(shares[w], (double)w / weights.Sum() - 0.03, (double)w / weights.Sum() + 0.03));
    }

    [Theory]
    [InlineData("Fire Burst", "Damage: 30|Knockback: 5|Status Effect: StatusEffect|[DEF]")]
    [InlineData("Dash", "Damage: 25|Knockback: 5||[DEF]")]
    [InlineData("Orbiters", "Damage: 15|[KNB]|Status Effect: StatusEffect|[DEF]")]
    [InlineData("Magnet", "[ATK]|[KNB]|[STA]|[DEF]")]
    [InlineData("Thick Skin", "[ATK]|[KNB]|[STA]|DamageReceived: - 20%")]
    [InlineData("Swift Feet", "[ATK]|[KNB]|[STA]|[DEF]")]
    public void UpgradeDescriptions_FillTheirOwnPlaceholders(string upgradeName, string expected)
    {
        UpgradeSO upgrade = Setup.AllUpgrades.Upgrades.First(u => u.UpgradeName == upgradeName);
        upgrade.SetDescription("[ATK]|[KNB]|[STA]|[DEF]");

        Assert.Equal(expected, upgrade.GetDescription());
    }
}
