/*
 * Registers the typeSpeed config with a default of 0.9, which TypeText reads.
 */
using System.Collections.Generic;

public class UIConfigs : Configs {
	public const string TYPE_SPEED = "typeSpeed";

	public override List<CoreData> GetConfigs() {
		base.GetConfigs();
		return new List<CoreData>() {
			AddConfig(
				TYPE_SPEED,
				0.9f
			),
		};
	}
}
