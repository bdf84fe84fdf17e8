/*
 * A promotion is a list of modifiers. They are parsed from the config's Modifiers entry, with the
 * parent config passed along. The list is empty when that entry is absent or when the
 * parameterless constructor is used.
 */
using System.Collections.Generic;
using Engine;

public class Promotion {
	public Promotion(Dictionary<string, object> promoConfig, Dictionary<string, object> parentConfig) {
		Modifiers = 
			promoConfig.ContainsKey("Modifiers") ? Modifier.ParseModifiers(promoConfig["Modifiers"] as List<object>, parentConfig) : new List<Modifier>();
	}

	public Promotion() {
		Modifiers = new List<Modifier>();
	}

	public List<Modifier> Modifiers { get; set; }
}
