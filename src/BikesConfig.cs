/*
 * Shared through NonMonoSingleton, it returns a new BikeTemplate for an id that exactly matches
 * one of its ten bike names, and null otherwise.
 */
using System;

public class BikesConfig : NonMonoSingleton<BikesConfig>
{
	private readonly string[] bikes = {
		"tenderlove",
		"ragerover",
		"maddaddy",
		"fastmax",
		"burrito",
		"nitroking",
		"torpedo",
		"flashblade",
		"carbonhawk",
		"nuker"
	};

	public BikeTemplate GetBikeTemplate (string id)
	{
		if (Array.IndexOf (bikes, id) < 0) {
			return null;
		}
		return new BikeTemplate (id);
	}
}
