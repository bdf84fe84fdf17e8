	/// <summary>
	/// A modifier that carries a cooldown multiplier and a credits multiplier, both passed to the
	/// constructor and kept as public fields.
	/// </summary>
	public class HourlyBonusModifier : Modifier {
		public const string ConfigKey = "HourlyBonus";
		public double CooldownMultiplier;
		public double CreditsMultiplier;

		public HourlyBonusModifier(double cooldownMultiplier, double creditsMultiplier) {
            CooldownMultiplier = cooldownMultiplier;
			CreditsMultiplier = creditsMultiplier;
        } 
	}
